// Stand-in for the host platform's logon state of the datastore proxy.

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ILoginManager
    {
        bool IsLoggedOn { get; }
    }
}
