/*
 * Models a capture module that feeds video into the graph. It holds capture settings through its
 * generic base, plus a port index and a list of downstream modules, and it links outward only to
 * VideoProcessorSource modules. Equality and hashing combine the base module state with PortIndex,
 * and the Outs connections play no part in either. Cloning copies the base state and the port but
 * leaves the copy with no outputs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{
    [DataContract, Serializable]
    public class VideoCapture : ModuleBase<VideoCaptureSettings>, IOutModules, IEquatable<VideoCapture>
    {
        public VideoCapture()
        {
            // Outs starts as an empty list, so a freshly built module reports zero outputs instead
            // of holding a null list.
            Outs = new List<IModule>();
        }

        #region Properties
        [DataMember]
        public int PortIndex { get; set; }
        [DataMember]
        public List<IModule> Outs { get; set; }
        #endregion

        #region Operators
        public static bool operator ==(VideoCapture left, VideoCapture right)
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

        public static bool operator !=(VideoCapture left, VideoCapture right)
        {
            return !(left == right);
        }
        #endregion

        #region Overridden object's members
        public override bool Equals(object obj)
        {
            return Equals(obj as VideoCapture);
        }

        /// <summary>
        /// Overrides the base IModule comparison so that a VideoCapture compared through the
        /// interface still reaches the typed check below. Any other concrete type is rejected by
        /// the GetType test before the cast.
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

            return Equals(other as VideoCapture);
        }

        /// <summary>
        /// Two captures are equal when their base module state and PortIndex match. Outs is not
        /// compared, so two captures wired to different outputs still count as equal.
        /// </summary>
        public bool Equals(VideoCapture other)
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
            return base.Equals((ModuleBase<VideoCaptureSettings>)other) && PortIndex == other.PortIndex;
        }

        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            // Shifts the base hash left by two, ORs back its top bits, then adds the port; for
            // example, a base hash of 5 with port 3 gives (20 | 0) + 3 = 23. As in Equals, Outs is
            // left out, so the hash does not change as connections are added.
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + PortIndex.GetHashCode();

            return hashCode;
        }

        public override string ToString()
        {
            // A null Outs prints as 0 outputs through the null-conditional fallback.
            return
                base.ToString() +
                string.Format(CultureInfo.InvariantCulture, ", Port index = {0}, {1} Outputs: {2}", PortIndex, Outs?.Count.ToString() ?? "0", FormatIDsFromModuleCollection(Outs));
        }
        #endregion

        public override object DeepClone()
        {
            // Starts from a new VideoCapture whose Outs list is empty, so the clone has no
            // connections.
            return DeepClone(new VideoCapture());
        }

        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // Input connections are refused: In breaks out to the final false. Out accepts exactly
            // VideoProcessorSource and not its subclasses, because the type is compared with ==.
            // Any other endpoint value also yields false.
            switch (endPoint)
            {
                case ModuleEndpoint.In:
                    break;
                case ModuleEndpoint.Out:
                    return moduleType == typeof(VideoProcessorSource);
            }
            return false;
        }

        /// <summary>
        /// Copies into an instance the caller supplies, so a subclass can pass its own type. The
        /// base part is copied first, then PortIndex, and a null target just returns null.
        /// </summary>
        protected VideoCapture DeepClone(VideoCapture obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);
            obj.PortIndex = PortIndex;

            return obj;
        }
    }
}
