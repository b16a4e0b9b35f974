/*
 * Extends the provider sequence searcher with a first-block download that also takes privacy and
 * initial-download flags. The caller supplies a FileNameGetter that builds a file name from a
 * start and end time. The caller may also pass a TaskCompletionSource to receive a
 * FirstBlockDownloadInfo. The returned DownloadStatus says whether the download completed or more
 * data remains.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public delegate string FileNameGetter(DateTime startTime, DateTime endTime);

    public enum DownloadStatus
    {
        Completed,
        HasMoreData
    }

    /// <summary>
    /// Holds both the block file's own time span and the queried span, plus the file name.
    /// </summary>
    public readonly struct FirstBlockDownloadInfo
    {
        public DateTime FileStartTime { get; }
        public DateTime FileEndTime { get; }
        public DateTime QueriedStartTime { get; }
        public DateTime QueriedEndTime { get; }

        public string FileName { get; }
        public FirstBlockDownloadInfo(
            DateTime fileStartTime,
            DateTime fileEndTime,
            DateTime queriedStartTime,
            DateTime queriedEndTime,
            string fileName)
        {
            FileStartTime = fileStartTime;
            FileEndTime = fileEndTime;
            QueriedStartTime = queriedStartTime;
            QueriedEndTime = queriedEndTime;
            FileName = fileName;
        }
    }

    public interface IHlsProviderSequenceSearcher : IProviderSequenceSearcher
    {
        Task<DownloadStatus> DownloadFirstBlock(
            StringId<StreamId> streamId,
            DateTime startTime,
            DateTime endTime,
            bool withPrivacy,
            bool initialDownload,
            FileNameGetter getFileName,
            TaskCompletionSource<FirstBlockDownloadInfo> firstBlockDownloadInfoTcs = null,
            CancellationToken ct = default);
    }
}
