namespace TelroTo.Modules.Core.Models.Hardware
{
    /// <summary>
    /// A disk drive of this machine; Size in bytes.
    /// </summary>
    public class DiskDrive
    {
        public string Model { get; set; }
        public string InterfaceType { get; set; }
        public long Size { get; set; }
    }
}
