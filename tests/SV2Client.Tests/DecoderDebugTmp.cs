using System.Linq;
using SV2.Types.Decoder;
using Xunit;
using Xunit.Abstractions;
namespace SV2Client.Tests
{
    public class DecoderDebugTmp
    {
        private readonly ITestOutputHelper o; public DecoderDebugTmp(ITestOutputHelper o) { this.o = o; }
        [Fact] public void Dbg()
        {
            var p = (Pipeline)typeof(DecoderModelTests).GetMethod("ValidPipeline", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            var c = (Pipeline)p.DeepClone();
            o.WriteLine($"frozen {p.IsFrozen} {c.IsFrozen}");
            foreach (var m in p.Modules) { var cm = c.Modules.Single(x => x.ModuleID == m.ModuleID); o.WriteLine($"{m.GetType().Name} {m.Equals(cm)}"); }
            var pr = new PipelineEqualityComparer { PreComparisonAction = q => { } };
            var a = pr.PrepareForComparison(p); var b = pr.PrepareForComparison(c);
            o.WriteLine($"pruned eq {a.Equals(b)} {a.Modules.Count} {b.Modules.Count} same-as-src {ReferenceEquals(a,p)}");
            p = a; c = b;
            o.WriteLine($"eq {p.Equals(c)} cnt {p.Modules.Count} {c.Modules.Count}");
            foreach (var m in p.Modules) { var cm = c.Modules.Single(x => x.ModuleID == m.ModuleID);
              o.WriteLine(m.GetType().Name + " ins " + string.Join(",", SV2.Types.Extensions.PipelineModuleExtensions.Ins(m).Select(x=>x.ModuleID.ToString().Substring(0,4))) + " / " + string.Join(",", SV2.Types.Extensions.PipelineModuleExtensions.Ins(cm).Select(x=>x.ModuleID.ToString().Substring(0,4)))
              + " outs " + string.Join(",", SV2.Types.Extensions.PipelineModuleExtensions.Outs(m).Select(x=>x.ModuleID.ToString().Substring(0,4))) + " / " + string.Join(",", SV2.Types.Extensions.PipelineModuleExtensions.Outs(cm).Select(x=>x.ModuleID.ToString().Substring(0,4)))); }
            Assert.True(false);
        }
    }
}
