/*
 * Declares the GET /api/context request, which carries five long marks, and its response, which
 * returns a ContextData together with a Result.
 */
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context", "GET")]
    public class ContextRequest : IReturn<ContextRequestResponse>
    {
        /// <summary>
        /// All five marks start at zero, which is also the default for long, so a newly built
        /// request sends zeros unless the caller sets them.
        /// </summary>
        public ContextRequest()
        {
            InfoMark = 0;
            SettingsMark = 0;
            StatisticsMark = 0;
            BootMark = 0;
            GeneralMark = 0;
        }

        [ProtoMember(1)]
        public long InfoMark { get; set; }

        [ProtoMember(2)]
        public long SettingsMark { get; set; }

        [ProtoMember(3)]
        public long StatisticsMark { get; set; }

        [ProtoMember(4)]
        public long BootMark { get; set; }

        [ProtoMember(5)]
        public long GeneralMark { get; set; }
    }

    [ProtoContract]
    public class ContextRequestResponse
    {
        [ProtoMember(1)]
        public ContextData ContextData { get; set; }

        [ProtoMember(2)]
        public Result Result { get; set; }
    }
}
