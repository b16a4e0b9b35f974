// Stand-in for the host platform's contract of a timeline that tells whether events it launches play in sync (Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline).
namespace Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline
{
    public interface IEventLauncherSynchronize
    {
        bool Synchronize { get; }
    }
}
