namespace TelroTo.Modules.Core.Models.Hardware
{
    /// <summary>
    /// A video controller of this machine.
    /// </summary>
    public class VideoController
    {
        public string Name { get; set; }
        public string DriverVersion { get; set; }
    }
}
