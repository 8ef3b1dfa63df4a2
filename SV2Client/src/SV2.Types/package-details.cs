/*
 * Plain data contract that holds a log type, a Result, a file path and a size, with no behaviour
 * of its own.
 */
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class PackageDetails
    {
        [DataMember]
        public string LogType { get; set; }

        [DataMember]
        public Result Result { get; set; }

		[DataMember]
        public string FilePath { get; set; }

		[DataMember]
		public long Size { get; set; }
	}
}
