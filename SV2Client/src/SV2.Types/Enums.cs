/*
 * Defines the numeric enumerations shared across the client: operation result and low-level return
 * codes, streaming, encoding and audio settings, logging, network, RS232 serial, display, storage,
 * time zone and pipeline-validation values. Every member is given an explicit number, so values
 * stay fixed if members are reordered or inserted and can be stored or exchanged as plain
 * integers. A few types carry [Flags] and are meant to be combined with bitwise OR; the rest hold
 * a single choice, and many reserve 0 or -1 for an unknown or uninitialized state. Several enums
 * give one value two or more names, which matters when converting values to and from text.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;


namespace SV2.Types
{
/// <summary>
/// Outcome codes for operations: negative values are successes that carry a caveat, 0 is plain
/// success, and positive values are failures grouped in blocks, 0x01 to 0x0F general, from 0xFA0
/// (4000) web and authentication, from 0x1388 (5000) remoting, credentials, RS232 and pipeline. By
/// these values, result &lt;= 0 covers every success variant, while result == Success misses the
/// caveated ones such as SuccessNoChange (-1).
/// </summary>
public enum ResultValue
{
	SuccessSelectedNetworkInterfaceUnavailable = -6,
	SuccessInputDisabled = -5,
	SuccessAudioInputIncompatible = -4,
	SuccessNetworkShareUnavailable = -3,
	SuccessNoInput = -2,
	SuccessNoChange = -1,
	/// <summary>
	/// OK is an alias of Success (both 0); C# allows this forward reference inside an enum. Because
	/// two names share one value, ToString may return either name, so compare values rather than
	/// strings.
	/// </summary>
	OK = Success,
	Success = 0x00000000,
	AggregatedFailure = 0x00000001,
	InvalidParameters = 0x00000002,
	NullParameter = 0x00000003,
	LookupFailed = 0x00000004,
	InternalNullData = 0x00000005,
	SerializationError = 0x00000006,
	LowLevelFailed = 0x00000007,
	/// <summary>
	/// Fail aliases LowLevelFailed (7) rather than being a separate failure kind, so a switch
	/// cannot list both as case labels.
	/// </summary>
	Fail = LowLevelFailed,
	OperationFailed = 0x00000008,
	OperationInvalid = 0x00000009,
	NoInputSignal = 0x0000000A,
	FormatNotSupported = 0x0000000B,
	InternalDataIncorrect = 0x0000000C,
	ResourceUnavailable = 0x0000000D,
	LowLevelTimeout = 0x0000000E,
	OperationCanceled = 0x0000000F,
	/// <summary>
	/// 0xFA0 is 4000 and starts the web and authentication block, which runs to 0xFA9 (4009).
	/// </summary>
	AuthenticationFailed = 0x00000FA0,
	WebProtocolError = 0x00000FA1,
	WebServiceCallFailed = 0x00000FA2,
	WebServiceCallTimedOut = 0x00000FA3,
	AuthenticationPermissionDenied = 0x00000FA4,
	RecorderAuthenticationPermissionDenied = 0x00000FA5,
	RecorderAuthenticationFailed = 0x00000FA6,
	RecorderOperationFailed = 0x00000FA7,
	ProxyAuthenticationFailed = 0x00000FA8,
	WebServiceCallCanceled = 0x00000FA9,
	/// <summary>
	/// 0x1388 is 5000 and starts the block for remoting, credentials, empty web responses, RS232
	/// configuration and pipeline rule failures, which runs to 0x1392 (5010).
	/// </summary>
	RemotingInitFailed = 0x00001388,
	RemotingFailed = 0x00001389,
	Garvevik1CredentialsNotFound = 0x0000138A,
	SV2CredentialsNotFound = 0x0000138B,
	WebResponseEmpty = 0x0000138C,
	RS232ConfigFileOpenParseError = 0x0000138D,
	RS232ConfigFileInvalid = 0x0000138E,
	RS232NetworkSetupFailed = 0x0000138F,
	RS232SerialPortOpenFailure = 0x00001390,
	RS232SerialPortConfigureFailure = 0x00001391,
	PipelineRuleViolationFailure = 0x00001392,
}

	/// <summary>
	/// Unknown sits at -1 while 0 is the real Raw format, so a default-initialized field reads as
	/// Raw, not Unknown.
	/// </summary>
	public enum AACStreamFormat
	{

		Raw = 0x00000000,
		ADTS = 0x00000001,
		/// <summary>
		/// Obsolete with error set to true: any code that names ADIF fails to compile, though the
		/// number 2 can still arrive through a cast from an integer.
		/// </summary>
		[Obsolete("This has never been properly supported and is now deprecated", true)] ADIF = 0x00000002,
		Unknown = -1,
	}

	/// <summary>
	/// As with the stream format, the unknown level is -1, so an unset field means Level0.
	/// </summary>
	public enum AACQualityLevel
	{

		Level0 = 0x00000000,
		Level1 = 0x00000001,
		Level2 = 0x00000002,
		LevelUnknown = -1,
	}

	/// <summary>
	/// There is no unknown member, so default(StreamingProtocol) is RTSP.
	/// </summary>
	public enum StreamingProtocol
	{
		RTSP = 0x00000000,
		RTMP = 0x00000001,
		RTP = 0x00000002,
		MPEG2TS = 0x00000003,
		SRT = 0x00000004,
		HLS = 0x00000005,
	}


	/// <summary>
	/// Default at 0 is the value a new field holds; the other three are explicit SRT connection
	/// roles.
	/// </summary>
	public enum SrtConnectionMode
	{
		Default = 0,
		Listener = 1,
		Caller = 2,
		RendezVous = 3,
	}


	public enum RoutingScheme
	{
		Unicast = 0x00000000,
		Multicast = 0x00000001,
		TcpInterleave = 0x00000002,
	}


	/// <summary>
	/// Three exclusive choices, not flags: LocalCPUWithExternalCPU (1) is its own value, not
	/// LocalCPUOnly combined with ExternalCPUOnly.
	/// </summary>
	public enum CPUConfiguration
	{
		LocalCPUOnly = 0x00000000,
		LocalCPUWithExternalCPU = 0x00000001,
		ExternalCPUOnly = 0x00000002,
	}


	/// <summary>
	/// Unknown at 0 lets an unset field be told apart from a policy that was actually chosen.
	/// </summary>
	public enum PowerRecoveryPolicy
	{
		Unknown = 0x00000000,
		NoBoot = 0x00000001,
		AutoBoot = 0x00000002,
		LastState = 0x00000003,
	}


	/// <summary>
	/// Preview_SideBySide is 0, so an unset field means side-by-side preview, not disabled.
	/// </summary>
	public enum LocalPreview
	{
		Preview_SideBySide = 0x00000000,

		Preview_Primary = 0x00000001,
		Preview_Secondary = 0x00000002,
		Preview_Disabled = 0x00000003,
	}


	public enum DeviceProcess
	{
		Unknown = 0x00000000,
		Device = 0x00000001,
		DeviceWebService = 0x00000002,
		CommandWebService = 0x00000003,
		Upnp = 0x00000004,
		/// <summary>
		/// Obsolete without the error flag, so naming Watchdog compiles with only a warning; its
		/// value 5 stays reserved, which keeps TcpServer at 6 and UpdaterWebService at 7.
		/// </summary>
		[Obsolete("SV2.Watchdog.exe has been replaced by the system's watchdog mechanism")] Watchdog = 0x00000005,
		TcpServer = 0x00000006,
		UpdaterWebService = 0x00000007,
	}


	/// <summary>
	/// Values rise with severity from All (1) to Off (7), so a threshold test such as level &gt;=
	/// Warn matches Warn, Error, Fatal and also Off; Unknown at 0 falls below every level and needs
	/// its own check in such comparisons.
	/// </summary>
	public enum LogLevel
	{
		
		Unknown = 0x00000000,
		All = 0x00000001,
		Debug = 0x00000002,
		Info = 0x00000003,
		Warn = 0x00000004,
		Error = 0x00000005,
		Fatal = 0x00000006,
		Off = 0x00000007,
	}


	/// <summary>
	/// Uninitialized at 0 marks that no deletion criterion has been chosen.
	/// </summary>
	public enum LogDeletionCriteria
	{
		Uninitialized = 0x00000000,
		
		DeleteAllPackagesAndLogs = 0x00000001,
		DeleteExpiredPackages = 0x00000002,
	}


	/// <summary>
	/// Flag set: Log | Audit gives 3, meaning both file types; Uninitialized (0) is the empty set,
	/// and HasFlag(Uninitialized) returns true for every value.
	/// </summary>
	[Flags]
	public enum LogFileType
	{
		Uninitialized = 0x00000000,
		Log = 0x00000001,
		Audit = 0x00000002,
	}

	/// <summary>
	/// Unknown is 0 and Disabled is 1, so turning the fail-safe off has to be set explicitly rather
	/// than left as the default; ForcePicture (4) is a distinct value from Picture (3).
	/// </summary>
	public enum FailSafeType
	{
		Unknown = 0x00000000,
		Disabled =	0x00000001,
		BackgroundColor = 0x00000002,
		Picture = 0x00000003,
		ForcePicture = 0x00000004,
	}

	/// <summary>
	/// Names spell out resolution, encoding profile, I-frame interval in seconds and bitrate, for
	/// example HD_1280_720P_Main_IFrame_1s_3Mbs; Manual (0) means no preset. Values do not follow
	/// resolution or bitrate order (0x12 to 0x17 are FHD and HD after the UHD block), so presets
	/// must not be compared numerically.
	/// </summary>
	public enum AVFastEncodingPresets
	{
		Manual = 0x00000000,

		VGA_640_480_Main_IFrame_2s_2Mbs = 0x00000001,
		VGA_640_480_High_IFrame_2s_2Mbs = 0x00000002,
		SD_720_480P_High_IFrame_2s_2Mbs = 0x00000003,
		SD_720_480P_Main_IFrame_2s_2Mbs = 0x00000004,

		HD_1280_720P_High_IFrame_2s_4Mbs = 0x00000005,
		HD_1280_720P_Main_IFrame_2s_4Mbs = 0x00000006,
		FHD_1920_1080P_High_IFrame_2s_4Mbs = 0x00000007,
		FHD_1920_1080P_Main_IFrame_2s_4Mbs = 0x00000008,
		FHD_1920_1080P_High_IFrame_2s_9Mbs = 0x00000009,

		FHD_1920_1080P_High_IFrame_2s_6Mbs = 0x0000000A,
		FHD_1920_1080P_Main_IFrame_2s_6Mbs = 0x0000000B,
		UHD_3840_2160_High_IFrame_2s_15Mbs = 0x0000000C,
	  UHD_3840_2160_High_IFrame_2s_50Mbs = 0x0000000D,
		UHD_3840_2160_High_IFrame_2s_34Mbs = 0x0000000E,
		UHD_3840_2160_High_IFrame_1s_8Mbs = 0x0000000F,
		UHD_3840_2160_High_IFrame_2s_12Mbs = 0x00000010,
		UHD_3840_2160_High_IFrame_1s_14Mbs = 0x00000011,

		FHD_1920_1080P_High_IFrame_1s_4Mbs = 0x00000012,
		FHD_1920_1080P_High_IFrame_1s_6Mbs = 0x00000013,
		FHD_1920_1080P_High_IFrame_1s_8Mbs = 0x00000014,
		HD_1280_720P_Main_IFrame_1s_2Mbs = 0x00000015,
		HD_1280_720P_Main_IFrame_1s_3Mbs = 0x00000016,
		HD_1280_720P_Main_IFrame_1s_4Mbs = 0x00000017,
	}

	/// <summary>
	/// Numbering starts at 1 with no zero member, so default(AudioSignalType) is 0, a value with no
	/// name.
	/// </summary>
	public enum AudioSignalType
	{

		Analog = 0x00000001,
		Digital = 0x00000002,
	}

	/// <summary>
	/// AudioAndVideo (3) equals Audio | Video, so HasFlag(Audio) is true for it; None (0) is the
	/// empty set.
	/// </summary>
	[Flags]
	public enum AVCombination
	{

		None = 0x00000000,
		Audio = 0x00000001,
		Video = 0x00000002,
		AudioAndVideo = 0x00000003,
	}

	/// <summary>
	/// NoScalingAtTopLeft is 0, so an unset field places content unscaled at the top-left corner.
	/// </summary>
	public enum ScalingType
	{

		NoScalingAtTopLeft = 0x00000000,
		NoScalingAtCenter = 0x00000001,
		ScaleToFitDestination = 0x00000002,
		ScaleToFillButKeepContentAspectRatio = 0x00000003,
		ScaleToFitAllContent = 0x00000004,
	}

	/// <summary>
	/// Each rate is a single bit, 0x01 for 22050 Hz up to 0x100 for 192000 Hz, so several rates fit
	/// in one integer by OR, e.g. 44100 | 48000 gives 0x18 (24); the type has no [Flags] attribute,
	/// so ToString prints such a combination as a number.
	/// </summary>
	public enum AudioSamplingFormat
	{
		Unknown = 0x00000000,
		SampleAt16BitStereo22050Hz = 0x00000001,
		SampleAt16BitStereo24000Hz = 0x00000002,
		SampleAt16BitStereo32000Hz = 0x00000004,
		SampleAt16BitStereo44100Hz = 0x00000008,
		SampleAt16BitStereo48000Hz = 0x00000010,
		SampleAt16BitStereo88200Hz = 0x00000020,
		SampleAt16BitStereo96000Hz = 0x00000040,
		SampleAt16BitStereo176400Hz = 0x00000080,
		SampleAt16BitStereo192000Hz = 0x00000100,
	}

	/// <summary>
	/// Undefined at 0 is what an unset field holds, distinct from the three rate-control modes.
	/// </summary>
	public enum VideoEncodingMode
	{

		Undefined = 0x00000000,
		RateControlLowLatency = 0x00000001,
		RateControlDesktop = 0x00000002,
		RateControlHighQuality = 0x00000003,
	}

	/// <summary>
	/// Baseline is 0, so an unset field selects the Baseline profile.
	/// </summary>
	public enum VideoEncodingProfile
	{
		Baseline = 0x00000000,
		Main = 0x00000001,
		High = 0x00000002,
		High10 = 0x00000003,
		High422 = 0x00000004,
		High444 = 0x00000005,
		Cavlc444Intra = 0x00000006,
	}

	/// <summary>
	/// Encoder | Decoder (3) describes a unit that does both; Unknown (0) is the empty set.
	/// </summary>
	[Flags]
	public enum DeviceType
	{

		Unknown = 0x00000000,
		Encoder = 0x00000001,
		Decoder = 0x00000002,
	}


	/// <summary>
	/// Invalid (3) lies above both real interfaces, unlike Unknown (0), so a test for a real port
	/// must accept only 1 and 2 rather than any nonzero value.
	/// </summary>
	public enum NetworkInterfaceId
	{

		Unknown = 0x00000000,
		Lan1 = 0x00000001,
		Lan2 = 0x00000002,
		Invalid = 0x00000003,
	}


	/// <summary>
	/// Custom at 0 is the default when no provider is chosen.
	/// </summary>
	public enum CdnProviders
	{
		Custom = 0,
		FacebookLive = 1,
		Akamai = 2,
		Wowza = 3,
		Youtube = 4,
		Restream = 5,
		Twitch = 6,
		UStream = 7,
		Vimeo = 8,
	}


	/// <summary>
	/// Unknown is -1 while 0 is YUV420_8bits, so an unset field reads as 8-bit 4:2:0; values 4 to 7
	/// are unused, so the members are not a contiguous range for loops or array indexing.
	/// </summary>
	public enum PixelFormat
	{

		Unknown = -1,
		YUV420_8bits = 0,
		YUV422_8bits = 1,
		YUV444_8bits = 2,
		YUV420_10bits = 3,
		YUV400_8bits = 8,
		YUV400_10bits = 9,

	}

	/// <summary>
	/// Flag set with no zero member: MP4 | MOV (3) asks for both, and the default 0 names no
	/// format.
	/// </summary>
	[Flags]
	public enum RecordingFileFormat
	{

		MP4 = 0x00000001,
		MOV = 0x00000002,
	}


	/// <summary>
	/// Values equal the key length in bytes: 0x10 is 16 bytes for AES128, 0x18 is 24 for AES192 and
	/// 0x20 is 32 for AES256. NoAES, none and AESNone all share 0, so ToString on 0 may return any
	/// of the three names.
	/// </summary>
	public enum AES
	{

		NoAES = 0x00000000,
		none = NoAES,
		AESNone = NoAES,
		AES128 = 0x00000010,
		AES192 = 0x00000018,
		AES256 = 0x00000020,
	}


	/// <summary>
	/// There is no zero member, so the default 0 is neither version.
	/// </summary>
	public enum EapolVersion
	{
		Version1 = 1,
		Version2 = 2,
	}


	/// <summary>
	/// Each capability is its own bit from 0x01 to 0x80, so a unit's features combine by OR, e.g.
	/// HasPowerButton | HasLcdDisplay | SupportHDCP is 0x13 (19); test one feature with HasFlag or
	/// (value &amp; bit) != 0.
	/// </summary>
	[Flags]
	public enum UnitComponents
	{

		None = 0x00000000,
		HasPowerButton = 0x00000001,
		HasLcdDisplay = 0x00000002,
		HasWakeOnLanHardware = 0x00000004,
		HasPhysicalButtons = 0x00000008,
		SupportHDCP = 0x00000010,
		Support4K60_422 = 0x00000020,
		SupportEAPTLS = 0x00000040,
		HasEAPTLSCert = 0x00000080,
	}


	/// <summary>
	/// Unknown at 0 marks an unset mode, separate from Manual and Automatic.
	/// </summary>
	public enum FrameRateDividerMode
	{

		Unknown = 0x00000000,
		Manual = 0x00000001,
		Automatic = 0x00000002,
	}

	/// <summary>
	/// Stop is 0, so an unset action means Stop.
	/// </summary>
	public enum UserAction
	{
		Stop = 0x00000000,
		Start = 0x00000001,
	}

	/// <summary>
	/// Sequential values, not bits: CanApply | CanEditUserTable yields 3, which is CanReboot, so
	/// these cannot be OR-ed into a permission set.
	/// </summary>
	public enum UserPermissions
	{
		Uninitialized = 0x00000000,

		CanApply = 0x00000001,

		CanEditUserTable = 0x00000002,

		CanReboot = 0x00000003,

	}

	/// <summary>
	/// Invalid (0) is the default of an unset field and differs from None (1), an explicit value;
	/// Button1 to Button4 are 2 to 5, so the button number is the value minus 1.
	/// </summary>
	public enum ActionButtonID
	{
		Invalid = 0x00000000,
		None = 0x00000001,
		Button1 = 0x00000002,
		Button2 = 0x00000003,
		Button3 = 0x00000004,
		Button4 = 0x00000005,
	}

	/// <summary>
	/// Both (3) equals IPv4 | IPv6; Disable (0) is the empty set.
	/// </summary>
	[Flags]
	public enum IpConfig
	{
		Disable = 0x00000000,
		IPv4 = 0x00000001,
		IPv6 = 0x00000002,
		Both = 0x00000003,
	}

	/// <summary>
	/// Numbering starts at 1 with Unknown, so the default 0 of an unset field has no name.
	/// </summary>
	public enum IPv4Mode
	{
		Unknown = 0x00000001,
		DHCP = 0x00000002,
		Manual = 0x00000003,
	}

	/// <summary>
	/// Same numbering as IPv4Mode, so casting between the two keeps the meaning of each member.
	/// </summary>
	public enum IPv6Mode
	{
		Unknown = 0x00000001,
		DHCP = 0x00000002,
		Manual = 0x00000003,
	}


	/// <summary>
	/// BothAxis (3) equals Horizontal | Vertical numerically, although the type has no [Flags]
	/// attribute.
	/// </summary>
	public enum Flip
	{
		None = 0x00000000,
		Horizontal = 0x00000001,
		Vertical = 0x00000002,
		BothAxis = 0x00000003,
	}

	/// <summary>
	/// Each value is the rotation in degrees: 0x5A is 90, 0xB4 is 180, 0x10E is 270, so (int)pivot
	/// gives the angle directly.
	/// </summary>
	public enum Pivot
	{
		None = 0x00000000,
		By90Degrees = 0x0000005A,
		By180Degrees = 0x000000B4,
		By270Degrees = 0x0000010E,
	}

	/// <summary>
	/// A single-member enum with int as its explicit underlying type, so the limit can be read as a
	/// named integer with a cast.
	/// </summary>
	public enum InputRawEncodingCapacity : int
	{
		MaxInputRawEncodingCapacity = 257126400,
	}

	/// <summary>
	/// The high part selects the hardware group, 0x400 for LEDs, 0x800 for buttons and 0xC00 for
	/// the LCD, and the low bits give the index, so Button3 is 0x800 + 3 = 0x803 and 0x803 &amp;
	/// 0x3FF recovers 3; ButtonBackLight (0x406) sits in the LED group after ButtonLED5.
	/// </summary>
	public enum InterfaceHardwareID
	{

		ButtonLED0 = 0x00000400,
		ButtonLED1 = 0x00000401,
		ButtonLED2 = 0x00000402,
		ButtonLED3 = 0x00000403,
		ButtonLED4 = 0x00000404,
		ButtonLED5 = 0x00000405,
		ButtonBackLight = 0x00000406,

		Button0 = 0x00000800,
		Button1 = 0x00000801,
		Button2 = 0x00000802,
		Button3 = 0x00000803,
		Button4 = 0x00000804,
		Button5 = 0x00000805,

		LCD0 = 0x00000C00,
	}

	/// <summary>
	/// Each value is the baud rate itself written in hex, e.g. 0x2580 is 9600 and 0x1C200 is
	/// 115200, so (int)rate gives the numeric speed; Uninitialized (0) is not a valid speed.
	/// </summary>
	public enum RS232BaudRate
	{

		Uninitialized = 0x00000000,
		Baud300 = 0x0000012C,
		Baud1200 = 0x000004B0,
		Baud2400 = 0x00000960,
		Baud4800 = 0x000012C0,
		Baud9600 = 0x00002580,
		Baud19200 = 0x00004B00,
		Baud38400 = 0x00009600,
		Baud57600 = 0x0000E100,
		Baud115200 = 0x0001C200,
	}

	/// <summary>
	/// The value equals the number of data bits, 5 to 8; 0 marks an unset field.
	/// </summary>
	public enum RS232DataBits
	{

		Uninitialized = 0x00000000,
		Use5 = 0x00000005,
		Use6 = 0x00000006,
		Use7 = 0x00000007,
		Use8 = 0x00000008,
	}

	/// <summary>
	/// UseNone is 0, so an unset parity means no parity, unlike data bits and stop bits, which
	/// default to Uninitialized.
	/// </summary>
	public enum RS232ParityCheck
	{

		UseNone = 0x00000000,
		UseOdd = 0x00000001,

		UseEven = 0x00000002,
	}

	/// <summary>
	/// The value equals the number of stop bits; 0 marks an unset field.
	/// </summary>
	public enum RS232StopBits
	{

		Uninitialized = 0x00000000,
		Use1 = 0x00000001,

		Use2 = 0x00000002,
	}

	/// <summary>
	/// UseNone is 0, so an unset field means no flow control.
	/// </summary>
	public enum RS232FlowControl
	{

		UseNone = 0x00000000,

		UseRtsCts = 0x00000001,
	}

	/// <summary>
	/// NotSpecified at 0 is what an unset field holds.
	/// </summary>
	public enum RS232Mode
	{
		NotSpecified = 0,
		Conduit = 1,
		Tcp = 2,
		Local = 3,
	}

	/// <summary>
	/// NotSpecified at 0 is what an unset field holds, separate from the Client and Server roles.
	/// </summary>
	public enum RS232TcpMode
	{
		NotSpecified = 0,
		Client = 1,
		Server = 2,
	}

	public enum OperationalStatus
	{
		/// <summary>Unknown</summary>
		Unknown = 0,
		/// <summary>Up</summary>
		Up = 1,
		/// <summary>Down</summary>
		Down = 2,
	}

	/// <summary>
	/// Only 0 (Ok, aliased as Success) means success; every other value, 1 to 0x2C (44), names a
	/// specific failure, so the success test is value == Ok. These codes are separate from
	/// ResultValue, and this type does not map one to the other.
	/// </summary>
	public enum LowLevelReturnCode
	{
		Success = Ok,
		Ok = 0x00000000,
		Fail = 0x00000001,
		FailBadParameter = 0x00000002,
		FailNotSupported = 0x00000003,
		FailMissingResource = 0x00000004,
		FailInvalidOperation = 0x00000005,
		FailNotImplemented = 0x00000006,
		FailNotEnoughMemory = 0x00000007,
		FailConnectionImpossible = 0x00000008,
		FailRecordingPathInvalid = 0x00000009,
		FailRecordingCannotWrite = 0x0000000A,
		FailRecordingStorageFull = 0x0000000B,
		FailInputPortNotAvailable = 0x0000000C,
		FailOutputPortNotAvailable = 0x0000000D,
		FailVideoModeChanged = 0x0000000E,
		FailConnectionLost = 0x0000000F,
		FailDeviceNotPresent = 0x00000010,
		FailDeviceUsed = 0x00000011,
		FailModulesNotOnSameSession = 0x00000012,
		FailNoVideoSignal = 0x00000013,
		FailInvalidFilePath = 0x00000014,
		FailModuleInvalid = 0x00000015,
		FailEnumerationEnded = 0x00000016,
		FailPictureSizeTooLarge = 0x00000017,
		FailInvalidFileFormat = 0x00000018,
		FailNetServerCannotStart = 0x00000019,
		FailVoutMissingBandwidth = 0x0000001A,
		FailCannotEnableVout = 0x0000001B,
		FailInvalidModuleConnection = 0x0000001C,
		FailAudioModeChanged = 0x0000001D,
		FailNoAudioSignal = 0x0000001E,
		FailCannotEnableAout = 0x0000001F,
		FailInvalidModuleState = 0x00000020,
		FailMultiProcessSession = 0x00000021,
		FailUnsupportedFormat = 0x00000022,
		FailInvalidUserIo = 0x00000023,
		FailOutputPortDisabled = 0x00000024,
		FailSecureLink = 0x00000025,
		FailSecureSession = 0x00000026,
		FailCriticalDecoderEos = 0x00000027,
		FailNetworkTooSlow = 0x00000028,
		FailModuleNotEnabled = 0x00000029,
		FailHdcpContentViolation = 0x0000002A,
		FailVinMissingBandwidth = 0x0000002B,
		FailUnrecoverableCodecError = 0x0000002C,
	}

	/// <summary>
	/// Unknown at 0 marks an unset or unrecognised format.
	/// </summary>
	public enum ImageFileFormat
	{
		Unknown = 0x00000000,
		PNG = 0x00000001,
		JPEG = 0x00000002
	}

	/// <summary>
	/// On is 0, so a default-initialized field reads as On; XmslPowerState_Unknown is -1.
	/// </summary>
	public enum DisplayPowerState
	{
		On = 0,
		Blanked = 1,
		Standby = 2,
		Suspend = 3,
		Off = 4,
		XmslPowerState_Unknown = -1
	}

	/// <summary>
	/// Unknown at 0 marks storage whose kind has not been determined.
	/// </summary>
	public enum StorageType
	{
		Unknown = 0x00000000,
		/// <summary>Removable - Removable - For example a USB stick</summary>
		Removable = 0x00000001,
		/// <summary>Fixed - Fixed - Fixed internal storage</summary>
		Fixed = 0x00000002,
		/// <summary>Network - Network</summary>
		Network = 0x00000003,
	}


	/// <summary>
	/// Members follow IANA time zone names with each separator written as an underscore, and spaces
	/// inside names are underscores too, so no simple character replacement recovers the zone ID:
	/// America_Los_Angeles is America/Los_Angeles while America_Indiana_Knox is
	/// America/Indiana/Knox. Values are ids, not UTC offsets.
	/// </summary>
	public enum DeviceTimeZone
	{
		Unknown = 0x00000000,
		Pacific_Midway = 0x00000001,
		Pacific_Niue = 0x00000002,
		Pacific_Pago_Pago = 0x00000003,
		America_Adak = 0x00000004,
		Pacific_Honolulu = 0x00000005,
		Pacific_Johnston = 0x00000006,
		Pacific_Rarotonga = 0x00000007,
		Pacific_Tahiti = 0x00000008,
		Pacific_Marquesas = 0x00000009,
		America_Anchorage = 0x0000000A,
		Pacific_Gambier = 0x0000000B,
		America_Juneau = 0x0000000C,
		America_Metlakatla = 0x0000000D,
		America_Nome = 0x0000000E,
		America_Sitka = 0x0000000F,
		America_Yakutat = 0x00000010,
		America_Dawson = 0x00000011,
		America_Los_Angeles = 0x00000012,
		Pacific_Pitcairn = 0x00000013,
		America_Tijuana = 0x00000014,
		America_Vancouver = 0x00000015,
		America_Whitehorse = 0x00000016,
		America_Boise = 0x00000017,
		America_Cambridge_Bay = 0x00000018,
		America_Chihuahua = 0x00000019,
		America_Creston = 0x0000001A,
		America_Dawson_Creek = 0x0000001B,
		America_Denver = 0x0000001C,
		America_Edmonton = 0x0000001D,
		America_Fort_Nelson = 0x0000001E,
		America_Hermosillo = 0x0000001F,
		America_Inuvik = 0x00000020,
		America_Mazatlan = 0x00000021,
		America_Ojinaga = 0x00000022,
		America_Phoenix = 0x00000023,
		America_Yellowknife = 0x00000024,
		America_Bahia_Banderas = 0x00000025,
		America_Belize = 0x00000026,
		America_North_Dakota_Beulah = 0x00000027,
		America_North_Dakota_Center = 0x00000028,
		America_Chicago = 0x00000029,
		America_Costa_Rica = 0x0000002A,
		Pacific_Easter = 0x0000002B,
		America_El_Salvador = 0x0000002C,
		Pacific_Galapagos = 0x0000002D,
		America_Guatemala = 0x0000002E,
		America_Indiana_Knox = 0x0000002F,
		America_Managua = 0x00000030,
		America_Matamoros = 0x00000031,
		America_Menominee = 0x00000032,
		America_Merida = 0x00000033,
		America_Mexico_City = 0x00000034,
		America_Monterrey = 0x00000035,
		America_North_Dakota_New_Salem = 0x00000036,
		America_Rainy_River = 0x00000037,
		America_Rankin_Inlet = 0x00000038,
		America_Regina = 0x00000039,
		America_Resolute = 0x0000003A,
		America_Swift_Current = 0x0000003B,
		America_Tegucigalpa = 0x0000003C,
		America_Indiana_Tell_City = 0x0000003D,
		America_Winnipeg = 0x0000003E,
		America_Atikokan = 0x0000003F,
		America_Bogota = 0x00000040,
		America_Cancun = 0x00000041,
		America_Cayman = 0x00000042,
		America_Detroit = 0x00000043,
		America_Eirunepe = 0x00000044,
		America_Guayaquil = 0x00000045,
		America_Havana = 0x00000046,
		America_Indiana_Indianapolis = 0x00000047,
		America_Iqaluit = 0x00000048,
		America_Jamaica = 0x00000049,
		America_Lima = 0x0000004A,
		America_Kentucky_Louisville = 0x0000004B,
		America_Indiana_Marengo = 0x0000004C,
		America_Kentucky_Monticello = 0x0000004D,
		America_Nassau = 0x0000004E,
		America_New_York = 0x0000004F,
		America_Nipigon = 0x00000050,
		America_Panama = 0x00000051,
		America_Pangnirtung = 0x00000052,
		America_Indiana_Petersburg = 0x00000053,
		America_Port_au_Prince = 0x00000054,
		America_Rio_Branco = 0x00000055,
		America_Thunder_Bay = 0x00000056,
		America_Toronto = 0x00000057,
		America_Indiana_Vevay = 0x00000058,
		America_Indiana_Vincennes = 0x00000059,
		America_Indiana_Winamac = 0x0000005A,
		America_Caracas = 0x0000005B,
		America_Anguilla = 0x0000005C,
		America_Antigua = 0x0000005D,
		America_Aruba = 0x0000005E,
		America_Asuncion = 0x0000005F,
		America_Barbados = 0x00000060,
		Atlantic_Bermuda = 0x00000061,
		America_Blanc_Sablon = 0x00000062,
		America_Boa_Vista = 0x00000063,
		America_Campo_Grande = 0x00000064,
		America_Cuiaba = 0x00000065,
		America_Curacao = 0x00000066,
		America_Dominica = 0x00000067,
		America_Glace_Bay = 0x00000068,
		America_Goose_Bay = 0x00000069,
		America_Grand_Turk = 0x0000006A,
		America_Grenada = 0x0000006B,
		America_Guadeloupe = 0x0000006C,
		America_Guyana = 0x0000006D,
		America_Halifax = 0x0000006E,
		America_Kralendijk = 0x0000006F,
		America_La_Paz = 0x00000070,
		America_Lower_Princes = 0x00000071,
		America_Manaus = 0x00000072,
		America_Marigot = 0x00000073,
		America_Martinique = 0x00000074,
		America_Moncton = 0x00000075,
		America_Montserrat = 0x00000076,
		Antarctica_Palmer = 0x00000077,
		America_Port_of_Spain = 0x00000078,
		America_Porto_Velho = 0x00000079,
		America_Puerto_Rico = 0x0000007A,
		America_Santiago = 0x0000007B,
		America_Santo_Domingo = 0x0000007C,
		America_St_Barthelemy = 0x0000007D,
		America_St_Kitts = 0x0000007E,
		America_St_Lucia = 0x0000007F,
		America_St_Thomas = 0x00000080,
		America_St_Vincent = 0x00000081,
		America_Thule = 0x00000082,
		America_Tortola = 0x00000083,
		America_St_Johns = 0x00000084,
		America_Araguaina = 0x00000085,
		America_Bahia = 0x00000086,
		America_Belem = 0x00000087,
		America_Argentina_Buenos_Aires = 0x00000088,
		America_Argentina_Catamarca = 0x00000089,
		America_Cayenne = 0x0000008A,
		America_Argentina_Cordoba = 0x0000008B,
		America_Fortaleza = 0x0000008C,
		America_Godthab = 0x0000008D,
		America_Argentina_Jujuy = 0x0000008E,
		America_Argentina_La_Rioja = 0x0000008F,
		America_Argentina_Mendoza = 0x00000090,
		America_Miquelon = 0x00000091,
		America_Montevideo = 0x00000092,
		America_Paramaribo = 0x00000093,
		America_Recife = 0x00000094,
		America_Argentina_Rio_Gallegos = 0x00000095,
		Antarctica_Rothera = 0x00000096,
		America_Argentina_Salta = 0x00000097,
		America_Argentina_San_Juan = 0x00000098,
		America_Argentina_San_Luis = 0x00000099,
		America_Santarem = 0x0000009A,
		America_Sao_Paulo = 0x0000009B,
		Atlantic_Stanley = 0x0000009C,
		America_Argentina_Tucuman = 0x0000009D,
		America_Argentina_Ushuaia = 0x0000009E,
		America_Noronha = 0x0000009F,
		Atlantic_South_Georgia = 0x000000A0,
		Atlantic_Azores = 0x000000A1,
		Atlantic_Cape_Verde = 0x000000A2,
		America_Scoresbysund = 0x000000A3,
		Africa_Abidjan = 0x000000A4,
		Africa_Accra = 0x000000A5,
		Africa_Bamako = 0x000000A6,
		Africa_Banjul = 0x000000A7,
		Africa_Bissau = 0x000000A8,
		Atlantic_Canary = 0x000000A9,
		Africa_Casablanca = 0x000000AA,
		Africa_Conakry = 0x000000AB,
		Africa_Dakar = 0x000000AC,
		America_Danmarkshavn = 0x000000AD,
		Europe_Dublin = 0x000000AE,
		Africa_El_Aaiun = 0x000000AF,
		Atlantic_Faroe = 0x000000B0,
		Africa_Freetown = 0x000000B1,
		Europe_Guernsey = 0x000000B2,
		Europe_Isle_of_Man = 0x000000B3,
		Europe_Jersey = 0x000000B4,
		Europe_Lisbon = 0x000000B5,
		Africa_Lome = 0x000000B6,
		Europe_London = 0x000000B7,
		Atlantic_Madeira = 0x000000B8,
		Africa_Monrovia = 0x000000B9,
		Africa_Nouakchott = 0x000000BA,
		Africa_Ouagadougou = 0x000000BB,
		Atlantic_Reykjavik = 0x000000BC,
		Africa_Sao_Tome = 0x000000BD,
		Atlantic_St_Helena = 0x000000BE,
		Antarctica_Troll = 0x000000BF,
		/// <summary>
		/// UTC is the id 0xC0 (192), not an offset of zero; code looking for UTC must compare
		/// against this member, since 0 is Unknown.
		/// </summary>
		UTC = 0x000000C0,
		Africa_Algiers = 0x000000C1,
		Europe_Amsterdam = 0x000000C2,
		Europe_Andorra = 0x000000C3,
		Africa_Bangui = 0x000000C4,
		Europe_Belgrade = 0x000000C5,
		Europe_Berlin = 0x000000C6,
		Europe_Bratislava = 0x000000C7,
		Africa_Brazzaville = 0x000000C8,
		Europe_Brussels = 0x000000C9,
		Europe_Budapest = 0x000000CA,
		Europe_Busingen = 0x000000CB,
		Africa_Ceuta = 0x000000CC,
		Europe_Copenhagen = 0x000000CD,
		Africa_Douala = 0x000000CE,
		Europe_Gibraltar = 0x000000CF,
		Africa_Kinshasa = 0x000000D0,
		Africa_Lagos = 0x000000D1,
		Africa_Libreville = 0x000000D2,
		Europe_Ljubljana = 0x000000D3,
		Arctic_Longyearbyen = 0x000000D4,
		Africa_Luanda = 0x000000D5,
		Europe_Luxembourg = 0x000000D6,
		Europe_Madrid = 0x000000D7,
		Africa_Malabo = 0x000000D8,
		Europe_Malta = 0x000000D9,
		Europe_Monaco = 0x000000DA,
		Africa_Ndjamena = 0x000000DB,
		Africa_Niamey = 0x000000DC,
		Europe_Oslo = 0x000000DD,
		Europe_Paris = 0x000000DE,
		Europe_Podgorica = 0x000000DF,
		Africa_Porto_Novo = 0x000000E0,
		Europe_Prague = 0x000000E1,
		Europe_Rome = 0x000000E2,
		Europe_San_Marino = 0x000000E3,
		Europe_Sarajevo = 0x000000E4,
		Europe_Skopje = 0x000000E5,
		Europe_Stockholm = 0x000000E6,
		Europe_Tirane = 0x000000E7,
		Africa_Tunis = 0x000000E8,
		Europe_Vaduz = 0x000000E9,
		Europe_Vatican = 0x000000EA,
		Europe_Vienna = 0x000000EB,
		Europe_Warsaw = 0x000000EC,
		Africa_Windhoek = 0x000000ED,
		Europe_Zagreb = 0x000000EE,
		Europe_Zurich = 0x000000EF,
		Asia_Amman = 0x000000F0,
		Europe_Athens = 0x000000F1,
		Asia_Beirut = 0x000000F2,
		Africa_Blantyre = 0x000000F3,
		Europe_Bucharest = 0x000000F4,
		Africa_Bujumbura = 0x000000F5,
		Africa_Cairo = 0x000000F6,
		Europe_Chisinau = 0x000000F7,
		Asia_Damascus = 0x000000F8,
		Africa_Gaborone = 0x000000F9,
		Asia_Gaza = 0x000000FA,
		Africa_Harare = 0x000000FB,
		Asia_Hebron = 0x000000FC,
		Europe_Helsinki = 0x000000FD,
		Europe_Istanbul = 0x000000FE,
		Asia_Jerusalem = 0x000000FF,
		Africa_Johannesburg = 0x00000100,
		Europe_Kaliningrad = 0x00000101,
		Europe_Kiev = 0x00000102,
		Africa_Kigali = 0x00000103,
		Africa_Lubumbashi = 0x00000104,
		Africa_Lusaka = 0x00000105,
		Africa_Maputo = 0x00000106,
		Europe_Mariehamn = 0x00000107,
		Africa_Maseru = 0x00000108,
		Africa_Mbabane = 0x00000109,
		Asia_Nicosia = 0x0000010A,
		Europe_Riga = 0x0000010B,
		Europe_Sofia = 0x0000010C,
		Europe_Tallinn = 0x0000010D,
		Africa_Tripoli = 0x0000010E,
		Europe_Uzhgorod = 0x0000010F,
		Europe_Vilnius = 0x00000110,
		Europe_Zaporozhye = 0x00000111,
		Africa_Addis_Ababa = 0x00000112,
		Asia_Aden = 0x00000113,
		Indian_Antananarivo = 0x00000114,
		Africa_Asmara = 0x00000115,
		Asia_Baghdad = 0x00000116,
		Asia_Bahrain = 0x00000117,
		Indian_Comoro = 0x00000118,
		Africa_Dar_es_Salaam = 0x00000119,
		Africa_Djibouti = 0x0000011A,
		Africa_Juba = 0x0000011B,
		Africa_Kampala = 0x0000011C,
		Africa_Khartoum = 0x0000011D,
		Asia_Kuwait = 0x0000011E,
		America_Maceio = 0x0000011F,
		Indian_Mayotte = 0x00000120,
		Europe_Minsk = 0x00000121,
		Africa_Mogadishu = 0x00000122,
		Europe_Moscow = 0x00000123,
		Africa_Nairobi = 0x00000124,
		Asia_Qatar = 0x00000125,
		Asia_Riyadh = 0x00000126,
		Europe_Simferopol = 0x00000127,
		Antarctica_Syowa = 0x00000128,
		Europe_Volgograd = 0x00000129,
		Asia_Tehran = 0x0000012A,
		Asia_Baku = 0x0000012B,
		Asia_Dubai = 0x0000012C,
		Indian_Mahe = 0x0000012D,
		Indian_Mauritius = 0x0000012E,
		Asia_Muscat = 0x0000012F,
		Indian_Reunion = 0x00000130,
		Europe_Samara = 0x00000131,
		Asia_Tbilisi = 0x00000132,
		Asia_Yerevan = 0x00000133,
		Asia_Kabul = 0x00000134,
		Asia_Aqtau = 0x00000135,
		Asia_Aqtobe = 0x00000136,
		Asia_Ashgabat = 0x00000137,
		Asia_Dushanbe = 0x00000138,
		Asia_Karachi = 0x00000139,
		Indian_Kerguelen = 0x0000013A,
		Indian_Maldives = 0x0000013B,
		Antarctica_Mawson = 0x0000013C,
		Asia_Oral = 0x0000013D,
		Asia_Samarkand = 0x0000013E,
		Asia_Tashkent = 0x0000013F,
		Asia_Yekaterinburg = 0x00000140,
		Asia_Colombo = 0x00000141,
		Asia_Kolkata = 0x00000142,
		Asia_Kathmandu = 0x00000143,
		Asia_Almaty = 0x00000144,
		Asia_Bishkek = 0x00000145,
		Indian_Chagos = 0x00000146,
		Asia_Dhaka = 0x00000147,
		Asia_Novosibirsk = 0x00000148,
		Asia_Omsk = 0x00000149,
		Asia_Qyzylorda = 0x0000014A,
		Asia_Thimphu = 0x0000014B,
		Asia_Urumqi = 0x0000014C,
		Antarctica_Vostok = 0x0000014D,
		Indian_Cocos = 0x0000014E,
		Asia_Rangoon = 0x0000014F,
		Asia_Bangkok = 0x00000150,
		Indian_Christmas = 0x00000151,
		Antarctica_Davis = 0x00000152,
		Asia_Ho_Chi_Minh = 0x00000153,
		Asia_Hovd = 0x00000154,
		Asia_Jakarta = 0x00000155,
		Asia_Krasnoyarsk = 0x00000156,
		Asia_Novokuznetsk = 0x00000157,
		Asia_Phnom_Penh = 0x00000158,
		Asia_Pontianak = 0x00000159,
		Asia_Vientiane = 0x0000015A,
		Asia_Brunei = 0x0000015B,
		Antarctica_Casey = 0x0000015C,
		Asia_Choibalsan = 0x0000015D,
		Asia_Hong_Kong = 0x0000015E,
		Asia_Irkutsk = 0x0000015F,
		Asia_Kuala_Lumpur = 0x00000160,
		Asia_Macau = 0x00000161,
		Asia_Makassar = 0x00000162,
		Asia_Manila = 0x00000163,
		Australia_Perth = 0x00000164,
		Asia_Shanghai = 0x00000165,
		Asia_Singapore = 0x00000166,
		Asia_Taipei = 0x00000167,
		Asia_Ulaanbaatar = 0x00000168,
		Asia_Pyongyang = 0x00000169,
		Australia_Eucla = 0x0000016A,
		Asia_Chita = 0x0000016B,
		Asia_Dili = 0x0000016C,
		Asia_Jayapura = 0x0000016D,
		Asia_Khandyga = 0x0000016E,
		Asia_Kuching = 0x0000016F,
		Pacific_Palau = 0x00000170,
		Asia_Seoul = 0x00000171,
		Asia_Tokyo = 0x00000172,
		Asia_Yakutsk = 0x00000173,
		Australia_Adelaide = 0x00000174,
		Australia_Broken_Hill = 0x00000175,
		Australia_Darwin = 0x00000176,
		Australia_Brisbane = 0x00000177,
		Pacific_Chuuk = 0x00000178,
		Australia_Currie = 0x00000179,
		Antarctica_DumontDUrville = 0x0000017A,
		Pacific_Guam = 0x0000017B,
		Australia_Hobart = 0x0000017C,
		Australia_Lindeman = 0x0000017D,
		Asia_Magadan = 0x0000017E,
		Australia_Melbourne = 0x0000017F,
		Pacific_Port_Moresby = 0x00000180,
		Pacific_Saipan = 0x00000181,
		Australia_Sydney = 0x00000182,
		Asia_Ust_Nera = 0x00000183,
		Asia_Vladivostok = 0x00000184,
		Australia_Lord_Howe = 0x00000185,
		Pacific_Bougainville = 0x00000186,
		Pacific_Efate = 0x00000187,
		Pacific_Guadalcanal = 0x00000188,
		Pacific_Kosrae = 0x00000189,
		Antarctica_Macquarie = 0x0000018A,
		Pacific_Norfolk = 0x0000018B,
		Pacific_Noumea = 0x0000018C,
		Pacific_Pohnpei = 0x0000018D,
		Asia_Sakhalin = 0x0000018E,
		Asia_Srednekolymsk = 0x0000018F,
		Asia_Anadyr = 0x00000190,
		Pacific_Auckland = 0x00000191,
		Pacific_Fiji = 0x00000192,
		Pacific_Funafuti = 0x00000193,
		Asia_Kamchatka = 0x00000194,
		Pacific_Kwajalein = 0x00000195,
		Pacific_Majuro = 0x00000196,
		Antarctica_McMurdo = 0x00000197,
		Pacific_Nauru = 0x00000198,
		Pacific_Tarawa = 0x00000199,
		Pacific_Wake = 0x0000019A,
		Pacific_Wallis = 0x0000019B,
		Pacific_Chatham = 0x0000019C,
		Pacific_Apia = 0x0000019D,
		Pacific_Enderbury = 0x0000019E,
		Pacific_Fakaofo = 0x0000019F,
		Pacific_Tongatapu = 0x000001A0,
		Pacific_Kiritimati = 0x000001A1,
	}

	/// <summary>
	/// The type of a hardware device
	/// </summary>
	public enum SubDeviceType
	{
		/// <summary>
		/// Invalid
		/// </summary>
		Invalid = 0,

		/// <summary>
		/// A Sv2 hardware chip
		/// </summary>
		Sv2Chip = 1,

		/// <summary>
		/// An Fpga
		/// </summary>
		Fpga = 2,

		/// <summary>
		/// Unknown device type
		/// </summary>
		Unknown = 3,
	}

	/// <summary>
	/// Passed as the first argument of IModule.CanConnect; In (0) and Out (1) are real sides, so a
	/// default-initialized field means In, and None (-1) stands for no side.
	/// </summary>
	public enum ModuleEndpoint
	{
		None = -1,
		In = 0,
		Out = 1,
	}

	/// <summary>
	/// Each member names one pipeline validation rule, numbered 0 to 16 without gaps; there is no
	/// 'none' member, so 0 is the real rule UniqueModuleID and a default field cannot signal that
	/// no rule was broken.
	/// </summary>
	public enum PipelineRule
	{
		UniqueModuleID = 0,
		UniqueCapturePort = 1,
		AllModulesReferenced = 2,
		NoNullModuleCollection = 3,
		NoNullReferenceInModuleCollection = 4,
		RespectsConnectionConstraints = 5,
		NeedsCapture = 6,
		NeedsAVProcessor = 7,
		NeedsAtLeastOneProcessorSource = 8,
		VideoProcessorSourceNeedsCapture = 9,
		NeedsEncoder = 10,
		NeedsRecorderOrStreamer = 11,
		AudioProcessorSourceNeedsCapture = 12,
		NoMoreThanOneAudioProcessorSource = 13,
		VideoCapturePixelFormatAllowed = 14,
		IFrameIntervalTooHighForFmp4Option = 15,
		NotHDCPCompatible = 16,
	}


}
