/*
 * Holds an immutable snapshot of download progress for one file within a batch of files. It
 * carries byte counts and a percentage for that file, running totals across the whole batch, and
 * the file's place in the batch as Index out of Count. Every field is readonly and set only by the
 * constructor, so a snapshot cannot change after it is created.
 */
using System.Security.Permissions;

namespace SV2Client
{
    public class DownloadFileProgressInfo
    {
        public readonly string LocalFilePath;
        public readonly string RemoteFilePath;
        public readonly long FileTotalBytesToReceive;
        public readonly long FileBytesReceived;
        public readonly int FileProgressPercentage;
        /// <summary>
        /// The Total fields span every file in the batch, while the File fields cover only the file
        /// named by LocalFilePath and RemoteFilePath.
        /// </summary>
        public readonly long TotalBytesToReceive;
        public readonly long TotalBytesReceived;
        public readonly int TotalProgressPercentage;
        public readonly int Index;
        public readonly int Count;

        public DownloadFileProgressInfo(string localFilePath, string remoteFilePath, long fileTotalBytesToReceive, long fileBytesReceived, int fileProgressPercentage, long totalBytesToReceive, long totalBytesReceived, int totalProgressPercentage, int index, int count)
        {
            this.LocalFilePath = localFilePath;
            this.RemoteFilePath = remoteFilePath;
            this.FileTotalBytesToReceive = fileTotalBytesToReceive;
            this.FileBytesReceived = fileBytesReceived;
            this.FileProgressPercentage = fileProgressPercentage;
            this.TotalBytesToReceive = totalBytesToReceive;
            this.TotalBytesReceived = totalBytesReceived;
            this.TotalProgressPercentage = totalProgressPercentage;
            this.Index = index;
            this.Count = count;
        }
    }
}
