/*
 * Exception that carries the pipeline violations behind a failure in Violations, alongside the
 * usual message and inner exception. Constructors without violations set an empty array rather
 * than null; those taking a sequence copy it into a new array.
 */
namespace SV2.Types
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  /// <summary>
  /// PipelineViolationException messages that come from the encoder are typically or usually violate some pipeline rules
  /// The client should be able to access these rules.
  /// </summary>
  [Serializable]
  [DataContract]
  public class PipelineViolationsException : Exception
  {
    public PipelineViolationsException()
    {
      Violations = new PipelineViolation[0];
    }

    public PipelineViolationsException(string message)
        : base(message)
    {
      Violations = new PipelineViolation[0];
    }

    public PipelineViolationsException(string message, Exception innerException)
        : base(message, innerException)
    {
      Violations = new PipelineViolation[0];
    }

    public PipelineViolationsException(IEnumerable<PipelineViolation> violations)
    {
      // The sequence is read once and copied, so later changes to the caller's collection do not
      // show through Violations; a null sequence makes the List constructor throw.
      Violations = new List<PipelineViolation>(violations).ToArray();
    }

    public PipelineViolationsException(string message, IEnumerable<PipelineViolation> violations)
        : base(message)
    {
      Violations = new List<PipelineViolation>(violations).ToArray();
    }

    public PipelineViolationsException(string message, Exception innerException, IEnumerable<PipelineViolation> violations)
        : base(message, innerException)
    {
      Violations = new List<PipelineViolation>(violations).ToArray();
    }

    [DataMember]
    public IEnumerable<PipelineViolation> Violations { get; private set; }
  }
}
