/*
 * Local machine facts: the Windows SID, and the hardware serial, MAC addresses and OS bitness as
 * strings.
 */
using System.Security.Principal;

namespace TelroTo.Common.Helpers
{
    public interface IComputerManager
    {
        SecurityIdentifier GetWindowsSecurityIdentifier();

        string GetHardwareSerialNumber();
        
        string GetMacAddresses();
        
        string GetOperatingSystemBitness();
    }
}
