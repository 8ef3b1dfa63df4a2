/*
 * Creates ILogger instances, looked up either by the declaring type or by its name.
 */
namespace SV2Client
{
    public interface ILoggerFactory
    {
        ILogger GetLogger(System.Type declaringType);
        ILogger GetLogger(string declaringTypeName);
    }
}
