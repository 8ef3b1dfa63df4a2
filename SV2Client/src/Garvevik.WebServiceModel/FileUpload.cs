/*
 * Declares the upload session messages. BeginFileUpload returns a SessionKey and an UploadFolder,
 * and EndFileUpload takes a SessionKey in its route. DeleteFile removes one named file and
 * DeleteFiles targets the files route. The end and delete responses return a ContextData together
 * with a ResultCollection.
 */
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/upload/begin", "POST")]
    public class BeginFileUpload : IReturn<BeginFileUploadResponse>
    {
    }

    [ProtoContract]
    public class BeginFileUploadResponse
    {
        /// <summary>
        /// Results starts as an empty collection, so a new response never exposes a null Results
        /// before entries are added.
        /// </summary>
        public BeginFileUploadResponse()
        {
            Results = new ResultCollection();
        }

        [ProtoMember(1)] 
        public string SessionKey { get; set; }
        [ProtoMember(2)] 
        public string UploadFolder { get; set; }
        [ProtoMember(3)]
        public ResultCollection Results { get; set; }
    }

    [ProtoContract]
    [Route("/api/upload/end/{SessionKey}", "POST")]
    public class EndFileUpload : IReturn<EndFileUploadResponse>
    {
        [ProtoMember(1)]
        public string SessionKey { get; set; }
    }

    [ProtoContract]
    public class EndFileUploadResponse
    {
        public EndFileUploadResponse()
        {
            Results = new ResultCollection();
        }

        [ProtoMember(1)]
        public ContextData ContextData { get; set; }
        [ProtoMember(2)]
        public ResultCollection Results { get; set; }
    }

    [ProtoContract]
    [Route("/api/upload/{FileName}", "DELETE")]
    public class DeleteFile : IReturn<DeleteFileResponse>
    {
        /// <summary>
        /// FileName has no ProtoMember, so it is not written into a protobuf body; it reaches the
        /// service only through the {FileName} route segment.
        /// </summary>
        public string FileName { get; set; }
    }

    [ProtoContract]
    public class DeleteFilesResponse
    {
        public DeleteFilesResponse()
        {
            Results = new ResultCollection();
        }

        [ProtoMember(1)]
        public ContextData ContextData { get; set; }
        [ProtoMember(2)]
        public ResultCollection Results { get; set; }
    }

    [ProtoContract]
    [Route("/api/upload/files", "DELETE")]
    public class DeleteFiles : IReturn<DeleteFilesResponse>
    {
    }

    /// <summary>
    /// Unlike the other three responses, this one has no constructor that creates Results, so
    /// Results stays null until it is set or read from the wire.
    /// </summary>
    [ProtoContract]
    public class DeleteFileResponse
    {
        [ProtoMember(1)]
        public ContextData ContextData { get; set; }
        [ProtoMember(2)]
        public ResultCollection Results { get; set; }
    }
}
