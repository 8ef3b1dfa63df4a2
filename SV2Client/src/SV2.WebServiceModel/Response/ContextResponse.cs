/*
 * Reply to the context request: the Context plus a Result.
 */
using SV2.Types;

namespace SV2.WebServiceModel
{
    public class ContextResponse
    {
        public Context Context { get; set; }

        public Result Result { get; set; }
    }
}
