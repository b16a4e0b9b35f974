// Stand-in for the host's cloud-archive types: the tag type of GuidId<TimeZoneId> / StringId<TimeZoneId> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class TimeZoneId
    {
    }
}
