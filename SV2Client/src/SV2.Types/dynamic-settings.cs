/*
 * Holds the input and output dynamic settings as two arrays and gives them value semantics.
 * Equality and hashing walk both arrays in order and hand each element to its own Equals and
 * GetHashCode. Cloning rebuilds both arrays from clones of the elements. The == operator settles
 * reference and null cases before it calls Equals, and != negates ==. DeepClone() makes a new
 * instance and passes it to DeepClone(obj), which replaces both arrays on that target instead of
 * merging into them.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using SV2.Helpers;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class DynamicSettings: IEquatable<DynamicSettings>, IDeepCloneable
    {
        /// <summary>
        /// Starts both arrays empty rather than null, so one freshly built instance equals another
        /// and hashes to 0.
        /// </summary>
        public DynamicSettings() {
            this.InputsSettings = new InputDynamicSettings[0];
            this.OutputsSettings = new OutputDynamicSettings[0];
        }

        [DataMember]
        public InputDynamicSettings[] InputsSettings { get; set; }

        [DataMember]
        public OutputDynamicSettings[] OutputsSettings { get; set; }


        #region Equality

        public static bool operator ==(DynamicSettings left, DynamicSettings right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(DynamicSettings left, DynamicSettings right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DynamicSettings);
        }

        public bool Equals(DynamicSettings other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (this.GetType() != other.GetType())
                return false;

            var equals = true;


            // A null array equals only another null array, so a null array and an empty one are
            // unequal. SequenceEqual compares elements pairwise in order, so the same entries in a
            // different order make the instances unequal.
            if (equals)
                if (this.InputsSettings == null != (other.InputsSettings == null))
                    equals = false;
                else if (this.InputsSettings != null)
                    equals = this.InputsSettings.SequenceEqual(other.InputsSettings);

            if (equals)
                if (this.OutputsSettings == null != (other.OutputsSettings == null))
                    equals = false;
                else if (this.OutputsSettings != null)
                    equals = this.OutputsSettings.SequenceEqual(other.OutputsSettings);

            return equals;
        }

        /// <summary>
        /// Each element folds in by shifting the running value left by two, OR-ing in the value
        /// shifted right by 30, and adding the element's hash; a null element adds 0. Both arrays
        /// feed one running value, inputs first and then outputs, so the order of entries changes
        /// the result.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 0;
            if (this.InputsSettings != null)
                foreach (var item in this.InputsSettings)
                    hashCode = ((hashCode << 2) | (hashCode >> 30)) + (item != null ? item.GetHashCode() : 0);

            if (this.OutputsSettings != null)
                foreach (var item in this.OutputsSettings)
                    hashCode = ((hashCode << 2) | (hashCode >> 30)) + (item != null ? item.GetHashCode() : 0);



            return hashCode;
        }

        #endregion
        #region Implementation of ICloneable

        /// <summary>
        /// Fills the supplied target and returns it. A null source array stays null on the target,
        /// and each element is cloned separately, so the copy shares no element objects with this
        /// instance.
        /// </summary>
        public DynamicSettings DeepClone(DynamicSettings obj)
        {
            if (this.InputsSettings != null)
            {
                obj.InputsSettings = new InputDynamicSettings[this.InputsSettings.Length];
                for (int i = 0; i < this.InputsSettings.Length; i++)
                {
                    obj.InputsSettings[i] = this.InputsSettings[i].DeepClone() as InputDynamicSettings;
                }
            }
            else
                obj.InputsSettings = null;

            if (this.OutputsSettings != null)
            {
                obj.OutputsSettings = new OutputDynamicSettings[this.OutputsSettings.Length];
                for (int i = 0; i < this.OutputsSettings.Length; i++)
                {
                    obj.OutputsSettings[i] = this.OutputsSettings[i].DeepClone() as OutputDynamicSettings;
                }
            }
            else
                obj.OutputsSettings = null;

            return obj;
        }

        public virtual object DeepClone()
        {
            return this.DeepClone(new DynamicSettings());
        }

        #endregion
    }

}
