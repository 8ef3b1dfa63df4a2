namespace SV2.Types.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Serialization;
    using ServiceStack;

    /// <summary>
    /// The Decoder  pipeline module
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "The Audio/Video Decoder Pipeline module.")]
    public class Decoder : ModuleBase<DecoderSettings>, IAudioSource, IVideoSource, IInModule, IOutModules, IEquatable<Decoder>
    {
        /// <summary>
        /// Matched by exact type in CanConnect, so a class derived from LocalAudioOut or VideoPanel
        /// is not accepted as an output.
        /// </summary>
        private static readonly Type[] AcceptableOutputTypes = new Type[] { typeof(LocalAudioOut), typeof(VideoPanel) };

        /// <summary>
        /// Gets or sets the In module.
        /// </summary>
        /// <value>The In module.</value>
        [DataMember]
        [ApiMember(Name = "In", Description = "The module connected at the input of this module. The Decoder.In can be one of the folowing modules: FileReader, NetReceiver, PlayList, StreamScheduler.")]
        public IModule In { get; set; }

        /// <summary>
        /// Gets the out modules.
        /// </summary>
        /// <value>The out modules.</value>
        [DataMember]
        [ApiMember(Name = "Outs", Description = "A collection of modules connected at the output of this module. The Decoder.Outs can be one or many of the following modules: LocalAudioOut, VideoPanel.",
            AllowMultiple = true)]
        public List<IModule> Outs { get; set; } = new List<IModule>();

        #region operators based on Equals implementation

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(Decoder left, Decoder right)
        {
            // The cast to object keeps the null test from calling this operator again. If left is
            // null the result is whether right is also null, so two nulls compare equal.
            return left?.Equals(right) ?? (object) right == null;
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(Decoder left, Decoder right)
        {
            return !(left == right);
        }

        #endregion

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Decoder);
        }

        /// <summary>
        /// Determines whether the specified <see cref="IModule "/>, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="IModule "/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="IModule "/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(IModule other)
        {
            return Equals(other as Decoder);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Decoder" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Decoder" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="Decoder" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(Decoder other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This uses the overloaded ==. For a non-null other it calls back into Equals with
            // null, which stops at the object-cast test, so the check ends after one extra call.
            if (other == null)
            {
                return false;
            }

            // Equality rests only on the ModuleBase state. In and Outs are not compared in this
            // method.
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Kept in step with Equals, which adds no fields of its own.
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            var format = base.ToString() + ", Input = {0}, {1} Outputs: {2}";

            // Outs may be null after deserialization, in which case the count reads "0". With no
            // input the text ends like ", Input = None, 0 Outputs: ...".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, format, In?.ModuleID.ToString() ?? "None", this.Outs?.Count.ToString() ?? "0", FormatIDsFromModuleCollection(Outs));
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with only the properties deeply cloned.</returns>
        public override object DeepClone()
        {
            // A fresh Decoder is handed to the copying overload, so the clone is always of this
            // exact type.
            return this.DeepClone(new Decoder());
        }

        /// <summary>
        /// Determines whether a specified module type can be connected at a specified endpoint.
        /// </summary>
        /// <param name="endPoint">The end point of this module.</param>
        /// <param name="moduleType">The type of the module to be connected.</param>
        /// <returns><c>true</c> if the module can be connected; otherwise, <c>false</c>.</returns>
        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // The In side accepts any type that implements IStream, derived types included. The
            // Out side accepts only the exact types listed in AcceptableOutputTypes.
            return (endPoint == ModuleEndpoint.In && typeof(IStream).GetTypeInfo().IsAssignableFrom(moduleType.GetTypeInfo())) ||
                   (endPoint == ModuleEndpoint.Out && Array.Exists(AcceptableOutputTypes, t => t == moduleType));
        }
    }
}
