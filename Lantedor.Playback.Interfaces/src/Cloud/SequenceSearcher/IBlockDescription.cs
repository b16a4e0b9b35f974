/*
 * Describes one stored block as a stream ID with start and end times, and a query response as a
 * read-only collection of such blocks.
 */
using System;
using System.Collections.Generic;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface IBlockDescription
    {
        StringId<StreamId> StreamId { get; }
        DateTime StartTime { get; }
        DateTime EndTime { get; }

    }

    public interface IBlockQueryResponse
    {
        IReadOnlyCollection<IBlockDescription> BlockDescriptions { get; }
    }
}
