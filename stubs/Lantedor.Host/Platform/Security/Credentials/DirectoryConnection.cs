// Stand-in for the host platform's connection to a directory (address and credentials).
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Security.Credentials
{
    public class DirectoryConnection : IDirectoryConnection
    {
        public DirectoryConnection(string directory, ILoginCredential userCredential, ILoginCredential supervisorCredential = null)
        {
            Directory = directory;
            UserCredential = userCredential;
            SupervisorCredential = supervisorCredential;
        }

        public string Directory { get; }

        public ILoginCredential UserCredential { get; }

        public ILoginCredential SupervisorCredential { get; }

        public bool AutoConnect { get; set; }
    }
}
