namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Audio encoding module.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class Encoder : ModuleBase<EncoderSettings>, IInModule,
        IOutModules, IEquatable<Encoder>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Encoder()
            : base()
        {
            // Outs is initialised only here. A deserialized instance can hold a null Outs, which
            // ToString handles.
            this.Outs = new List<IModule>();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the source of this object's input.
        /// </summary>
        [DataMember(IsRequired = false)]
        public IModule In { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets the list of destination modules.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<IModule> Outs { get; set; }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(Encoder left, Encoder right)
        {
            // Reference checks first keep the operator from recursing. Two nulls are equal and one
            // null is not.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether the specified instances are not equal.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator !=(Encoder left, Encoder right)
        {
            return !(left == right);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of System.Object is
        /// equal to the current System.Object.
        /// </summary>
        /// <param name="obj"> The System.Object to compare.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Encoder);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of Encoder is 
        /// equal to the current Encoder.
        /// </summary>
        /// <param name="other"> The Encoder to compare.</param>
        /// <returns></returns>
        public override bool Equals(IModule other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An exact type match keeps a base instance and a subclass from comparing equal in one
            // direction only.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Equals(other as Encoder);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of Encoder is
        /// equal to the current Encoder.
        /// </summary>
        /// <param name="other"> The Encoder to compare.</param>
        /// <returns></returns>
        public bool Equals(Encoder other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;

            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // Equality rests on base state alone. In and Outs are ignored.
            return base.Equals(other);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This matches Equals by using only base state.
            return base.GetHashCode();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null In prints "None" and a null Outs prints a count of "0".
            return base.ToString()
                + string.Format(
                    CultureInfo.InvariantCulture,
                    ", Input = {0}, {1} Outputs: {2}",
                    this.In?.ModuleID.ToString() ?? "None",
                    this.Outs?.Count.ToString() ?? "0",
                    FormatIDsFromModuleCollection(this.Outs));
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public override object DeepClone()
        {
            return this.DeepClone(new Encoder());
        }

        /// <summary>
        /// Determines whether input/output endpoints of this or target module
        /// can be connected in a real time video processing graph.
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="moduleType"></param>
        /// <returns></returns>
        public override bool CanConnect(
            ModuleEndpoint endPoint, Type moduleType)
        {
            switch (endPoint)
            {
                case ModuleEndpoint.In:
                    // Input is accepted only from AVProcessor, by exact type.
                    return moduleType == typeof(AVProcessor);

                case ModuleEndpoint.Out:
                    // Streamer matches are on closed generic types. A new streamer settings type
                    // needs its own Streamer<T> line here, or the connection is refused.
                    return moduleType == typeof(Recorder)
                        || moduleType == typeof(Streamer<RTSPSettings>)
                        || moduleType == typeof(Streamer<RTMPSettings>)
                        || moduleType == typeof(Streamer<RTPSettings>)
                        || moduleType == typeof(Streamer<SRTSettings>)
                        || moduleType == typeof(Streamer<HLSSettings>)
                        || moduleType == typeof(Streamer<MPEG2TSSettings>);

                case ModuleEndpoint.None:
                default:
                    return false;
            }
        }
    }
}
