namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models.Hardware
{
    /// <summary>
    /// Wire form of a processor in the machine report.
    /// </summary>
    public class Processor
    {
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public int Speed { get; set; }
        public int NumberOfCores { get; set; }
        public int NumberOfLogicalProcessors { get; set; }
    }
}
