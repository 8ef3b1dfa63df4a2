/*
 * Pairs a pipeline rule with the list of module GUIDs that break it; the constructors start the
 * list empty, with one ID, or copied from a sequence, and ToString joins the IDs with commas.
 */
namespace SV2.Types
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  [Serializable]
  [DataContract]
  public class PipelineViolation
  {
    public PipelineViolation(PipelineRule rule)
    {
      Rule = rule;
      ModuleIDs = new List<Guid>();
    }

    public PipelineViolation(PipelineRule rule, Guid moduleID)
    {
      Rule = rule;
      ModuleIDs = new List<Guid>();
      ModuleIDs.Add(moduleID);
    }

    public PipelineViolation(PipelineRule rule, IEnumerable<Guid> modules)
    {
      Rule = rule;
      // Copies modules into a new list, so later changes to the source do not reach this
      // violation.
      ModuleIDs = new List<Guid>(modules);
    }

    [DataMember]
    public PipelineRule Rule { get; private set; }

    [DataMember]
    public List<Guid> ModuleIDs { get; private set; }

    public override string ToString()
    {
      var moduleIds = string.Join(", ", ModuleIDs);
      return string.Format("PipelineViolation: {{PipelineRule: {0} ModuleIDs: {1}}}",
          Rule, moduleIds);
    }
  }
}
