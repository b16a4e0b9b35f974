namespace TelroTo.Modules.Core.Models.Hardware
{
    /// <summary>
    /// A network adapter of this machine; CurrentSpeed in bits per second.
    /// </summary>
    public class NetworkAdapter
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string MacAddress { get; set; }
        public long CurrentSpeed { get; set; }
        public bool IsPhysicalAdapter { get; set; }
    }
}
