/*
 * Serializable description of a unit's RS232 link: the connection mode, the serial line
 * parameters, and the TCP target, port and role. Value equality, hashing and cloning all cover the
 * same nine properties, and ToString prints only the fields relevant to the current Mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SV2.Types.Extensions;
using SV2.Types.Utilities;
using ServiceStack;
using ServiceStack.Model;

namespace SV2.Types.Decoder.SettingsDetails
{
    using SV2.Types.Decoder.SettingsDetails.Types;

    [Serializable]
    [DataContract]
    [Api(Description = "RS232 settings of the unit.")]
    public class Rs232Settings : IEquatable<Rs232Settings>, IDeepCloneable
    {
        [DataMember]
        [ApiMember(Name = "Mode", Description = "RS232 connection mode.")]
        [ApiAllowableValues("Mode", typeof(RS232Mode))]
        public RS232Mode Mode { get; set; }

        /// <summary>
        /// Defaults on a freshly constructed instance are 115200 baud, 8 data bits, 1 stop bit, the
        /// client TCP role, port 11999 and an empty address, while Mode, Parity and FlowControl
        /// start at their types' default values.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "BaudRate", Description = "RS232 communication speed.")]
        [ApiAllowableValues("BaudRate", typeof(RS232BaudRate))]
        public RS232BaudRate BaudRate { get; set; } = RS232BaudRate.Baud115200;

        [DataMember]
        [ApiMember(Name = "Parity", Description = "RS232 parity.")]
        [ApiAllowableValues("Parity", typeof(RS232ParityCheck))]
        public RS232ParityCheck Parity { get; set; }

        [DataMember]
        [ApiMember(Name = "DataBits", Description = "RS232 data bits to use for communication.")]
        [ApiAllowableValues("DataBits", typeof(RS232DataBits))]
        public RS232DataBits DataBits { get; set; } = RS232DataBits.Use8;

        [DataMember]
        [ApiMember(Name = "StopBits", Description = "RS232 stop bits to use for communication.")]
        [ApiAllowableValues("StopBits", typeof(RS232StopBits))]
        public RS232StopBits StopBits { get; set; } = RS232StopBits.Use1;

        [DataMember]
        [ApiMember(Name = "FlowControl", Description = "RS232 flow control.")]
        [ApiAllowableValues("FlowControl", typeof(RS232FlowControl))]
        public RS232FlowControl FlowControl { get; set; }

        /// <summary>
        /// Empty by default, and ToString prints it whatever the Mode is.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "TargetUnitAddress", Description = "IP address of the unit to establish communication.")]
        public string TargetUnitAddress { get; set; } = string.Empty;

        [DataMember]
        [ApiMember(Name = "TcpMode", Description = "TCP mode.")]
        [ApiAllowableValues("TcpMode", typeof(RS232TcpMode))]
        public RS232TcpMode TcpMode { get; set; } = RS232TcpMode.Client;

        [DataMember]
        [ApiMember(Name = "TcpPort", Description = "TCP port.")]
        public int TcpPort { get; set; } = 11999;

        /// <summary>
        /// Null-safe: two nulls are equal, and a null on only one side makes the result false.
        /// </summary>
        public static bool operator ==(Rs232Settings left, Rs232Settings right)
        {
            return left?.Equals(right) ?? right is null;
        }

        public static bool operator !=(Rs232Settings left, Rs232Settings right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Rs232Settings);
        }

        public bool Equals(Rs232Settings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This check makes an instance of a derived type unequal to a base instance even when
            // all nine properties agree.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // TargetUnitAddress uses ordinal string equality, so differences in case count.
            return Mode == other.Mode &&
                   BaudRate == other.BaudRate &&
                   Parity == other.Parity &&
                   DataBits == other.DataBits &&
                   StopBits == other.StopBits &&
                   FlowControl == other.FlowControl &&
                   TargetUnitAddress == other.TargetUnitAddress &&
                   TcpMode == other.TcpMode &&
                   TcpPort == other.TcpPort;
        }

        /// <summary>
        /// Feeds the same nine properties that Equals compares, so instances that compare equal
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = new HashCodeBuilder(0);
            hash.Add(Mode);
            hash.Add(BaudRate);
            hash.Add(Parity);
            hash.Add(DataBits);
            hash.Add(StopBits);
            hash.Add(FlowControl);
            hash.Add(TargetUnitAddress);
            hash.Add(TcpMode);
            hash.Add(TcpPort);
            return hash;
        }

        /// <summary>
        /// Mode, TargetUnitAddress and TcpMode are always listed. TcpPort appears only in Tcp mode,
        /// and the serial options appear only in Tcp mode or in Conduit mode with the Client role,
        /// so Conduit with any other role prints just the first three fields.
        /// </summary>
        public override string ToString()
        {
            IEnumerable<string> result = new[]
            {
                $"Mode: {Mode}",
                $"TargetUnitAddress:" + TargetUnitAddress,
                $"TcpMode:{TcpMode}"
            }.AsEnumerable();

            if (Mode == RS232Mode.Tcp)
            {
                result = result.Concat(new[]
                {
                    $"TcpPort:{TcpPort}"
                });
            }

            if (Mode == RS232Mode.Tcp || (Mode == RS232Mode.Conduit && TcpMode == RS232TcpMode.Client))
            {
                var options = new[]
                {
                    $"BaudRate: {BaudRate}",
                    $"Parity:{Parity}",
                    $"DataBits:{DataBits}",
                    $"StopBits:{StopBits}",
                    $"FlowControl:{FlowControl}"
                };

                result = result.Concat(options);
            }

            return string.Join(", ", result);
        }

        /// <summary>
        /// Virtual so that a subclass can return its own type, which it can do by passing a new
        /// instance of that type to the protected overload.
        /// </summary>
        public virtual object DeepClone()
        {
            return DeepClone(new Rs232Settings());
        }

        /// <summary>
        /// Copies every property onto the given instance and returns that instance, so a subclass
        /// can fill the base part of its own clone, and a null argument yields null.
        /// </summary>
        protected Rs232Settings DeepClone(Rs232Settings obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Mode = Mode;
            obj.BaudRate = BaudRate;
            obj.Parity = Parity;
            obj.DataBits = DataBits;
            obj.StopBits = StopBits;
            obj.FlowControl = FlowControl;
            obj.TargetUnitAddress = TargetUnitAddress;
            obj.TcpMode = TcpMode;
            obj.TcpPort = TcpPort;

            return obj;
        }
    }
}
