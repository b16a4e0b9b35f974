// Stand-in for the host platform's capabilities a directory announces to a client before logon (Lantedor.Platform.Interfaces.Security.DirectoryCapabilities).
namespace Lantedor.Platform.Interfaces.Security
{
    public class DirectoryCapabilities
    {
        public DirectoryConnectionStatus Status { get; set; }
    
        public bool SupportsImplicitAuthentication { get; set; }
    }
}
