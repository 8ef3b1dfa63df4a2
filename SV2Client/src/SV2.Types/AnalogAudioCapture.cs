/*
 * Models an analog audio capture module as a ModuleBase with a port index and a list of downstream
 * modules. Equality and hashing combine the base module's checks with PortIndex, and Outs takes
 * part in neither. DeepClone builds a new instance and lets the protected overload fill it through
 * the base copy before setting PortIndex. CanConnect limits which module types may follow on the
 * output side.
 */
namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using SV2.Types.Utilities;

    //-------------------------------------------------------------------
    /// <summary>
    /// Captures audio from analog audio ports.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AnalogAudioCapture :
        ModuleBase<AnalogAudioCaptureSettings>, IOutModules, IEquatable<AnalogAudioCapture>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AnalogAudioCapture()
           : base()
        {
            // Starts with an empty list so Outs is not null on a freshly constructed instance;
            // deserialization or the setter can still replace it with null, which ToString
            // handles.
            this.Outs = new List<IModule>();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets index of the capturing port.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int PortIndex { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets list of destination modules.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<IModule> Outs { get; set; }

        //==================================================================
        public static bool operator ==(AnalogAudioCapture left, AnalogAudioCapture right)
        {
            // The same reference, including two nulls, is equal; exactly one null is unequal; only
            // then is Equals called.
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
        public static bool operator !=(AnalogAudioCapture left, AnalogAudioCapture right)
        {
            return !(left == right);
        }

        //-------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AnalogAudioCapture);
        }

        //------------------------------------------------------------------
        public override bool Equals(IModule other)
        {
            return this.Equals(other as AnalogAudioCapture);
        }

        //-------------------------------------------------------------------
        public bool Equals(AnalogAudioCapture other)
        {
            // This uses the overloaded operator, which settles a null right side by reference
            // checks without calling back into Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An exact runtime type match keeps a subclass instance from comparing equal to a
            // plain AnalogAudioCapture.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return base.Equals(other)
                && this.PortIndex == other.PortIndex;
        }

        //-------------------------------------------------------------------
        public override int GetHashCode()
        {
            // Seeds the builder with the base module hash and adds PortIndex, matching the fields
            // Equals compares; the builder turns into the int result on return.
            var builder = new HashCodeBuilder(base.GetHashCode());
            builder.Add(this.PortIndex);
            return builder;
        }

        //-------------------------------------------------------------------
        public override string ToString()
        {
            // A null Outs shows a count of 0 through the ?. and ?? chain instead of throwing.
            return base.ToString()
                + string.Format(
                    CultureInfo.InvariantCulture,
                    ", Port index = {0}, {1} Outputs: {2}",
                    this.PortIndex,
                    this.Outs?.Count.ToString() ?? "0",
                    FormatIDsFromModuleCollection(this.Outs));
        }

        //-------------------------------------------------------------------
        public override object DeepClone()
        {
            return this.DeepClone(new AnalogAudioCapture());
        }

        //-------------------------------------------------------------------
        public override bool CanConnect(
            ModuleEndpoint endPoint, Type moduleType)
        {
            // Only the Out endpoint accepts connections, and only to exactly AudioProcessorSource
            // or AnalogAudioOutput; types are compared exactly, so a subclass of either is
            // refused, and any other endpoint returns false.
            return endPoint == ModuleEndpoint.Out
                && (moduleType == typeof(AudioProcessorSource)
                    || moduleType == typeof(AnalogAudioOutput));
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeedes, otherwise null.</returns>
        protected AnalogAudioCapture DeepClone(AnalogAudioCapture obj)
        {
            if (obj == null)
            {
                return null;
            }

            // Lets the base class copy its own state into obj before this class adds PortIndex.
            base.DeepClone(obj);

            obj.PortIndex = this.PortIndex;

            return obj;
        }
    }
}
