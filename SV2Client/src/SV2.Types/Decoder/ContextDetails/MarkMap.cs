/*
 * Maps context sub-system key strings to ulong version marks, and exposes the known key names as
 * constants. The copying constructor takes entries from a plain Dictionary, and DeepClone reuses
 * that constructor on this map, so every copy is a separate map. Equality is by content, whatever
 * the insertion order. GetHashCode sorts keys ordinally, so the hash does not depend on
 * enumeration order either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [System.Serializable]
    [Api(Description =
        "The MarkMap is a Dictionary of Marks. It is used to map a key (string) to a Mark value (ulong) " +
        "representing the device context versioning (Mark). The key is a device Context sub-system identifier string, and the Mark value is its current version. " +
        "When performing a request having a MarkMap field, pass the last client MarkMap (except on the first request pass an empty MarkMap). " +
        "The device updated MarkMap is always returned inside the Context Data type (each response returning a Context). When a device Context sub-system hasn't changed, the MarkMap is useful to optimize the size of responses that are being returned.\n\n" +
        "These are the returned Sub-System identifier keys: \n" +
        "    General.BootKey: Key for the boot mark representing the device reboot count. If the client boot mark doesn't match the device boot mark, all other marks are ignored, and the full context is returned.\n" +
        "    General.UserAccountKey: Key for the user accout mark. That mark is incremented each time a user account is modified. \n" +
        "    Info.StaticInformationKey: Key for the static information mark, representing the change count to the StaticInformation field, defined in the info field within the Context. \n" +
        "    Info.VersionsInformationKey: Key for the version information mark, representing the change count to the VersionsInformation field, defined in the info field within the Context. \n" +
        "    Info.GenericInformationKey: Key for the generic information mark, representing the change count to the GenericInformation field, defined in the info field within the Context. \n" +
        "    Info.PipelineInformationKey: Key for the pipeline mark, representing the change count to the PipelineInformation field, defined in the info field within the Context. \n" +
        "    Info.StreamInformationKey: Key for the stream mark, representing the change count to the StreamInformation field, defined in the info field within the Context. \n" +
        "    SettingsKey: Key for the settings mark, representing the change count to the Settings field in the Context. \n" +
        "    StatisticsKey: Key for the context statistic mark, representing the change count to the Statistics field in the Context. \n" +
        "    NewLogsKey: Key for the context's new logs mark.\n")]
    public class MarkMap : Dictionary<string, ulong>, IEquatable<MarkMap>, IDeepCloneable
    {
        // Creates an empty map, the form described for a client's first request.
        public MarkMap()
        {
        }

        // A null dictionary gives an empty map. Entries are copied, so later changes to the source
        // do not reach this map.
        public MarkMap(Dictionary<string, ulong> dictionary)
        {
            AddDictionary(dictionary);
        }
        
        // Lookups use the Dictionary's default string comparer, which is case-sensitive and
        // ordinal, so these keys must match the device's keys exactly.
        public const string GeneralBootKey = "General.BootKey";

        public const string GeneralUserAccountKey = "General.UserAccountKey";

        public const string StaticInformationKey = "Info.StaticInformationKey";

        public const string VersionsInformationKey = "Info.VersionsInformationKey";

		public const string GenericInformationKey = "Info.GenericInformationKey";

        public const string PipelineInformationKey = "Info.PipelineInformationKey";

        public const string StreamInformationKey = "Info.StreamInformationKey";

        public const string SettingsKey = "SettingsKey";

        public const string StatisticsKey = "StatisticsKey";

        public const string NewLogsKey = "NewLogsKey";
        
        public static bool operator ==(MarkMap left, MarkMap right)
        {
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(MarkMap left, MarkMap right)
        {
            return !(left == right);
        }

		// Accepts any Dictionary, including another MarkMap, and returns a new map holding the
		// same entries.
		public static MarkMap DeepClone(Dictionary<string, ulong> dictionary) {
			return new MarkMap(dictionary);
		}
        
        public override bool Equals(object obj)
		{
			return Equals(obj as MarkMap);
		}
        // Equal counts, plus every key of this map found in other with the same mark, mean both
        // maps hold exactly the same pairs. For example, {A:1,B:2} equals {B:2,A:1} but not
        // {A:1,B:3} or {A:1}.
        public bool Equals(MarkMap other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }
			return this.Count == other.Count && this.All(kvp => other.TryGetValue(kvp.Key, out ulong mark) && mark == kvp.Value);
		}

        // Sorting by key with StringComparer.Ordinal fixes the order, so two equal maps filled in
        // different orders get the same hash.
        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            foreach (KeyValuePair<string, ulong> kvp in this.OrderBy(kvp => kvp.Key, StringComparer.Ordinal))
            {
                builder.Add(kvp.Key.GetHashCode());
                builder.Add(kvp.Value.GetHashCode());
            }
            return builder;
        }

        // Passes this map to the static overload as a Dictionary. The ulong values and immutable
        // string keys make the copied entries a complete copy.
        public object DeepClone()
        {
            return DeepClone(this);
        }

        // Add throws on a duplicate key, but the entries come from a Dictionary whose keys are
        // already distinct. This method is called only from the constructor, on an empty map.
        private void AddDictionary(Dictionary<string, ulong> dictionary)
        {
            if (dictionary != null) {
                foreach (KeyValuePair<string, ulong> kvp in dictionary) {
                    Add(kvp.Key, kvp.Value);
				}
			}
		}
    }
}
