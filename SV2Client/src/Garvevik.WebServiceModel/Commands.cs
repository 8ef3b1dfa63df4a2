/*
 * Declares three command messages with no body that return Types.Result; only CommandReboot has a
 * route (a POST to /api/command/reboot), and CommandStart and CommandStop have none.
 */
using ProtoBuf;
using ServiceStack;
using System.Security.Authentication;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/command/reboot", "POST")]
    public class CommandReboot : IReturn<Types.Result>
    {

    }

    [ProtoContract]
    public class CommandStart : IReturn<Types.Result>
    {

    }

    [ProtoContract]
    public class CommandStop : IReturn<Types.Result>
    {

    }
}
