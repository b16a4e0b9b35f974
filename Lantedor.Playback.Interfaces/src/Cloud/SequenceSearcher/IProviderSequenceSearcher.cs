/*
 * Defines sequences and the provider-level searcher that queries them. A sequence is a stream's
 * time span with its stream info and an Availability: available, requested or in long-term
 * storage. The searcher adds a block description query for one stream and time range. It also adds
 * a first-block download that, unlike the HLS variant, takes no privacy or initial-download flags.
 */
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{

    public enum Availability
    {
        Available,
        Requested,
        LongTermStorage
    }
    public interface ISequence
    {
        StringId<StreamId> StreamId { get; }
        IStreamInfo StreamInfo { get; }
        System.DateTime StartTime { get; }
        System.DateTime EndTime { get; }
        Availability Availability { get; }
    }
    public interface ISequenceQueryResponse
    {
        System.Collections.Generic.IReadOnlyCollection<ISequence> Sequences { get; }
    }

    public interface IProviderSequenceSearcher : ISequenceSearcher
    {
        Task<IBlockQueryResponse> QueryBlockDescriptions(StringId<StreamId> streamId, System.DateTime startTime, System.DateTime endTime, CancellationToken ct = default);

        Task<DownloadStatus> DownloadFirstBlock(
            StringId<StreamId> streamId,
            System.DateTime startTime,
            System.DateTime endTime,
            FileNameGetter getFileName,
            TaskCompletionSource<FirstBlockDownloadInfo> firstBlockDownloadInfoTcs = null,
            CancellationToken ct = default);
    }
}
