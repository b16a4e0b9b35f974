namespace TelroTo.Business.Model.Installation
{
    /// <summary>
    /// What the service keeps about its own machine (LocalMachineInformation.xml).
    /// </summary>
    public class LocalMachineInformation
    {
        public string Name { get; set; }
    }
}
