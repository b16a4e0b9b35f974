// Stand-in for the host platform's handler of a connection to a server (whether it is logged on).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IConnectionHandler
    {
        bool IsLoggedOn { get; }
    }
}
