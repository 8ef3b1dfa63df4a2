/*
 * Defines the protobuf-net data types that describe a device: its identity and network status, a
 * per-device operation result, its settings and extra credentials, and CPU and decoding
 * statistics. Most types pair an IEquatable Equals with matching == and != operators and a
 * GetHashCode. That hash starts at 17 and adds each field as hash * 23 + fieldHash. Cloning
 * follows one pattern: the public DeepClone creates an empty instance of the concrete type and
 * passes it to a protected overload, which copies this object's fields into it. A subclass
 * override can therefore create its own type and let the base overload fill the inherited fields.
 * Equality requires identical runtime types, so a base instance never equals a subclass instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using System.Linq;
using System.Text;

namespace Garvevik.Types
{
    using DeviceType = SV2.Types.DeviceType;
    using DeviceTimeZone = SV2.Types.DeviceTimeZone;

    /// <summary>
    /// Identity and network state shared by device kinds. ProtoInclude tags 1 and 2 select the
    /// DecoderInfoData or EncoderInfoData subtype on the wire, so this type's own members start at
    /// tag 3. Changing any of these tags changes how data serialised earlier is read.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(DecoderInfoData))]
    [ProtoInclude(2, typeof(EncoderInfoData))]
    public class DeviceInfoData : IEquatable<DeviceInfoData>, IDeepCloneable
    {
        #region Constructors

        /// <summary>
        /// Delegates with empty strings, so a new instance has empty rather than null firmware and
        /// serial; DeepClone uses it as the blank target.
        /// </summary>
        public DeviceInfoData() : this(string.Empty, string.Empty)
        {
        }

        protected DeviceInfoData(string firmwareRevision, string serialNumber)
        {
            // Subclass constructor bodies run after this one and can overwrite Unknown with their
            // own kind, as EncoderInfoData does.
            DeviceType = DeviceType.Unknown;
            FirmwareRevision = firmwareRevision;
            SerialNumber = serialNumber;
            // Starts as an empty array, not null; Equals treats an empty array and a null array as
            // different.
            HdmiOutEdid = new Byte[] {};
            // Created once here behind a private setter, so callers fill it in place; Equals,
            // GetHashCode, ToString and DeepClone enumerate it without a null check.
            NetworkStatusByPort = new Dictionary<NetworkPort, NetworkStatus>();
        }

        #endregion

        #region Properties

        [ProtoMember(3)]
        public DeviceType DeviceType { get; set; }

        [ProtoMember(4)]
        public string FirmwareRevision { get; set; }

        [ProtoMember(5)]
        public string SerialNumber { get; set; }

        [ProtoMember(6)] 
        public byte[] HdmiOutEdid { get; set; }
        
        [ProtoMember(7)]
        public Dictionary<NetworkPort, NetworkStatus> NetworkStatusByPort { get; private set; }

        #endregion

        #region Equals

        /// <summary>
        /// Two nulls are equal, and a null left equals only a null right; otherwise the typed
        /// Equals decides.
        /// </summary>
        public static bool operator ==(DeviceInfoData left, DeviceInfoData right)
        {
            if ((object)left == null)
            {
                return (object)right == null;
            }

            // Same thing as left == right but we avoid infinite recursion because this link.
            return left.Equals(right);
        }

        public static bool operator !=(DeviceInfoData left, DeviceInfoData right)
        {
            return !(left == right);
        }

        public override bool Equals(Object obj)
        {
            // The as cast turns any argument that is not a DeviceInfoData into null, which the
            // typed Equals rejects.
            return Equals(obj as DeviceInfoData);
        }

        public bool Equals(DeviceInfoData other)
        {
            if ((object)other == null)
            {
                return false;
            }

            // The same reference skips all field checks.
            if ((object)this == (object)other)
            {
                return true;
            }

            // Runtime types must match exactly, so a DeviceInfoData never equals an
            // EncoderInfoData, even when the shared fields agree.
            if (GetType() != other.GetType())
            {
                return false;
            }

            bool areEqual = DeviceType == other.DeviceType;

            // Null and empty firmware revisions count as equal; otherwise the strings must match
            // by ordinal comparison.
            if (string.IsNullOrEmpty(FirmwareRevision))
            {
                areEqual = areEqual && string.IsNullOrEmpty(other.FirmwareRevision);
            }
            else
            {
                areEqual = areEqual && FirmwareRevision == other.FirmwareRevision;
            }

            if (areEqual)
            {
                // Serials follow the same null-equals-empty rule and are checked only if the
                // earlier fields agreed.
                if (string.IsNullOrEmpty(SerialNumber))
                {
                    areEqual = string.IsNullOrEmpty(other.SerialNumber);
                }
                else
                {
                    areEqual = SerialNumber == other.SerialNumber;
                }
            }
           
            if (areEqual)
            {
                // Check HDMI Out EDID
                if (HdmiOutEdid != null)
                {
                    if (other.HdmiOutEdid != null)
                    {
                        areEqual = HdmiOutEdid.SequenceEqual(other.HdmiOutEdid);
                    }
                    else
                    {
                        areEqual = false;
                    }
                }
                else
                {
                    if (other.HdmiOutEdid != null)
                    {
                        areEqual = false;
                    }
                }
            }
           
            // Counts must match because the loop below only checks that this object's ports exist
            // in other. With equal counts, finding every key means the key sets are identical;
            // other with an extra port fails here.
            areEqual = areEqual && NetworkStatusByPort.Count == other.NetworkStatusByPort.Count;

            if (areEqual)
            {
                foreach (var networkStatusKeyValue in NetworkStatusByPort)
                {
                    NetworkStatus otherNetworkStatus;
                    if (other.NetworkStatusByPort.TryGetValue(networkStatusKeyValue.Key, out otherNetworkStatus))
                    {
                        // Statuses are compared with NetworkStatus's != operator.
                        if (networkStatusKeyValue.Value != otherNetworkStatus)
                        {
                            areEqual = false;
                            break;
                        }
                    }
                    else
                    {
                        areEqual = false;
                        break;
                    }
                }
            }

            return areEqual;
        }

        public override int GetHashCode()
        {
            // Each included field is folded in as hash * 23 + fieldHash. After the DeviceType
            // step, for example, hash is 391 + DeviceType.GetHashCode().
            int hash = 17;
            hash = (hash * 23) + DeviceType.GetHashCode();

            // Null strings are skipped rather than hashed.
            if (FirmwareRevision != null)
            {
                hash = (hash*23) + FirmwareRevision.GetHashCode();
            }

            if (SerialNumber != null)
            {
                hash = (hash*23) + SerialNumber.GetHashCode();
            }

            // Only EDID bytes 12 to 15 feed the hash, read as one Int32 in the machine's byte
            // order. Arrays shorter than 16 bytes add nothing, so different EDIDs can share a
            // hash, and Equals then tells them apart.
            if (HdmiOutEdid != null && HdmiOutEdid.Length >= 16)
            {
                Int32 serial = BitConverter.ToInt32(HdmiOutEdid, 12);
                hash = (hash * 23) + serial;
            }

            // Each port key is mixed in, in enumeration order, and its status too when that is not
            // null.
            foreach (var networkStatusKeyValue in NetworkStatusByPort)
            {
                hash = (hash * 23) + networkStatusKeyValue.Key.GetHashCode();
                if (networkStatusKeyValue.Value != null)
                {
                    hash = (hash * 23) + networkStatusKeyValue.Value.GetHashCode();
                }
            }

            return hash;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Writes one line each for type, firmware and serial. The EDID follows as two-digit
        /// uppercase hex bytes, each followed by a space: bytes 0 and 255 give "00 FF ". Every port
        /// status then goes on the same line, and one final line break ends the text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("DeviceType: ").AppendLine(DeviceType.ToString());
            sb.Append("FirmwareRevision: ").AppendLine(FirmwareRevision);
            sb.Append("SerialNumber: ").AppendLine(SerialNumber);
            
            sb.Append("HdmiOutEdid: ");
            if (HdmiOutEdid != null)
            {
                foreach (Byte b in HdmiOutEdid)
                {
                    sb.Append(b.ToString("X2")).Append(" ");
                }
            }
            
            sb.Append("NetworkStatus: ");
            foreach (var networkStatusKeyValue in NetworkStatusByPort)
            {
                sb.Append(networkStatusKeyValue.Key).Append(": ");
                sb.Append(networkStatusKeyValue.Value != null ? networkStatusKeyValue.Value.ToString() : "null ");
            }

            sb.AppendLine();

            return sb.ToString();
        }
        #endregion

        #region Cloneable

        /// <summary>
        /// Creates a blank DeviceInfoData and fills it through the protected overload; subclasses
        /// override this to supply their own type.
        /// </summary>
        public virtual Object DeepClone()
        {
            return DeepClone(new DeviceInfoData());
        }

        /// <summary>
        /// Copies this object's fields into obj, which a subclass passes in as an instance of its
        /// own type; a null obj yields null. Strings are shared because they are immutable, the
        /// EDID gets a new array, and each status is cloned through its own DeepClone.
        /// </summary>
        protected DeviceInfoData DeepClone(DeviceInfoData obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.DeviceType = DeviceType;
            obj.FirmwareRevision = FirmwareRevision;
            obj.SerialNumber = SerialNumber;

            if (HdmiOutEdid != null)
            {
                obj.HdmiOutEdid = new Byte[HdmiOutEdid.Length];
                Array.Copy(HdmiOutEdid, obj.HdmiOutEdid, HdmiOutEdid.Length);
            }
            else
            {
                obj.HdmiOutEdid = null;
            }

            // Clearing first drops any entries obj already holds, so Dictionary.Add cannot throw
            // on a port key that is already present.
            obj.NetworkStatusByPort.Clear();
            foreach (var keyValue in NetworkStatusByPort)
            {
                obj.NetworkStatusByPort.Add(keyValue.Key, keyValue.Value != null ? keyValue.Value.DeepClone() as NetworkStatus : null);
            }

            return obj;
        }
        #endregion
    }
 
    /// <summary>
    /// A Result tied to one device by serial number. LowLevelResult is its protobuf subtype at tag
    /// 1, so SerialNumber uses tag 2.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(LowLevelResult))]
    public class DeviceResult : Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless form used as the blank DeepClone target: Success from an Uninitialized
        /// source. Its empty serial bypasses ValidateSerial.
        /// </summary>
        public DeviceResult()
            : base(ResultValue.Success, ResultSource.Uninitialized)
        {
            SerialNumber = string.Empty;
        }

        public DeviceResult(string deviceSerialNumber, ResultValue value, ResultSource source)
            : base(value, source)
        {
            // Every constructor that takes a serial rejects a null or empty one before storing it.
            // Among the constructors, only the parameterless one yields an empty SerialNumber.
            ValidateSerial(deviceSerialNumber);
            SerialNumber = deviceSerialNumber;
        }

        public DeviceResult(string deviceSerialNumber, ResultValue value, ResultSource source, Result innerResult)
            : base(value, source, innerResult)
        {
            ValidateSerial(deviceSerialNumber);
            SerialNumber = deviceSerialNumber;
        }

        public DeviceResult(string deviceSerialNumber, ResultValue value, ResultSource source, string details)
            : base(value, source, details)
        {
            ValidateSerial(deviceSerialNumber);
            SerialNumber = deviceSerialNumber;
        }

        public DeviceResult(string deviceSerialNumber, ResultValue value, ResultSource source, string details, Result innerResult)
            : base(value, source, details, innerResult)
        {
            ValidateSerial(deviceSerialNumber);
            SerialNumber = deviceSerialNumber;
        }
        #endregion

        #region Properties
        [ProtoMember(2)]
        public string SerialNumber
        {
            get; 
            set;
        }
        #endregion

       
        #region Methods
        /// <summary>
        /// Prefixes the serial and a colon: serial "ABC" gives "ABC: ", followed by whatever Result
        /// appends.
        /// </summary>
        protected override void AppendToString(StringBuilder builder)
        {
            builder.AppendFormat("{0}: ", SerialNumber);
            base.AppendToString(builder);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Null raises ArgumentNullException, so the second test only catches the empty string,
        /// which raises ArgumentException. Whitespace-only serials pass.
        /// </summary>
        private static void ValidateSerial(string serialNumber)
        {
            if (null == serialNumber)
            {
                throw new ArgumentNullException("serialNumber");
            }

            if (String.IsNullOrEmpty(serialNumber))
            {
                throw new ArgumentException("String can't be empty", "serialNumber");
            }
        }
        #endregion
        
        #region Cloneable

        public override Object DeepClone()
        {
            return DeepClone(new DeviceResult());
        }

        /// <summary>
        /// Result's copy overload fills obj's inherited state first, then the serial is copied; a
        /// null obj yields null.
        /// </summary>
        protected DeviceResult DeepClone(DeviceResult obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj); // Pass Result to DeepClone method.

            obj.SerialNumber = SerialNumber;
            return obj;
        }
        #endregion
    }


    /// <summary>
    /// Settings shared by decoders and encoders: name, audio and video outputs, network
    /// configurations keyed by string, time server, time zone and serial-port settings. Subtypes
    /// use tags 1 and 2, and this type's own members use tags 3 to 10.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(DecoderSettingsData))]
    [ProtoInclude(2, typeof(EncoderSettingsData))]
    public class DeviceSettingsData : IEquatable<DeviceSettingsData>, IDeepCloneable
    {
        #region Constructors
        /// <summary>
        /// Every nested settings object starts non-null, though GetHashCode, ToString and DeepClone
        /// still check each one for null.
        /// </summary>
        public DeviceSettingsData()
        {
            FriendlyName = string.Empty;
            HdmiAudioOut = new AudioOutData();
            AnalogAudioOut = new AudioOutData();
            HdmiDisplay = new VideoOutData();
            AllNetworkData = new Dictionary<string, NetworkConfigData>();
            NetworkTimeProtocolServer = new NetworkTimeProtocolData();                
            RS232Settings = new RS232Data();
        }
        
        #endregion

        #region Properties
        [ProtoMember(3)]
        public string FriendlyName { get; set; }
        
        [ProtoMember(4)]
        public AudioOutData HdmiAudioOut { get; set; }

        [ProtoMember(5)]
        public AudioOutData AnalogAudioOut { get; set; }
       
        [ProtoMember(6)]
        public VideoOutData HdmiDisplay { get; set; }  
        
        [ProtoMember(7)]
        public Dictionary<string, NetworkConfigData> AllNetworkData { get; private set; }

        [ProtoMember(8)]
        public NetworkTimeProtocolData NetworkTimeProtocolServer { get; set; }   

        [ProtoMember(9)]
        public DeviceTimeZone TimeZone { get; set; }
        
        [ProtoMember(10)]
        public RS232Data RS232Settings { get; set; }
        #endregion

        #region Equals

        public static bool operator ==(DeviceSettingsData left, DeviceSettingsData right)
        {
            if ((object)left == null)
            {
                return (object)right == null;
            }

            // Same thing as left == right but we avoid infinite recursion because this link.
            return left.Equals(right);
        }

        public static bool operator !=(DeviceSettingsData left, DeviceSettingsData right)
        {
            return !(left == right);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as DeviceSettingsData);
        }

        public bool Equals(DeviceSettingsData other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // Nested objects are compared with their own == operators, and FriendlyName with plain
            // string ==. Here a null name and an empty name differ, unlike serials in
            // DeviceInfoData.
            bool areEqual = FriendlyName == other.FriendlyName &&
                            HdmiAudioOut == other.HdmiAudioOut &&
                            AnalogAudioOut == other.AnalogAudioOut &&
                            HdmiDisplay == other.HdmiDisplay &&
                            NetworkTimeProtocolServer == other.NetworkTimeProtocolServer &&
                            TimeZone == other.TimeZone &&
                            RS232Settings == other.RS232Settings;

            if (areEqual)
            {
                // A null dictionary equals only another null dictionary.
                if (AllNetworkData == null)
                {
                    areEqual = other.AllNetworkData == null;
                }
                else if (other.AllNetworkData == null)
                {
                    areEqual = false;
                }
                else
                {
                    // Equal counts plus every key found in other means the key sets are identical.
                    // After a count mismatch the loop still runs, but it can only keep the result
                    // false.
                    areEqual = AllNetworkData.Count == other.AllNetworkData.Count;
                    foreach (var networkConfigKeyValue in AllNetworkData)
                    {
                        NetworkConfigData otherNetworkConfig;
                        if (other.AllNetworkData.TryGetValue(networkConfigKeyValue.Key, out otherNetworkConfig))
                        {
                            // Values are compared with NetworkConfigData's != operator.
                            if (networkConfigKeyValue.Value != otherNetworkConfig)
                            {
                                areEqual = false;
                                break;
                            }
                        }
                        else
                        {
                            areEqual = false;
                            break;
                        }
                    }
                }
            }

            return areEqual;
        }

        /// <summary>
        /// Uses the same 17/23 folding as DeviceInfoData and skips null members; TimeZone is mixed
        /// in unconditionally.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
           
            if (FriendlyName != null)
            {
                hash = (hash * 23) + FriendlyName.GetHashCode();
            }
            
            if (HdmiAudioOut != null)
            {
                hash = (hash * 23) + HdmiAudioOut.GetHashCode();
            }

            if (AnalogAudioOut != null)
            {
                hash = (hash * 23) + AnalogAudioOut.GetHashCode();
            }

            if (HdmiDisplay != null)
            {
                hash = (hash * 23) + HdmiDisplay.GetHashCode();
            }

            if (NetworkTimeProtocolServer != null)
            {
                hash = (hash * 23) + NetworkTimeProtocolServer.GetHashCode();
            }

            hash = (hash*23) + TimeZone.GetHashCode();

            if (RS232Settings != null)
            {
                hash = (hash*23) + RS232Settings.GetHashCode();
            }

            if (AllNetworkData != null)
            {
                foreach (var networkStatusKeyValue in AllNetworkData)
                {
                    hash = (hash * 23) + networkStatusKeyValue.Key.GetHashCode();
                    if (networkStatusKeyValue.Value != null)
                    {
                        hash = (hash * 23) + networkStatusKeyValue.Value.GetHashCode();
                    }
                }
            }

            return hash;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes each member's ToString, or the literal null for a null member. Then come every
        /// network entry whose key and value are both non-null, the time zone, the time server and
        /// the serial-port settings.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            const string Null = "null";

            sb.Append("FriendlyName: ").AppendLine(FriendlyName != null ? FriendlyName : Null);
            
            sb.Append("HdmiAudioOut:");
            sb.Append(HdmiAudioOut != null ? HdmiAudioOut.ToString() : Null);

            sb.AppendLine("AnalogAudioOut:");
            sb.Append(AnalogAudioOut != null ? AnalogAudioOut.ToString() : Null);

            sb.AppendLine("HdmiDisplay:");
            sb.Append(HdmiDisplay != null ? HdmiDisplay.ToString() : Null);

            if (AllNetworkData != null)
            {
                foreach (var keyValue in AllNetworkData)
                {
                    if (keyValue.Key != null && keyValue.Value != null)
                    {
                        sb.Append(keyValue.Key).Append(": ").Append(keyValue.Value.ToString());
                    }
                }
            }
           
            sb.Append("Time zone offset: ").AppendLine(TimeZone.ToString());
            sb.AppendLine("NetworkTimeProtocolServer:");
            sb.Append(NetworkTimeProtocolServer != null ? NetworkTimeProtocolServer.ToString() : Null);

            sb.AppendLine("RS232 Settings: ");
            sb.AppendLine(RS232Settings != null ? RS232Settings.ToString() : Null);

            return sb.ToString();
        }
        #endregion

        #region Cloneable

        public virtual Object DeepClone()
        {
            return DeepClone(new DeviceSettingsData());
        }

        /// <summary>
        /// Nested objects are deep cloned, while strings and TimeZone are assigned directly; a null
        /// obj yields null.
        /// </summary>
        protected DeviceSettingsData DeepClone(DeviceSettingsData obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.FriendlyName = FriendlyName;
            obj.HdmiAudioOut = HdmiAudioOut != null ? HdmiAudioOut.DeepClone() as AudioOutData : null;
            obj.AnalogAudioOut = AnalogAudioOut != null ? AnalogAudioOut.DeepClone() as AudioOutData : null;
            obj.HdmiDisplay = HdmiDisplay != null ? HdmiDisplay.DeepClone() as VideoOutData : null;
            obj.NetworkTimeProtocolServer = NetworkTimeProtocolServer != null ? NetworkTimeProtocolServer.DeepClone() as NetworkTimeProtocolData : null;
            obj.TimeZone = TimeZone;
            obj.RS232Settings = RS232Settings != null ? RS232Settings.DeepClone() as RS232Data : null;

            // obj gets a new dictionary in place of the one its constructor made, with each value
            // cloned. A null source dictionary makes obj's null too.
            if (AllNetworkData != null)
            {
                obj.AllNetworkData = new Dictionary<string, NetworkConfigData>();
                foreach (var keyValue in AllNetworkData)
                {
                    obj.AllNetworkData.Add(keyValue.Key, keyValue.Value != null ? keyValue.Value.DeepClone() as NetworkConfigData : null);
                }
            }
            else
            {
                obj.AllNetworkData = null;
            }
      
            return obj;
        }
        #endregion
    }


    /// <summary>
    /// Holds network-share credentials apart from DeviceSettingsData. It declares no equality
    /// members, so == and Equals compare references.
    /// </summary>
    [ProtoContract]
    public class DeviceSettingsExtraData : IDeepCloneable
    {
        #region Constructors

        public DeviceSettingsExtraData()
        {
            
        }

        #endregion

        #region Properties

        [ProtoMember(1)]
        public Credentials NetworkShareCredentials { get; set; }
        #endregion

        #region Cloneable

        public virtual Object DeepClone()
        {
            return DeepClone(new DeviceSettingsExtraData());
        }

        protected DeviceSettingsExtraData DeepClone(DeviceSettingsExtraData obj)
        {
            if (obj == null)
            {
                return null;
            }

            // When the source credentials are null, obj's are left untouched, which for the fresh
            // instance from DeepClone means null.
            if (NetworkShareCredentials != null)
            {
                obj.NetworkShareCredentials = NetworkShareCredentials.DeepClone() as Credentials;
            }

            return obj;
        }
        #endregion
    }

    /// <summary>
    /// Generic device statistics. Use DecoderStatistics or EncoderStatistics instead.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(DecoderStatistics))]
    [ProtoInclude(2, typeof(EncoderStatistics))]
    public class DeviceStatistics : IEqualityComparer<DeviceStatistics>, IEquatable<DeviceStatistics>, IDeepCloneable
    {
        #region Properties
        /// <summary>
        /// Unique value per session changed on every update.
        /// Used to detect stale data when traffic is low
        /// or if the server is issuing duplicate responses
        /// while the device connection is troubled.
        /// </summary>
        [ProtoMember(3)]
        public Int64 Mark { get; set; }

        /// <summary>
        /// Percentage of CPU utilization.
        /// </summary>
        [ProtoMember(4)]
        public float CpuUsage { get; set; }

        [ProtoMember(5)]
        public float ProcessUsage { get; set; }
        #endregion

        #region Equals

        /// <summary>
        /// Two nulls are equal, and a null left equals only a null right; otherwise the typed
        /// Equals decides.
        /// </summary>
        public static bool operator ==(DeviceStatistics left, DeviceStatistics right)
        {
            if ((object)left == null)
            {
                return (object)right == null;
            }

            // Same thing as left == right but we avoid infinite recursion because this link.
            return left.Equals(right);
        }

        public static bool operator !=(DeviceStatistics left, DeviceStatistics right)
        {
            return !(left == right);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as DeviceStatistics);
        }

        public bool Equals(DeviceStatistics other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // Floats are compared with exact ==, so any difference in either usage value makes two
            // snapshots unequal; Mark must match as well.
            return Mark == other.Mark && CpuUsage == other.CpuUsage && ProcessUsage == other.ProcessUsage;
        }

        public override int GetHashCode()
        {
            // Expands to ((391 + hash(Mark)) * 23 + hash(CpuUsage)) * 23 + hash(ProcessUsage).
            return ((((17 * 23) + Mark.GetHashCode()) * 23 + CpuUsage.GetHashCode()) * 23  + ProcessUsage.GetHashCode());
        }

        /// <summary>
        /// Comparer form of equality: two nulls are equal, and null against a non-null instance is
        /// not.
        /// </summary>
        public bool Equals(DeviceStatistics deviceStatistics1, DeviceStatistics deviceStatistics2)
        {
            if (deviceStatistics1 != null)
            {
                return deviceStatistics1.Equals(deviceStatistics2);
            }
            return deviceStatistics2 == null;
        }

        /// <summary>
        /// Null hashes to 0; otherwise this defers to the instance's own GetHashCode.
        /// </summary>
        public int GetHashCode(DeviceStatistics deviceStatistics)
        {
            if (deviceStatistics != null)
            {
                return deviceStatistics.GetHashCode();
            }
            return 0;
        }
        #endregion

        #region Cloneable

        public virtual Object DeepClone()
        {
            return DeepClone(new DeviceStatistics());
        }

        /// <summary>
        /// Copies the three value fields into obj; a null obj yields null.
        /// </summary>
        protected DeviceStatistics DeepClone(DeviceStatistics obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Mark = Mark;
            obj.CpuUsage = CpuUsage;
            obj.ProcessUsage = ProcessUsage;

            return obj;
        }
        #endregion
    }

    /// <summary>
    /// Counters for one decoding stream, serialised with tags 1 to 9; it declares no protobuf
    /// subtypes.
    /// </summary>
    [ProtoContract]
    public class DecodingStreamStatistics : IEqualityComparer<DecodingStreamStatistics>, IEquatable<DecodingStreamStatistics>, IDeepCloneable
    {
        #region Properties
        [ProtoMember(1)]
        public DecoderState CurrentState { get; set; }

        [ProtoMember(2)]
        public DecodeStreamId StreamId { get; set; }

        [ProtoMember(3)]
        public Int64 ElapsedTime { get; set; }

        [ProtoMember(4)]
        public Int64 TotalBitCount { get; set; }

        [ProtoMember(5)]
        public Int64 TotalFrameCount { get; set; }

        [ProtoMember(6)]
        public Int64 TotalPacketCount { get; set; }

        [ProtoMember(7)]
        public Int64 DroppedPacketCount { get; set; }

        [ProtoMember(8)]
        public Int64 IncompleteFrameCount { get; set; }

        [ProtoMember(9)]
        public Int64 LateFrameCount { get; set; }

        #endregion

        #region Equals

        public static bool operator ==(DecodingStreamStatistics left, DecodingStreamStatistics right)
        {
            if ((object)left == null)
            {
                return (object)right == null;
            }

            // Same thing as left == right but we avoid infinite recursion because this link.
            return left.Equals(right);
        }

        public static bool operator !=(DecodingStreamStatistics left, DecodingStreamStatistics right)
        {
            return !(left == right);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as DecodingStreamStatistics);
        }

        public bool Equals(DecodingStreamStatistics other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // All nine fields must match exactly.
            return CurrentState == other.CurrentState && StreamId == other.StreamId && ElapsedTime == other.ElapsedTime &&
                   TotalBitCount == other.TotalBitCount && TotalFrameCount == other.TotalFrameCount && TotalPacketCount == other.TotalPacketCount &&
                   DroppedPacketCount == other.DroppedPacketCount && IncompleteFrameCount == other.IncompleteFrameCount && LateFrameCount == other.LateFrameCount;
        }

        public override int GetHashCode()
        {
            // Folds all nine fields in declaration order with factor 23, starting from 391.
            return ((((((((unchecked(17 * 23) + CurrentState.GetHashCode()) * 23 +
                   StreamId.GetHashCode()) * 23 +
                   ElapsedTime.GetHashCode()) * 23 +
                   TotalBitCount.GetHashCode()) * 23 +
                   TotalFrameCount.GetHashCode()) * 23 +
                   TotalPacketCount.GetHashCode()) * 23 +
                   DroppedPacketCount.GetHashCode()) * 23 +
                   IncompleteFrameCount.GetHashCode()) * 23 +
                   LateFrameCount.GetHashCode();
        }

        /// <summary>
        /// Calls Equals on the first argument directly, so that argument must be non-null; a null
        /// second argument just gives false.
        /// </summary>
        public bool Equals(DecodingStreamStatistics decodingStreamStatistics1, DecodingStreamStatistics decodingStreamStatistics2)
        {
            return decodingStreamStatistics1.Equals(decodingStreamStatistics2);
        }

        /// <summary>
        /// Requires a non-null argument, unlike DeviceStatistics' comparer, which maps null to 0.
        /// </summary>
        public int GetHashCode(DecodingStreamStatistics decodingStreamStatistics)
        {
            return decodingStreamStatistics.GetHashCode();
        }
        #endregion

        #region Cloneable

        /// <summary>
        /// Not virtual, unlike the other DeepClone methods here, so a subclass cannot override it.
        /// </summary>
        public Object DeepClone()
        {
            return DeepClone(new DecodingStreamStatistics());
        }

        protected DecodingStreamStatistics DeepClone(DecodingStreamStatistics obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.CurrentState = CurrentState;
            obj.StreamId = StreamId;
            obj.ElapsedTime = ElapsedTime;
            obj.TotalBitCount = TotalBitCount;
            obj.TotalFrameCount = TotalFrameCount;
            obj.TotalPacketCount = TotalPacketCount;
            obj.DroppedPacketCount = DroppedPacketCount;
            obj.IncompleteFrameCount = IncompleteFrameCount;
            obj.LateFrameCount = LateFrameCount;

            return obj;
        }
        #endregion
    }
}
