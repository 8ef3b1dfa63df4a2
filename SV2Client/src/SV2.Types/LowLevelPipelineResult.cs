/*
 * Holds a low-level result tagged with the index of the pipeline it belongs to. Every constructor
 * except the parameterless one forwards the return code, source and details to LowLevelResult and
 * then sets PipelineIndex.
 */
#pragma warning disable SA1402 // File may only contain a single type
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class LowLevelPipelineResult : LowLevelResult
    {
        public LowLevelPipelineResult()
        {
        }

        /// <summary>
        /// The base constructor derives the OK or Fail value from returnCode, so only the index is
        /// set here.
        /// </summary>
        public LowLevelPipelineResult(int pipelineIndex, LowLevelReturnCode returnCode) : base(returnCode)
        {
            this.PipelineIndex = pipelineIndex;
        }

        public LowLevelPipelineResult(int pipelineIndex, LowLevelReturnCode returnCode, string source)
            : base(returnCode, source)
        {
            this.PipelineIndex = pipelineIndex;
        }

        public LowLevelPipelineResult(int pipelineIndex, LowLevelReturnCode returnCode, string source, string details)
            : base(returnCode, source, details)
        {
            this.PipelineIndex = pipelineIndex;
        }

        /// <summary>
        /// The base constructor copies the return code, value, source and details first. A null
        /// result throws NullReferenceException in that copy.
        /// </summary>
        public LowLevelPipelineResult(LowLevelPipelineResult result) : base(result)
        {
            this.PipelineIndex = result.PipelineIndex;
        }

        /// <summary>
        /// The setter is protected, so only constructors and derived types can change the index.
        /// </summary>
        [DataMember]
        public int PipelineIndex { get; protected set; }
    }
}
