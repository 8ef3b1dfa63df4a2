/*
 * PUT request that sets the device time from a SystemTime value and returns a Result.
 */
using Garvevik.Types;
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/time", "PUT")]
    public class TimeRequest : IReturn<Types.Result>
    {
        /// <summary>
        /// This parameterless constructor lets serializers create the object before filling in
        /// Time.
        /// </summary>
        public TimeRequest()
        {
        }

        public TimeRequest(SystemTime time)
        {
          Time = time;
        }

        [ProtoMember(1)]
        public SystemTime Time { get; set; }
    }
}
