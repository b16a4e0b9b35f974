using System;
using System.Security.Cryptography;
using System.Text;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The identifier of this machine's update service: a hash of the machine's security
    /// identifier, hardware serial number and network adapters, so it stays the same across
    /// restarts and changes when the service moves to another machine.
    /// </summary>
    public class UniqueIdentifierManager : IUniqueIdentifierManager
    {
        private readonly IComputerManager _computerManager;

        public UniqueIdentifierManager(IComputerManager computerManager)
        {
            _computerManager = computerManager;
        }

        public string GetUniqueIdentifier()
        {
            var machine = string.Join("|",
                TryGet(() => _computerManager.GetWindowsSecurityIdentifier()?.Value),
                TryGet(_computerManager.GetHardwareSerialNumber),
                TryGet(_computerManager.GetMacAddresses));

            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(machine));
                var guidBytes = new byte[16];
                Array.Copy(hash, guidBytes, 16);
                return new Guid(guidBytes).ToString();
            }
        }

        private static string TryGet(Func<string> read)
        {
            try
            {
                return read() ?? string.Empty;
            }
            catch (Exception)
            {
                // Windows-only facilities (WMI, the machine SID) give nothing elsewhere.
                return string.Empty;
            }
        }
    }
}
