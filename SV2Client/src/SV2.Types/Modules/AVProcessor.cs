using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Contracts = SV2.Types.DesignByContracts.Contracts;

namespace SV2.Types
{
    /// <summary>
    /// A terminology definintion: In the V2 'core', a pipeline represents an end-to-end isolated module processing chain. 
    /// Within a pipeline, multiple modules are chained to form a 'module graph'. 
    /// Module topology, internal to a pipeline, is formed as a product of the aggregation of each module's internal connection state.
    /// Once a 'module graph' is formed, its viable inputs (the first modules) and outputs (the last modules) are made known to external clients.
    /// Externally, the terminology of 'input' and 'output' is preferred for their dataflow truth; in the domain of their inward facing connections, an 'input' module is considered an 'output' module and vice versa. 
    /// </summary>
    /// <summary> Object definition for aggregated audio and video processor(s) data.</summary>
    [Serializable]
    [DataContract]
    public class AVProcessor : ModuleBase<AVProcessorSettings>, IInModules, IOutModules, IEquatable<AVProcessor>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AVProcessor"/> class.
        /// </summary>
        public AVProcessor()
        {
            // Both lists start empty rather than null. DataContractSerializer skips constructors,
            // so after deserialization either list can be null when absent from the payload, and
            // ToString guards for that.
            this.Ins = new List<IModule>();
            this.Outs = new List<IModule>();
        }

        /// <summary>
        /// Gets or sets module ins and out I/O
        /// </summary>
        [DataMember]
        public List<IModule> Ins { get; set; }

        /// <summary>
        /// Gets or sets module outs and its I/O
        /// </summary>
        [DataMember]
        public List<IModule> Outs { get; set; }

        #region IEquatable implementation

        /// <summary> Indicates whether two arguments are equal.</summary>
        /// <param name="left">Left-hand value.</param>
        /// <param name="right">Right-hand value.</param>
        /// <returns>true if left=right, false otherwise.</returns>
        public static bool operator ==(AVProcessor left, AVProcessor right)
        {
            // This check also makes two null operands equal, so the null test below only sees the
            // case where exactly one side is null.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // If either is null then they are not equal
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary> Indicates whether two arguments are not equal.</summary>
        /// <param name="left">Left-hand value.</param>
        /// <param name="right">Right-hand value.</param>
        /// <returns>true if left!=right, false otherwise.</returns>
        public static bool operator !=(AVProcessor left, AVProcessor right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // An argument that is not an AVProcessor becomes null through the cast and so compares
            // unequal.
            return this.Equals(obj as AVProcessor);
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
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

            // The runtime types must match exactly, so a subclass instance never equals a plain
            // AVProcessor.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Equals(other as AVProcessor);
        }

        /// <summary> Indicates whether the current object is equal to another object of the same name.</summary>
        /// <param name="other">An name object to compare to this object .</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(AVProcessor other)
        {
            // Ins and Outs take no part in equality. Two processors wired to different modules
            // compare equal when their base state matches.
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

            // Defer to Module.Base equality
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only base state, matching Equals, which also ignores Ins and Outs.
            return base.GetHashCode();
        }

        #endregion

        #region IObject implementation

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null list prints as a count of 0 with the IDs of the same collection beside it.
            return base.ToString()
                   + string.Format(
                       CultureInfo.InvariantCulture,
                       ", {0} Inputs : {1}, {2} Outputs : {3}",
                       this.Ins?.Count ?? 0,
                       ModuleBase<EncoderSettings>.FormatIDsFromModuleCollection(this.Ins),
                       this.Outs?.Count ?? 0,
                       ModuleBase<EncoderSettings>.FormatIDsFromModuleCollection(this.Outs));
        }

        #endregion

        #region IObject pipeline connection methods implementation

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object DeepClone()
        {
            // Passing a fresh AVProcessor as the target keeps the clone's runtime type.
            return this.DeepClone(new AVProcessor());
        }

        /// <summary>
        /// Call to determine if the module(nee 'this') can connect 'end-point' to the given <c>module</c> type.
        /// </summary>
        /// <param name="endPoint">The end Point to attempt the connection from (i.e. in, out)</param>
        /// <param name="moduleType">Type of the module to attempt to connect to</param>
        /// <returns>true if the connection is allowed; otherwise false</returns>
        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // In accepts only video or audio processor sources. Out accepts an encoder or a local
            // video output.
            switch (endPoint)
            {
                case ModuleEndpoint.In:
                    return moduleType == typeof(VideoProcessorSource)
                           || moduleType == typeof(AudioProcessorSource);

                case ModuleEndpoint.Out:
                    // LocalVideoOutput is matched by simple type name, so a type of that name in
                    // any namespace qualifies. moduleType must not be null here, because its Name
                    // is read when the Encoder test fails.
                    return moduleType == typeof(Encoder)
                           || moduleType.Name == "LocalVideoOutput";

                // Any other endpoint value refuses the connection.
                default: return false;
            }
        }

        #endregion
    }
}
