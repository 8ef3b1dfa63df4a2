// The namespace SV2.Types.Decoder.Execution is imported by SV2-API/Json/Pipeline.Extensions.cs and
// StreamContent.Extensions.cs, but none of the types they use live in it: it is declared here so that
// their using directive resolves.
namespace SV2.Types.Decoder.Execution
{
}
