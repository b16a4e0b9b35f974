// Stand-in for the host platform's service that reports on a server's configuration.
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IServerInformationService : IFileSystemExplorer
    {
        Task<bool> IsSmtpServerConfigured();
    }
}
