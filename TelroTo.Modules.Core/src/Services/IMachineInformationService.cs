using TelroTo.Modules.Core.Models;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// This machine: its identity, operating system and hardware.
    /// </summary>
    public interface IMachineInformationService
    {
        MachineInformation GetMachineInformation();

        MachineHardwareInformation GetMachineHardwareInformation();
    }
}
