namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models.Hardware
{
    /// <summary>
    /// Wire form of a network adapter in the machine report (without its local id).
    /// </summary>
    public class NetworkAdapter
    {
        public string Name { get; set; }
        public string MacAddress { get; set; }
        public long CurrentSpeed { get; set; }
    }
}
