namespace SV2Client
{
  // Provide the client callback with object that provides scan progress data
  public class UnitIPProgressInfo
  {
    public readonly int CurrentScannedCount;
    public readonly int TotalScanCount;

    /// <summary>
    /// Values are stored as passed; nothing checks that current is at most total.
    /// </summary>
    public UnitIPProgressInfo(int currentScannedCount, int totalScanCount)
    {
      this.CurrentScannedCount = currentScannedCount;
      this.TotalScanCount = totalScanCount;
    }
  }
}
