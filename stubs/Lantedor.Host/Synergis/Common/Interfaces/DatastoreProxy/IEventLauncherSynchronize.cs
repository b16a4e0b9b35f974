// Stand-in for the host platform's contract of a proxy event listener that says whether its events are raised synchronously.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEventLauncherSynchronize
    {
        bool Synchronize { get; }
    }
}
