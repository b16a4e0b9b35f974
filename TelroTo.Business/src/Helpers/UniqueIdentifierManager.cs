using System;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The id of this update service among its peers: the machine's Windows security identifier,
    /// or, where the machine has none, its name. It stays the same across restarts.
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
            string sid = null;
            try
            {
                sid = _computerManager?.GetWindowsSecurityIdentifier()?.Value;
            }
            catch (Exception)
            {
                // No SID on this machine: the name is used.
            }

            return string.IsNullOrWhiteSpace(sid) ? Environment.MachineName : sid;
        }
    }
}
