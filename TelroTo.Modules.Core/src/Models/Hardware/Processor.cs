namespace TelroTo.Modules.Core.Models.Hardware
{
    /// <summary>
    /// A processor of this machine; Speed in MHz.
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
