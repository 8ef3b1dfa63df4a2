using System;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Collection of streams known or used by a decoder device.
    /// </summary>
    /// <seealso cref="IDeepCloneable" />
    [Serializable]
    [DataContract]
    [Api( Description = "Device Stream information." )]
    public class StreamInformation : IDeepCloneable, IEquatable<StreamInformation>
    {
#region Properties

#region Public Properties

        /// <summary>
        /// Gets or sets the discovered stream information list.
        /// </summary>
        /// <value>
        /// The discovered stream information list.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(DiscoveredStreamInformationList), Description = "Collection of discovered (detected) stream information.", AllowMultiple = true)]
        public DiscoveredStreamInformation[] DiscoveredStreamInformationList { get; set; }

        /// <summary>
        /// Gets or sets the active stream information list.
        /// </summary>
        /// <value>
        /// The active stream information list.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(ActiveStreamInformationList), Description = "Collection of active stream information.", AllowMultiple = true)]
        public ActiveStreamInformation[] ActiveStreamInformationList { get; set; }
#endregion
#endregion

#region Operator Comparison

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator ==( StreamInformation left, StreamInformation right )
        {
            // A null left operand yields true only when right is also null, so two nulls compare
            // equal and null never equals an instance.
            return left?.Equals( right ) ?? right is null;
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator !=( StreamInformation left, StreamInformation right )
        { return !(left == right); }

#endregion
#region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals( StreamInformation other )
        {
            // If parameter is null return false.
            if (other is null) { return false; }

            // Optimization for a common success case.
            if (ReferenceEquals( this, other )) { return true; }

            // Return true if the fields match.
            // Note that the base class is not invoked because it is
            // System.Object, which defines Equals as reference equality.
            return ( DiscoveredStreamInformationList == other.DiscoveredStreamInformationList 
                     || DiscoveredStreamInformationList != null
                     && other.DiscoveredStreamInformationList != null 
                     && DiscoveredStreamInformationList.SequenceEqual( other.DiscoveredStreamInformationList ) )
                   && ( ActiveStreamInformationList == other.ActiveStreamInformationList 
                     || ActiveStreamInformationList != null
                     && other.ActiveStreamInformationList != null
                     && ActiveStreamInformationList.SequenceEqual( other.ActiveStreamInformationList ) );
        }

#endregion
#region Object overrides

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // There is no exact-type check here, so an instance of a derived class can equal a
            // StreamInformation when both lists match.
            return Equals( obj as StreamInformation );
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same two lists that Equals compares; a member added to one must be
            // added to the other.
            var hash = new HashCodeBuilder();
            hash.Add( DiscoveredStreamInformationList );
            hash.Add( ActiveStreamInformationList );
            // This relies on HashCodeBuilder converting implicitly to int.
            return hash;
        }
#endregion
#region IDeepCloneable

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns></returns>
        public object DeepClone()
        {
            if (this == null) { return null; }

            // Fresh arrays are built, so the clone shares no array with the source, and each
            // element is cloned in its original order. A null list stays null and an empty list
            // stays empty. This matters because Equals treats a null list and an empty one as
            // different.
            return new StreamInformation
            {
                DiscoveredStreamInformationList = DiscoveredStreamInformationList?.Select( p => p.DeepCloneInferred() ).ToArray(),
                ActiveStreamInformationList = ActiveStreamInformationList?.Select( p => p.DeepCloneInferred() ).ToArray()
            };
        }

#endregion
    }
}
