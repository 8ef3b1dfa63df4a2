/*
 * Declares ServiceStack request and response DTOs for a device's HTTP API under /api/v1. Each
 * request class has a Route attribute that gives its path and verb, and an IReturn<T> marker that
 * names the type a typed ServiceStack client deserializes the reply into. Most GET requests have
 * no properties, so they send nothing beyond the path. Some paths are shared by a GET class and a
 * POST class (system/user, system/auth_method, system/ldap), and only the verb tells them apart.
 * The Api, ApiMember and Tag attributes feed generated API documentation and do not change what is
 * sent.
 */
using System;
using ServiceStack;
using Zenrera.Types;
using CommandResult = SV2.WebServiceModel.CommandResult;
using static System.Net.Mime.MediaTypeNames;


namespace Zenrera.WebServiceModel
{
    /// <summary>
    /// Holds a statistics marker for context calls; the constructor sets it to zero, so a new
    /// instance carries 0 until the caller assigns a value.
    /// </summary>
    public class ContextRequest
    {
        public ContextRequest()
        {
            StatisticsMark = 0;
        }
        public long StatisticsMark { get; set; }
    }
    /// <summary>
    /// Reply shape for user info; the lowercase ApiMember Name values appear only in documentation,
    /// while serialization uses the property names as declared.
    /// </summary>
    [Api(Description = "Response to the XVC get system user info request.")]
    public class GetUserInfoRequestResponse
    {
        [ApiMember(Name = "Result", Description = "Result of the operation.", IsRequired = true)]
        public Result Result { get; set; }

        [ApiMember(Name = "authentication", Description = "authentication.", IsRequired = true)]
        public string Authentication { get; set; }

        [ApiMember(Name = "user", Description = "User Name.", IsRequired = true)]
        public string User { get; set; }

        [ApiMember(Name = "password", Description = "Password.", IsRequired = true)]
        public string Password { get; set; }

    }

    /// <summary>
    /// Device identity fields returned alongside a Result; every member is a string, so values such
    /// as the MAC or hardware revision arrive as the device's text.
    /// </summary>
    [Api(Description = "Response to the XVC device info request.")]
    public class DeviceInfoRequestResponse
    {
        [ApiMember(Name = "Result", Description = "Result of the operation.", IsRequired = true)]
        public Result Result { get; set; }

        [ApiMember(Name = "Vendor", Description = "Device Vendor.", IsRequired = true)]
        public string Vendor { get; set; }

        [ApiMember(Name = "Model", Description = "Device Model.", IsRequired = true)]
        public string Model { get; set; }

        [ApiMember(Name = "Submodel", Description = "Device Submodel.", IsRequired = true)]
        public string Submodel { get; set; }

        [ApiMember(Name = "Serialnumber", Description = "Serialnumber.", IsRequired = true)]
        public string Serialnumber { get; set; }

        [ApiMember(Name = "Hwrev", Description = "Hwrev", IsRequired = true)]
        public string Hwrev { get; set; }

        [ApiMember(Name = "Mac", Description = "Device mac.", IsRequired = true)]
        public string Mac { get; set; }

    }

    /// <summary>
    /// POSTs a user and password to the LDAP login endpoint and expects an LdapLogin back; the
    /// lowercase property names are the field names the typed client sends.
    /// </summary>
    [Tag("LDAP login")]
    [Route("/api/v1/system/ldap/login", "POST", Summary = "Get login info.")]
    public class SendLoginRequest : IReturn<LdapLogin>
    {
        [ApiMember(Name = "user", Description = "User name for authentication.", IsRequired = true)]
        public string user { get; set; }

        [ApiMember(Name = "password", Description = "Password for authentication.", IsRequired = true)]
        public string password { get; set; }
    }

    /// <summary>
    /// Shares its path with GetAuthenticationMethodRequest; the POST verb here changes the method
    /// and returns only a Result.
    /// </summary>
    [Tag("Login authentication management")]
    [Route("/api/v1/system/auth_method", "POST", Summary = "Request to change the authentication method on the device.")]
    public class SetAuthenticationMethodRequest : IReturn<Result>
    {
        public string auth_method { get; set; }
    }

    // GET requests

    [Tag("stream status")]
    [Route("/api/v1/settings/stream/status/1", "GET", Summary = "Get the stream status info.")]
    public class GetStreamSettingsStatus : IReturn<StreamStatus> { }

    /// <summary>
    /// Reads the device context; its Tag places it in the stream status group although the route is
    /// under system.
    /// </summary>
    [Tag("stream status")]
    [Route("/api/v1/system/context", "GET", Summary = "Get the device context info.")]
    public class GetContext : IReturn<Context> { }

    [Tag("Generic context")]
    [Route("/api/v1/settings/stream/active", "GET", Summary = "Get the current active streaming method.")]
    public class GetSettingsStreamActiveIdRequest : IReturn<SettingsStreamActive> { }

    [Tag("Generic context")]
    [Route("/api/v1/device/info", "GET", Summary = "Get the device info.")]
    public class GetDeviceInfoRequest : IReturn<DeviceInfo> { }

    [Tag("Generic context")]
    [Route("/api/v1/system/ssdp", "GET", Summary = "Get the ssdp info.")]
    public class GetSystemSsdpInfoRequest : IReturn<SsdpInfo> { }

    [Tag("system status")]
    [Route("/api/v1/system/status", "GET", Summary = "Get the system status info.")]
    public class GetSystemStatusRequest : IReturn<SystemStatus> { }

    [Tag("Generic context")]
    [Route("/api/v1/system/user", "GET", Summary = "Get the system user info.")]
    public class GetUserInfoRequest : IReturn<UserInfo> { }

    [Tag("Time and Date")]
    [Route("/api/v1/system/time", "GET", Summary = "Get device Time and Date.")]
    public class GetSystemTimeRequest : IReturn<TimeSettings> { }

    /// <summary>
    /// Like the other settings/stream routes that end in /1, this one addresses stream 1 only; no
    /// property selects another index.
    /// </summary>
    [Tag("RTP Settings")]
    [Route("/api/v1/settings/stream/rtp/1", "GET", Summary = "Get RTP streaming settings.")]
    public class GetStreamSettingsRtpRequest : IReturn<StreamSettingsRtp> { }

    [Tag("RTMP Settings")]
    [Route("/api/v1/settings/stream/rtmp/1", "GET", Summary = "Get RTMP streaming settings.")]
    public class GetStreamSettingsRtmpRequest : IReturn<StreamSettingsRtmp> { }

    [Tag("RTSP Settings")]
    [Route("/api/v1/settings/stream/rtsp/1", "GET", Summary = "Get RTSP streaming settings.")]
    public class GetStreamSettingsRtspRequest : IReturn<StreamSettingsRtsp> { }

    [Tag("TS over UDP Settings")]
    [Route("/api/v1/settings/stream/tsudp/1", "GET", Summary = "Get TS over UDP streaming settings.")]
    public class GetStreamSettingsTsUdpRequest : IReturn<StreamSettingsTs> { }

    /// <summary>
    /// Uses the same StreamSettingsTs reply type as the TS over UDP request, so callers tell the
    /// two apart only by which request they sent.
    /// </summary>
    [Tag("TS over RTP Settings")]
    [Route("/api/v1/settings/stream/tsrtp/1", "GET", Summary = "Get TS over RTP streaming settings.")]
    public class GetSettingsStreamTsRtpRequest : IReturn<StreamSettingsTs> { }

    [Tag("SRT Settings")]
    [Route("/api/v1/settings/stream/srt/1", "GET", Summary = "Get SRT TS streaming settings.")]
    public class GetStreamSettingsSrtRequest : IReturn<StreamSettingsSrt> { }

    /// <summary>
    /// GET counterpart of SetLdapRequest, which POSTs to the same path.
    /// </summary>
    [Tag("LDAP")]
    [Route("/api/v1/system/ldap", "GET", Summary = "Get LDAP params")]
    public class GetLdapRequest : IReturn<Ldap> { }

    [Tag("LDAP authentication")]
    [Route("/api/v1/system/auth_method", "GET", Summary = "Get authentication method")]
    public class GetAuthenticationMethodRequest : IReturn<AuthenticationMethod> { }

    /// <summary>
    /// Same path as GetUserInfoRequest; the POST verb with User and Password changes the password
    /// and returns a Result.
    /// </summary>
    [Tag("User management")]
    [Route("/api/v1/system/user", "POST", Summary = "Request to change the user password on the device.")]
    public class SetUserPasswordRequest : IReturn<Result>
    {
        public string User { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Because of the property initializer, posting a new RebootRequest sends Action = true without
    /// the caller setting it.
    /// </summary>
    [Route("/api/v1/system/reboot", "POST")]
    public class RebootRequest : IReturn<UpdateResponse>
    {
        public bool Action { get; set; } = true;
    }
    /// <summary>
    /// Result here is the aliased SV2.WebServiceModel.CommandResult, not the Zenrera.Types Result
    /// that the other replies use.
    /// </summary>
    public class UpdateResponse
    {
        public CommandResult Result { get; set; }
    }

}
