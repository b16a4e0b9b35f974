using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model.Items
{
    /// <summary>
    /// The installation results (InstallationResults.xml): one entry per installation request.
    /// </summary>
    public class InstallationRequests
    {
        public List<InstallationRequest> InstallationRequestsList { get; set; } = new List<InstallationRequest>();

        /// <summary>Drops requests that are missing or hold no gpack item.</summary>
        public void FilterEmptyItems()
        {
            InstallationRequestsList = (InstallationRequestsList ?? new List<InstallationRequest>())
                .Where(r => r?.Items?.Items != null && r.Items.Items.Any())
                .ToList();
        }

        /// <summary>Orders the requests from the oldest to the newest.</summary>
        public void Sort()
        {
            InstallationRequestsList = (InstallationRequestsList ?? new List<InstallationRequest>())
                .OrderBy(r => r?.Timestamp ?? System.DateTime.MinValue)
                .ToList();
        }
    }
}
