namespace TelroTo.Modules.Core.Models.Hardware
{
    /// <summary>
    /// Physical memory of this machine; Size in bytes.
    /// </summary>
    public class PhysicalMemory
    {
        public string Manufacturer { get; set; }
        public long Size { get; set; }
    }
}
