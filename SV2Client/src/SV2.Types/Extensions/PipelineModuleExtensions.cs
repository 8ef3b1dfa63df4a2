/*
 * Enumerates the modules linked to a module's input or output, whichever of the single-link or
 * list-link interfaces it implements.
 */
namespace SV2.Types.Extensions
{
    using System.Collections.Generic;

    public static class PipelineModuleExtensions
    {
        public static IEnumerable<IModule> Ins(this IModule module)
        {
            // A non-null single In link wins. The Ins list is read only when the module lacks
            // IInModule or its In is null, so at most one kind of link is yielded.
            var hasAInProperty = module as IInModule;
            if (hasAInProperty != null && hasAInProperty.In != null)
            {
                yield return hasAInProperty.In;
            }
            else
            {
                var hasAInsProperty = module as IInModules;
                if (hasAInsProperty != null && hasAInsProperty.Ins != null)
                {
                    foreach (var m in hasAInsProperty.Ins)
                    {
                        yield return m;
                    }
                }
            }
        }

        public static IEnumerable<IModule> Outs(this IModule module)
        {
            var hasAOutProperty = module as IOutModule;
            if (hasAOutProperty != null && hasAOutProperty.Out != null)
            {
                yield return hasAOutProperty.Out;
            }
            else
            {
                var hasAOutsProperty = module as IOutModules;
                // Null entries in the Outs list are yielded as they are. A module with neither
                // interface yields an empty sequence.
                if (hasAOutsProperty != null && hasAOutsProperty.Outs != null)
                {
                    foreach (var m in hasAOutsProperty.Outs)
                    {
                        yield return m;
                    }
                }
            }
        }
    }
}
