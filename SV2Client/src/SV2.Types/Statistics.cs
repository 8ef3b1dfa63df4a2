namespace SV2.Types
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    using SV2.Types.Utilities;

    /// <summary>
    /// class that holds information about SV2 that can be queried. 
    /// </summary>
    [Serializable]
    [DataContract]
    public class Statistics : IEquatable<Statistics>, IDeepCloneable
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the variable that holds a timestamp for the statistics returned.
        /// </summary>
        [DataMember]
        public Int64 Mark { get; set; }

        /// <summary>
        /// Gets or sets the variable that holds the cpu usage in the platform, as a percentage value.
        /// </summary>
        [DataMember]
        public float CpuUsage { get; set; }

        /// <summary>
        /// Gets or sets the variable that holds the process usage in the platform, as a percentage value.
        /// </summary>
        [DataMember]
        public float ProcessUsage { get; set; }

        /// <summary>
        /// Gets or sets the variable that holds the thermometers of the SV2.
        /// </summary>
        [DataMember]
        public Thermometer[] Thermometers { get; set; }

        /// <summary>
        /// Gets or sets the variable that holds the statistics for each module in the SV2.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ModuleStatistics[] ModuleStatistics { get; set; }

        /// <summary>
        /// Gets or sets the variable that holds the usage status for each storage unit on the SV2.
        /// </summary>
        [DataMember(IsRequired = false)]
        public StorageUsage[] StorageUsages { get; set; }

        #endregion

        #region Overrides and Operators

        /// <summary>
        /// Equalities operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator ==(Statistics left, Statistics right)
        {
            // The same reference, including both null, is equal without reading any member.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object keep this null test from calling this operator again.
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Computes the result of the != operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator !=(Statistics left, Statistics right)
        {
            // Defined through == so the two operators always agree.
            return !(left == right);
        }

        /// <summary>
        /// Check two object for equality.
        /// </summary>
        /// <param name="obj">Object to check for equality with the current instance. </param>
        /// <returns>True or false depending on the equality of the object passed. </returns>
        public override bool Equals(object obj)
        {
            // Any argument that is not a Statistics becomes null here and so compares unequal.
            return this.Equals(obj as Statistics);
        }

        /// <summary>
        /// Equality methods.
        /// </summary>
        /// <param name="other">Object to be checked for equality. </param>
        /// <returns>True or false depending on the result of the function. </returns>
        public bool Equals(Statistics other)
        {
            // This uses the overloaded == operator, which settles a null other without calling
            // back into Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An instance of a derived type never equals a base instance, even when all values
            // match.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // Scalars are compared first; each array check below runs only while comparison is
            // still true.
            var comparison = this.Mark == other.Mark &&
                             this.CpuUsage == other.CpuUsage &&
                             this.ProcessUsage == other.ProcessUsage;

            if (comparison)
            {
                // A null array equals only another null array, so a null array and an empty one
                // are unequal.
                if (((this.Thermometers == null) && (other.Thermometers != null))
                    || ((this.Thermometers != null) && (other.Thermometers == null)))
                {
                    comparison = false;
                }
                else if (this.Thermometers != null)
                {
                    // SequenceEqual compares in order using each Thermometer's Equals, so the same
                    // readings in a different order are unequal.
                    comparison = this.Thermometers.SequenceEqual(other.Thermometers);
                }
            }

            if (comparison)
            {
                if (((this.ModuleStatistics == null) && (other.ModuleStatistics != null))
                    || ((this.ModuleStatistics != null) && (other.ModuleStatistics == null)))
                {
                    comparison = false;
                }
                else if (this.ModuleStatistics != null)
                {
                    comparison = this.ModuleStatistics.SequenceEqual(other.ModuleStatistics);
                }
            }

            if (comparison)
            {
                if (((this.StorageUsages == null) && (other.StorageUsages != null))
                    || ((this.StorageUsages != null) && (other.StorageUsages == null)))
                {
                    comparison = false;
                }
                else if (this.StorageUsages != null)
                {
                    comparison = this.StorageUsages.SequenceEqual(other.StorageUsages);
                }
            }

            return comparison;
        }

        /// <summary>
        /// Function that gets the hash code.
        /// </summary>
        /// <returns>The generated hash code. </returns>
        public override int GetHashCode()
        {
            // Every field that Equals compares feeds the hash, in the same order, so equal
            // instances hash alike.
            var hashcode = this.Mark.GetHashCode();

            // Shift left two bits and OR in the top two, so each field lands in a different
            // position. Example: 1 becomes 4, and 0x40000001 becomes 5.
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.CpuUsage.GetHashCode();

            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.ProcessUsage.GetHashCode();

            // A null array and an empty array both add nothing here, so they hash the same even
            // though Equals tells them apart.
            if (this.Thermometers != null)
            {
                foreach (var th in this.Thermometers)
                {
                    hashcode = (hashcode << 2) | (hashcode >> 30);
                    // A null element adds zero but still shifts the hash, so its position still
                    // counts.
                    hashcode += th != null ? th.GetHashCode() : 0;
                }
            }

            if (this.ModuleStatistics != null)
            {
                foreach (var m in this.ModuleStatistics)
                {
                    hashcode = (hashcode << 2) | (hashcode >> 30);
                    hashcode += m != null ? m.GetHashCode() : 0;
                }
            }

            if (this.StorageUsages != null)
            {
                foreach (var s in this.StorageUsages)
                {
                    hashcode = (hashcode << 2) | (hashcode >> 30);
                    hashcode += s != null ? s.GetHashCode() : 0;
                }
            }

            return hashcode;
        }

        /// <summary>
        /// To string override.
        /// </summary>
        /// <returns>String containing all the statistics.</returns>
        public override string ToString()
        {
            var soBuilder = new StringBuilder();
            // N2 gives two decimals with the current culture's separators; under en-US, 1234.5
            // prints as "1,234.50".
            soBuilder.AppendFormat(
                " MARK = {0}, CPU USAGE = {1}, PROCESS USAGE = {2}, THERMOMETERS[",
                this.Mark,
                this.CpuUsage.ToString("N2"),
                this.ProcessUsage.ToString("N2"));
            // A null array prints as an empty bracket pair.
            for (var i = 0; this.Thermometers != null && i < this.Thermometers.Length; i++)
            {
                soBuilder.AppendFormat(
                    "Id = {0}, Name = {1}, Type = {2}, Temperature = {3} || ",
                    this.Thermometers[i].Id,
                    this.Thermometers[i].Name,
                    this.Thermometers[i].Type,
                    this.Thermometers[i].Temperature);
            }

            soBuilder.Append("] MODULE STATISTICS [ ");
            for (var i = 0; this.ModuleStatistics != null && i < this.ModuleStatistics.Length; i++)
            {
                soBuilder.AppendFormat(
                    "Module Type = {0}, Time Since Module Start = {1}, Buffers Processed Count = {2}, Bytes Processed Count = {3} || ",
                    this.ModuleStatistics[i].ModuleType,
                    this.ModuleStatistics[i].TimeSinceModuleStart,
                    this.ModuleStatistics[i].BuffersProcessedCount,
                    this.ModuleStatistics[i].BytesProcessedCount);
            }

            soBuilder.Append("] STORAGE USAGES [ ");
            for (var i = 0; this.StorageUsages != null && i < this.StorageUsages.Length; i++)
            {
                soBuilder.AppendFormat(
                    "Label = {0}, Total Size = {1}, Total Free Space = {2}, Available Free Space = {3} || ",
                    this.StorageUsages[i].Label,
                    this.StorageUsages[i].TotalSize,
                    this.StorageUsages[i].TotalFreeSpace,
                    this.StorageUsages[i].AvailableFreeSpace);
            }

            soBuilder.Append("]");

            return soBuilder.ToString();
        }

        #endregion

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <param name="obj">The object to clone in. </param>
        /// <returns> A new Statistics  that contains the deep cloned object.</returns>
        public Statistics DeepClone(Statistics obj)
        {
            // Fills the caller's instance, overwriting every field, and returns that same
            // instance; obj must not be null.
            obj.Mark = this.Mark;
            obj.CpuUsage = this.CpuUsage;
            obj.ProcessUsage = this.ProcessUsage;

            if (this.Thermometers != null)
            {
                // Each copy gets a fresh array of the same length, so later edits to either array
                // never reach the other; null slots stay null.
                obj.Thermometers = new Thermometer[this.Thermometers.Length];
                for (var i = 0; i < this.Thermometers.Length; i++)
                {
                    obj.Thermometers[i] = this.Thermometers[i]?.DeepClone() as Thermometer;
                }
            }
            else
            {
                obj.Thermometers = null;
            }

            if (this.ModuleStatistics != null)
            {
                obj.ModuleStatistics = new ModuleStatistics[this.ModuleStatistics.Length];
                for (var i = 0; i < this.ModuleStatistics.Length; i++)
                {
                    obj.ModuleStatistics[i] = this.ModuleStatistics[i]?.DeepClone() as ModuleStatistics;
                }
            }
            else
            {
                obj.ModuleStatistics = null;
            }

            if (this.StorageUsages != null)
            {
                obj.StorageUsages = new StorageUsage[this.StorageUsages.Length];
                for (var i = 0; i < this.StorageUsages.Length; i++)
                {
                    obj.StorageUsages[i] = this.StorageUsages[i]?.DeepClone() as StorageUsage;
                }
            }
            else
            {
                obj.StorageUsages = null;
            }

            return obj;
        }

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <returns>A new Statistics which is a clone of the current instance. </returns>
        public virtual object DeepClone()
        {
            // Virtual so a derived type can clone into an instance of its own type through the
            // overload below.
            return this.DeepClone(new Statistics());
        }
    }
}
