/*
 * Represents a processing stage that takes one VideoCapture as input and passes its output to one
 * AVProcessor, holding layout and image settings through the generic base. Equality and hashing
 * depend only on the base module state, so the In and Out links do not affect whether two sources
 * are equal.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{
    [DataContract, Serializable]
    public class VideoProcessorSource : ModuleBase<VideoProcessorSourceSettings>, IInModule, IOutModule, IEquatable<VideoProcessorSource>
    {
        /// <summary>
        /// In and Out stay null until they are assigned, and ToString prints them as None.
        /// </summary>
        public VideoProcessorSource()
        {
        }

        #region Properties
        [DataMember]
        public IModule In { get; set; }
        [DataMember]
        public IModule Out { get; set; }
        #endregion

        #region Operators
        public static bool operator ==(VideoProcessorSource left, VideoProcessorSource right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null || right is null)
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(VideoProcessorSource left, VideoProcessorSource right)
        {
            return !(left == right);
        }
        #endregion

        #region Overridden object's members
        public override bool Equals(object obj)
        {
            return Equals(obj as VideoProcessorSource);
        }

        /// <summary>
        /// Routes comparisons made through the interface to the typed Equals, once the runtime
        /// types are known to match.
        /// </summary>
        public override bool Equals(IModule other)
        {
            // More performant than just GetType()
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            return Equals(other as VideoProcessorSource);
        }

        /// <summary>
        /// Only the base module state is compared; In and Out are ignored. This matches GetHashCode
        /// below, which returns the base hash unchanged.
        /// </summary>
        public bool Equals(VideoProcessorSource other)
        {
            // More performant than just GetType()
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // When a base type already implements the IEquatable interface,
            // the derived type must override the virtual Equals(Object)
            // method instead of the IEquatable<T>.Equals(T) method
            // https://learn.microsoft.com/en-us/dotnet/api/bb338633
            return base.Equals((ModuleBase<VideoProcessorSourceSettings>)other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Prints each link as the connected module's ModuleID, or as None when the link is
            // null.
            return
                base.ToString() +
                string.Format(CultureInfo.InvariantCulture, ", Input = {0}, Output = {1}", In?.ModuleID.ToString() ?? "None", Out?.ModuleID.ToString() ?? "None");
        }
        #endregion

        public override object DeepClone()
        {
            // Hands a new, unlinked instance to a DeepClone overload that takes the target object.
            return DeepClone(new VideoProcessorSource());
        }

        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // Types are compared with ==, so only exactly VideoCapture may feed In and only
            // exactly AVProcessor may take Out. Subclasses and any other endpoint value get false.
            switch (endPoint)
            {
                case ModuleEndpoint.In:
                    return moduleType == typeof(VideoCapture);
                case ModuleEndpoint.Out:
                    return moduleType == typeof(AVProcessor);
            }
            return false;
        }
    }
}
