// Stand-in for the host platform's "vNext data" workflow: key/value settings stored in the directory.
using System.Threading.Tasks;

namespace Lantedor.Platform.Interfaces.DatastoreProxy.Workflows
{
    public interface IWFVNextData
    {
        Task<string> GetVNextData(string key);

        Task AddOrUpdateVNextData(string key, string value);
    }
}
