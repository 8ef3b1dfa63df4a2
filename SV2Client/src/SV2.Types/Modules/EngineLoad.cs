namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Load of hardware engines used by modules
    /// </summary>
    [DataContract]
    [Serializable]
    public class EngineLoad : IEquatable<EngineLoad>, IDeepCloneable
    {
        #region Properties
        /// <summary>
        /// Utilization of the Video Processing engine in %.
        /// </summary>
        [DataMember]
        public int VideoProcessingEngine { get; set; }

        /// <summary>
        /// Utilization of the Veo Processing for Composition in %.
        /// </summary>
        [DataMember]
        public int VideoProcessingCompositor { get; set; }

        /// <summary>
        /// Utilization of the Copy Engine in %.
        /// </summary>
        [DataMember]
        public int CopyEngine { get; set; }

        /// <summary>
        /// Utilization of the video codec engine in %.
        /// </summary>
        [DataMember]
        public int VideoCodec { get; set; }

        /// <summary>
        /// Utilization of the Graphics engine in %.
        /// </summary>
        [DataMember]
        public int GraphicsEngine { get; set; }

        #endregion


        #region Operators

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is equal to right; false otherwise.</returns>
        public static bool operator ==(EngineLoad left, EngineLoad right)
        {
            // Same reference or two nulls are equal, a single null is unequal, and anything else
            // goes to Equals.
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


        /// <summary>
        /// Tests for disequality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is unequal to right; false otherwise.</returns>
        public static bool operator !=(EngineLoad left, EngineLoad right)
        {
            return !(left == right);
        }
        #endregion
        #region Object overloads

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as EngineLoad);
        }


        /// <inheritdoc />
        public bool Equals(EngineLoad other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An exact type match keeps a derived load type from equalling a base instance.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // All five utilisation values take part, because none of them is optional.
            return VideoProcessingEngine == other.VideoProcessingEngine
                && VideoProcessingCompositor == other.VideoProcessingCompositor
                && CopyEngine == other.CopyEngine
                && VideoCodec == other.VideoCodec
                && GraphicsEngine == other.GraphicsEngine;
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Example with every engine at 0 except GraphicsEngine at 50: the first four steps
                // keep the value at 0, and the last adds 50, so the hash is 50.
                var hash = VideoProcessingEngine.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + VideoProcessingCompositor.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + CopyEngine.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + VideoCodec.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + GraphicsEngine.GetHashCode();

                return hash;
            }
        }


        /// <inheritdoc />
        public override string ToString()
        {
            // The labels run VPE, VPC, VC, CE, GPU, which is not the property order. Here VC is
            // VideoCodec and CE is CopyEngine.
            return string.Format(CultureInfo.InvariantCulture, "VPE = {0}, VPC = {1}, VC = {2}, CE = {3}, GPU = {4}", VideoProcessingEngine, VideoProcessingCompositor, VideoCodec, CopyEngine, GraphicsEngine);
        }

        #endregion


        #region IDeepCloneable Interface

        /// <summary>
        /// Gets a deep copy of the object.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public object DeepClone()
        {
            // Every member is an int, so a member-wise copy is already independent of this
            // instance.
            return new EngineLoad()
            {
                VideoProcessingEngine = VideoProcessingEngine,
                VideoProcessingCompositor = VideoProcessingCompositor,
                VideoCodec = VideoCodec,
                CopyEngine = CopyEngine,
                GraphicsEngine = GraphicsEngine,
            };
        }

        #endregion
    }
}
