/*
 * Holds settings for an HLS stream: the master name, whether the ladder is configured
 * automatically, manual ladder levels, a maximum ladder level and the ID of the master encoder
 * module. Equals and GetHashCode add these to the base protocol comparison, but they look at
 * LadderLevelSettings only when automatic ladder configuration is off. GetStreamURL builds the
 * HTTP page address from a unit address and the master name. DeepClone copies base fields first,
 * then these.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{
    [DataContract, Serializable]
    public class HLSSettings : StreamingProtocolSettingsBase, IEquatable<HLSSettings>, IDeepCloneable
    {
        public HLSSettings()
        {
            // Setting Protocol on the base lets code that holds a StreamingProtocolSettingsBase
            // tell that these are HLS settings.
            Protocol = StreamingProtocol.HLS;
        }

        #region Properties
        [DataMember]
        public string HlsMaster { get; set; }

        /// <summary>
        /// Defaults to automatic; while it stays true, Equals and GetHashCode ignore the manual
        /// ladder settings.
        /// </summary>
        [DataMember]
        public bool UseAutoLadderConfiguration { get; set; } = true;

        /// <summary>
        /// Initialized so a new instance never has a null manual ladder.
        /// </summary>
        [DataMember]
        public HLSLadderLevelSettings LadderLevelSettings { get; set; } = new HLSLadderLevelSettings();

        [DataMember]
        public int MaxLadderLevel { get; set; }

        [DataMember]
        public Guid MasterEncoderModuleID { get; set; }
        #endregion

        #region Operators
        public static bool operator ==(HLSSettings left, HLSSettings right)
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

        public static bool operator !=(HLSSettings left, HLSSettings right)
        {
            return !(left == right);
        }
        #endregion

        #region Overridden object's members
        public override bool Equals(object obj)
        {
            return Equals(obj as HLSSettings);
        }

        public bool Equals(HLSSettings other)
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

            // Check and escape early if any difference to improve performance
            var isEqual = base.Equals(other) &&
                        HlsMaster == other.HlsMaster &&
                        MasterEncoderModuleID == other.MasterEncoderModuleID &&
                        UseAutoLadderConfiguration == other.UseAutoLadderConfiguration &&
                        MaxLadderLevel == other.MaxLadderLevel;

            // Manual ladder levels matter only when automatic configuration is off. With auto on,
            // two settings with different LadderLevelSettings still compare equal, and GetHashCode
            // leaves them out in the same way.
            if (isEqual && false == UseAutoLadderConfiguration)
            {
                isEqual = LadderLevelSettings == other.LadderLevelSettings;
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + UseAutoLadderConfiguration.GetHashCode();
            hashCode = (((hashCode << 2) | (hashCode >> 30)) + HlsMaster?.GetHashCode()) ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + MasterEncoderModuleID.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + MaxLadderLevel.GetHashCode();
            if (false == UseAutoLadderConfiguration)
            {
                hashCode = (((hashCode << 2) | (hashCode >> 30)) + LadderLevelSettings?.GetHashCode()) ?? 0;
            }

            return hashCode;
        }

        public override string ToString()
        {
            return
                base.ToString() +
                string.Format(CultureInfo.InvariantCulture, " HLS Master Name {0} {1} Ladders mode, nb ladders {2}", HlsMaster, UseAutoLadderConfiguration ? "Auto" : "Manual", MaxLadderLevel);
        }

        #endregion

        public override object DeepClone()
        {
            return DeepClone(new HLSSettings());
        }

        /// <summary>
        /// unitAddress must not be null, because Contains is called on it directly. A colon marks
        /// the address as IPv6, which is wrapped in square brackets so its colons are not read as a
        /// port separator. The path is then /live/ followed by HlsMaster and .html.
        /// </summary>
        public override string GetStreamURL(string unitAddress)
        {
            // value must be enclosed in square brackets if it's an IPv6
            if (unitAddress.Contains(":"))
            {
                return "http://[" + unitAddress + "]/live/" + HlsMaster + ".html";
            }
            return "http://" + unitAddress + "/live/" + HlsMaster + ".html";
        }

        protected HLSSettings DeepClone(HLSSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            // Base fields are copied first. LadderLevelSettings is then replaced by the result of
            // its own DeepClone, and a null stays null.
            base.DeepClone(obj);

            obj.HlsMaster = HlsMaster;
            obj.MasterEncoderModuleID = MasterEncoderModuleID;
            obj.MaxLadderLevel = MaxLadderLevel;
            obj.UseAutoLadderConfiguration = UseAutoLadderConfiguration;
            obj.LadderLevelSettings = LadderLevelSettings?.DeepClone() as HLSLadderLevelSettings;

            return obj;
        }

    }
}
