/*
 * Describes one stream by its ID plus a read-only string-to-string property bag.
 */
using System.Collections.Generic;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface IStreamInfo
    {
        StringId<StreamId> StreamId { get; }
        IReadOnlyDictionary<string, string> PropertyBag { get; }
    }
}
