// Stand-in for the contracts of ServiceStack.Interfaces (request markers, response status),
// which no served package holds. Written from the callers in this tree.
namespace ServiceStack
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public interface IReturn { }

    public interface IReturn<T> : IReturn { }

    public interface IVerb { }

    public interface IGet : IVerb { }

    [DataContract]
    public class ResponseError
    {
        [DataMember(Order = 1)]
        public string ErrorCode { get; set; }

        [DataMember(Order = 2)]
        public string FieldName { get; set; }

        [DataMember(Order = 3)]
        public string Message { get; set; }
    }

    [DataContract]
    public class ResponseStatus
    {
        [DataMember(Order = 1)]
        public string ErrorCode { get; set; }

        [DataMember(Order = 2)]
        public string Message { get; set; }

        [DataMember(Order = 3)]
        public string StackTrace { get; set; }

        /// <summary>
        /// ServiceStack's ResponseStatus also has a Meta dictionary, which this stub leaves out.
        /// </summary>
        [DataMember(Order = 4)]
        public List<ResponseError> Errors { get; set; }
    }

    public interface IResponseStatusConvertible
    {
        ResponseStatus ToResponseStatus();
    }
}

namespace ServiceStack.Model
{
}
