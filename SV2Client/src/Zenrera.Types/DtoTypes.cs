using ServiceStack;

// Data types of the ZenreRa REST API (Zenrera.WebServiceModel). Only what the client reads is modelled.
namespace Zenrera.Types
{
    /// <summary>
    /// A type that can make a deep copy of itself.
    /// </summary>
    public interface IDeepCloneable
    {
        /// <summary>
        /// The return type is object, so callers cast back to the concrete type.
        /// </summary>
        object DeepClone();
    }

    [Api(Description = "Device context info.")]
    public class Context : IDeepCloneable
    {
        /// <summary>
        /// Change count of the device context, compared with ContextRequest.StatisticsMark by the delta polling.
        /// </summary>
        [ApiMember(Name = "StatisticsMark", Description = "Change count of the device context.", IsRequired = true)]
        public long StatisticsMark { get; set; }

        public object DeepClone()
        {
            // Only StatisticsMark is copied. A property added to Context must be added here too,
            // or clones will lose it.
            return new Context { StatisticsMark = StatisticsMark };
        }
    }

    /// <summary>
    /// These types declare no members, so no values of these parts of a response are read.
    /// </summary>
    public class Result { }

    public class TimeSettings { }

    public class LdapLogin { }

    public class Ldap { }

    public class StreamStatus { }

    public class SettingsStreamActive { }

    public class DeviceInfo { }

    public class SsdpInfo { }

    public class SystemStatus { }

    public class UserInfo { }

    public class AuthenticationMethod { }

    public class StreamSettingsRtp { }

    public class StreamSettingsRtmp { }

    public class StreamSettingsRtsp { }

    public class StreamSettingsTs { }

    public class StreamSettingsSrt { }
}
