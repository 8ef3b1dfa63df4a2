namespace SV2.Types
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  /// <summary>
  /// PipelineViolationResult messages that come from the encoder are typically or usually violate some pipeline rules
  /// The client should be able to access these rules.
  /// </summary>
  [Serializable]
  [DataContract]
  public class PipelineViolationsResult : Result
  {
    public PipelineViolationsResult()
    {
      // This uses Result's parameterless constructor. Only constructors taking violations set
      // PipelineRuleViolationFailure.
      Violations = new PipelineViolation[0];
    }

    public PipelineViolationsResult(IEnumerable<PipelineViolation> violations)
        : base(ResultValue.PipelineRuleViolationFailure)
    {
      // The violations are copied into an array. A null sequence throws ArgumentNullException.
      Violations = new List<PipelineViolation>(violations).ToArray();
    }

    public PipelineViolationsResult(IEnumerable<PipelineViolation> violations, string source)
        : base(ResultValue.PipelineRuleViolationFailure, source)
    {
      Violations = new List<PipelineViolation>(violations).ToArray();
    }

    public PipelineViolationsResult(IEnumerable<PipelineViolation> violations, string source, string details)
        : base(ResultValue.PipelineRuleViolationFailure, source, details)
    {
      Violations = new List<PipelineViolation>(violations).ToArray();
    }

    [DataMember]
    public IEnumerable<PipelineViolation> Violations { get; private set; }
  }
}
