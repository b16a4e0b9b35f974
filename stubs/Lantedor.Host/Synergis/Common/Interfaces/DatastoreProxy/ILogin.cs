// Stand-in for the host platform's datastore proxy: the logon to the directory.
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ILogin
    {
        /// <summary>The directory the proxy is connected to.</summary>
        string ActualDirectoryEndpoint { get; }

        int DirectoryPort { get; }

        ILoginCredential UserCredentials { get; }
    }
}
