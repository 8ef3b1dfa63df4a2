namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Captures audio from digital audio ports.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AudioCapture :
        ModuleBase<AudioCaptureSettings>, IOutModules, IEquatable<AudioCapture>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AudioCapture()
           : base()
        {
            // DataContract deserialization does not run constructors. A deserialized instance may
            // therefore hold a null Outs, which ToString guards against.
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
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(AudioCapture left, AudioCapture right)
        {
            // Reference checks first keep the operator from recursing. Both null gives true, one
            // null gives false.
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
        public static bool operator !=(AudioCapture left, AudioCapture right)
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
            return this.Equals(obj as AudioCapture);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioCapture is 
        /// equal to the current AudioCapture.
        /// </summary>
        /// <param name="other"> The AudioCapture to compare.</param>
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

            // An exact type match keeps a base instance and a subclass instance from comparing
            // equal in one direction only.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Equals(other as AudioCapture);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioCapture is
        /// equal to the current AudioCapture.
        /// </summary>
        /// <param name="other"> The AudioCapture to compare.</param>
        /// <returns></returns>
        public bool Equals(AudioCapture other)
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

            // Outs is not compared. Equality rests on base state and PortIndex.
            return base.Equals(other)
                && this.PortIndex == other.PortIndex;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash uses only PortIndex, which equal instances always share, so it agrees with
            // Equals.
            return this.PortIndex.GetHashCode();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null Outs prints a count of "0".
            return base.ToString()
                + string.Format(
                    CultureInfo.InvariantCulture,
                    ", Port index = {0}, {1} Outputs: {2}",
                    this.PortIndex,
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
            return this.DeepClone(new AudioCapture());
        }

        public override bool CanConnect(
            ModuleEndpoint endPoint, Type moduleType)
        {
            // Only the Out endpoint connects, and only to these exact types. AudioProcessorSource
            // and AnalogAudioOutput each list AudioCapture on their In side, so change both ends
            // together.
            return endPoint != ModuleEndpoint.None
                && (endPoint == ModuleEndpoint.Out)
                && (moduleType == typeof(AudioProcessorSource)
                    || moduleType == typeof(AnalogAudioOutput));
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeedes, otherwise null.</returns>        
        protected AudioCapture DeepClone(AudioCapture obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);

            // Outs is not copied. The clone keeps the empty list its constructor made.
            obj.PortIndex = this.PortIndex;

            return obj;
        }
    }
}
