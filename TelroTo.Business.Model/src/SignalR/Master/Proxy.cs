/*
 * Holds one proxy address string, as listed in MasterConfiguration.Proxies.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public class Proxy
    {
        public string Address { get; set; }
    }
}
