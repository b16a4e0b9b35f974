using System;

namespace Lantedor.Playback.Interfaces
{
    /// <summary>A request to bring back from cold storage the archive of one camera over a time range.</summary>
    public interface IRehydration
    {
        GuidId<CameraId> CameraId { get; }
        DateTime StartTime { get; }
        DateTime EndTime { get; }
    }
}
