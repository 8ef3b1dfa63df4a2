namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Processes analog audio streams.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AnalogAudioOutput :
        ModuleBase<AnalogAudioOutputSettings>, IInModule, IEquatable<AnalogAudioOutput>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AnalogAudioOutput()
            : base()
        {
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the output port index.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int PortIndex { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the source of this object's input stream.
        /// </summary>
        [DataMember(IsRequired = false)]
        public IModule In { get; set; }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(AnalogAudioOutput left, AnalogAudioOutput right)
        {
            // Reference checks come first so the operator never recurses into itself. Two nulls
            // compare equal here.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // Exactly one null operand is unequal. Past this point Equals always runs on a
            // non-null left.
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
        public static bool operator !=(AnalogAudioOutput left, AnalogAudioOutput right)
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
            // A null argument, or one of any other type, becomes null through the cast and so
            // compares unequal.
            return this.Equals(obj as AnalogAudioOutput);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AnalogAudioOutput is 
        /// equal to the current AnalogAudioOutput.
        /// </summary>
        /// <param name="other"> The AnalogAudioOutput to compare.</param>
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

            // An exact runtime type match keeps equality symmetric between this class and any
            // subclass.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Equals(other as AnalogAudioOutput);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AnalogAudioOutput is
        /// equal to the current AnalogAudioOutput.
        /// </summary>
        /// <param name="other"> The AnalogAudioOutput to compare.</param>
        /// <returns></returns>
        public bool Equals(AnalogAudioOutput other)
        {
            // This resolves to the overloaded operator. For a null operand it returns from its
            // reference checks without calling back into Equals.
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

            // In is not part of equality. Two outputs fed from different modules are equal when
            // base state and PortIndex match.
            return base.Equals(other) && this.PortIndex == other.PortIndex;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashing PortIndex alone stays consistent with Equals, since equal instances always
            // share a PortIndex. Instances that differ only in base state collide, which a hash
            // may do.
            return this.PortIndex.GetHashCode();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The input is printed by its ModuleID rather than its own ToString. "none" stands in
            // when nothing is wired to In.
            return base.ToString()
                + string.Format(
                    CultureInfo.InvariantCulture,
                    ", Port index = {0}, Input: {1}",
                    this.PortIndex,
                    this.In?.ModuleID.ToString() ?? "none");
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public override object DeepClone()
        {
            return this.DeepClone(new AnalogAudioOutput());
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines if this object can be connected directly to another
        /// instance in the real time video and audio processing graph.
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
                    // Types are compared exactly, so a subclass of a capture type is refused
                    // unless it is listed. AudioCapture lists this class on its Out side, so
                    // change both ends together.
                    return moduleType == typeof(AudioCapture)
                        || moduleType == typeof(AnalogAudioCapture)
                        || moduleType == typeof(MicrophoneCapture);

                case ModuleEndpoint.None:
                case ModuleEndpoint.Out:
                default:
                    // This module is a sink. No Out endpoint ever connects.
                    return false;
            }
        }
       
        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeedes, otherwise null.</returns>        
        protected AnalogAudioOutput DeepClone(AnalogAudioOutput obj)
        {
            if (obj == null)
            {
                return null;
            }

            // Base state is copied first, then the field this class adds.
            base.DeepClone(obj);

            // The In link is not carried to the copy. Only base state and PortIndex are.
            obj.PortIndex = this.PortIndex;

            return obj;
        }
    }
}
