/*
 * Holds the serial-port virtualization options of a unit: line parameters, the target address, the
 * connection mode and the TCP endpoint. The constructor gives every member a default, and
 * equality, hashing, ToString and cloning all cover the same ten members. The == and != operators
 * settle reference and null cases before calling Equals(Rs232Settings), which also requires the
 * exact runtime type. DeepClone() creates a fresh instance and passes it to the protected
 * DeepClone(Rs232Settings), which copies the members, so derived types can reuse that copy step on
 * their own instances.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "RS232 settings of the unit.")]
	public class Rs232Settings : IEquatable<Rs232Settings>, IDeepCloneable
	{
		[DataMember]
		[ApiMember(Name = "Enable", Description = "Boolean value indicating whether or not the RS232 virtualization is enabled.")]
		public bool Enable { get; set; }

		[DataMember]
		[ApiMember(Name = "BaudRate", Description = "RS232 communication speed.")]
		[ApiAllowableValues(nameof(BaudRate), typeof(RS232BaudRate))]
		public RS232BaudRate BaudRate { get; set; }

		[DataMember]
		[ApiMember(Name = "Parity", Description = "RS232 parity.")]
		[ApiAllowableValues(nameof(Parity), typeof(RS232ParityCheck))]
		public RS232ParityCheck Parity { get; set; }

		[DataMember]
		[ApiMember(Name = "DataBits", Description = "RS232 data bits to use for communication.")]
		[ApiAllowableValues(nameof(DataBits), typeof(RS232DataBits))]
		public RS232DataBits DataBits { get; set; }

		[DataMember]
		[ApiMember(Name = "StopBits", Description = "RS232 stop bits to use for communication.")]
		[ApiAllowableValues(nameof(StopBits), typeof(RS232StopBits))]
		public RS232StopBits StopBits { get; set; }

		[DataMember]
		[ApiMember(Name = "FlowControl", Description = "RS232 flow control.")]
		[ApiAllowableValues(nameof(FlowControl), typeof(RS232FlowControl))]
		public RS232FlowControl FlowControl { get; set; }

		[DataMember]
		[ApiMember(Name = "TargetUnitAddress", Description = "IP address of the unit to establish communication.")]
		public string TargetUnitAddress { get; set; }

		[DataMember]
		[ApiMember(Name = "Mode", Description = "RS232 connection mode.")]
		[ApiAllowableValues(nameof(Mode), typeof(RS232Mode))]
		public RS232Mode Mode { get; set; }

		[DataMember]
		[ApiMember(Name = "TcpMode", Description = "TCP mode.")]
		[ApiAllowableValues(nameof(TcpMode), typeof(RS232TcpMode))]
		public RS232TcpMode TcpMode { get; set; }

		[DataMember]
		[ApiMember(Name = "TcpPort", Description = "TCP port.")]
		public int TcpPort { get; set; }

		/// <summary>
		/// Gives every member a defined starting value: disabled, an empty target address, 115200
		/// baud, no parity, 8 data bits, 1 stop bit, no flow control, conduit mode, TCP client and
		/// TCP port 11999.
		/// </summary>
		public Rs232Settings()
		{
			Enable = false;
			TargetUnitAddress = string.Empty;
			BaudRate = RS232BaudRate.Baud115200;
			Parity = RS232ParityCheck.UseNone;
			DataBits = RS232DataBits.Use8;
			StopBits = RS232StopBits.Use1;
			FlowControl = RS232FlowControl.UseNone;
			Mode = RS232Mode.Conduit;
			TcpMode = RS232TcpMode.Client;
			TcpPort = 11999;
		}

		public static bool operator ==(Rs232Settings left, Rs232Settings right)
		{
			// Check for same reference.
			if (Object.ReferenceEquals(left, right))
			{
				return true;
			}

			// Check for null on either side.
			if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
			{
				return false;
			}

			return left.Equals(right);
		}


		public static bool operator !=(Rs232Settings left, Rs232Settings right)
		{
			return !(left == right);
		}


		public override bool Equals(object obj)
		{
			return Equals(obj as Rs232Settings);
		}


		/// <summary>
		/// A derived instance never equals a plain Rs232Settings, even when all ten values match.
		/// </summary>
		public bool Equals(Rs232Settings other)
		{
			// Check for null on RHS.
			if (Object.ReferenceEquals(other, null))
			{
				return false;
			}

			// Check for same reference.
			if (Object.ReferenceEquals(this, other))
			{
				return true;
			}

			// Check for same type.
			if (GetType() != other.GetType())
			{
				return false;
			}

			// TargetUnitAddress uses string ==, so the comparison is ordinal and case-sensitive,
			// and two null addresses count as equal.
			return ((Enable == other.Enable) &&
					(TargetUnitAddress == other.TargetUnitAddress) &&
					(BaudRate == other.BaudRate) &&
					(Parity == other.Parity) &&
					(DataBits == other.DataBits) &&
					(StopBits == other.StopBits) &&
					(FlowControl == other.FlowControl) &&
					(Mode == other.Mode) &&
					(TcpMode == other.TcpMode) &&
					(TcpPort == other.TcpPort));
		}

		public override int GetHashCode()
		{
			int hash = Enable.GetHashCode();

			// With a null TargetUnitAddress, the lifted addition yields null and GetValueOrDefault
			// turns it into 0. The Enable contribution is therefore dropped, and mixing restarts
			// from 0 for the remaining members.
			hash = (((hash << 2) | (hash >> 30)) + TargetUnitAddress?.GetHashCode()).GetValueOrDefault();
			hash = ((hash << 2) | (hash >> 30)) + BaudRate.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + Parity.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + DataBits.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + StopBits.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + FlowControl.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + Mode.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + TcpMode.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + TcpPort.GetHashCode();

			return hash;
		}

		/// <summary>
		/// Produces one line per member, each ending with the environment newline; a null address
		/// prints as the text null.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("Enable: ").AppendLine(Enable.ToString());
			builder.Append("Target IP: ").AppendLine(TargetUnitAddress ?? "null");

			builder.Append("Baud: ").AppendLine(BaudRate.ToString());
			builder.Append("Parity: ").AppendLine(Parity.ToString());
			builder.Append("Data Bits: ").AppendLine(DataBits.ToString());
			builder.Append("Stop Bits: ").AppendLine(StopBits.ToString());
			builder.Append("Flow Control: ").AppendLine(FlowControl.ToString());

			builder.Append("Mode: ").AppendLine(Mode.ToString());
			builder.Append("TCP Mode: ").AppendLine(TcpMode.ToString());
			builder.Append("TCP Port: ").AppendLine(TcpPort.ToString());

			return builder.ToString();
		}

		/// <summary>
		/// A derived class can override this and pass its own new instance to the protected
		/// overload, which reuses the member copy.
		/// </summary>
		public virtual object DeepClone()
		{
			return DeepClone(new Rs232Settings());
		}

		/// <summary>
		/// Returns null for a null target; otherwise it copies all ten members and returns the same
		/// instance. Every member is a value type or a string, so the copy and the source share no
		/// mutable state.
		/// </summary>
		protected Rs232Settings DeepClone(Rs232Settings obj)
		{
			if (obj == null)
			{
				return null;
			}

			obj.Enable = Enable;
			obj.TargetUnitAddress = TargetUnitAddress;
			obj.BaudRate = BaudRate;
			obj.Parity = Parity;
			obj.DataBits = DataBits;
			obj.StopBits = StopBits;
			obj.FlowControl = FlowControl;
			obj.Mode = Mode;
			obj.TcpMode = TcpMode;
			obj.TcpPort = TcpPort;

			return obj;
		}
	}
}
