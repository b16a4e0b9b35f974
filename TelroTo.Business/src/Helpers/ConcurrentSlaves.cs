/*
 * Holds slave configurations split into online and offline lists for servers and workstations,
 * plus an unreachable list for workstations only, and one error message for each kind; it has no
 * logic.
 */
using TelroTo.Common.Helpers;
using TelroTo.Business.Model;

namespace TelroTo.Business.Helpers
{
    public class ConcurrentSlaves
    {
        public ConcurrentList<SlaveConfiguration> Servers { get; set; }

        public ConcurrentList<SlaveConfiguration> Workstations { get; set; }

        public ConcurrentList<SlaveConfiguration> OfflineServers { get; set; }

        public ConcurrentList<SlaveConfiguration> OfflineWorkstations { get; set; }

        public ConcurrentList<SlaveConfiguration> UnreachableWorkstations { get; set; }

        public string ServersErrorMessage { get; set; }

        public string WorkstationsErrorMessage { get; set; }
    }
}
