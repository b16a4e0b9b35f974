/*
 * Lets callers get a download center client without constructing one themselves.
 */
using TelroTo.Modules.Core.Proxies.DownloadCenterProxy;

namespace TelroTo.Modules.Core.Factories
{
    public interface IDownloadCenterServiceFactory
    {
        IDownloadCenterService GetDownloadCenterService();
    }
}
