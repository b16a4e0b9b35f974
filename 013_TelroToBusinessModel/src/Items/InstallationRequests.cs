using System.Collections.Generic;

namespace TelroTo.Business.Model.Items
{
    /// <summary>
    /// The installation results (InstallationResults.xml): one entry per installation request.
    /// </summary>
    public class InstallationRequests
    {
        public List<InstallationRequest> InstallationRequestsList { get; set; } = new List<InstallationRequest>();
    }
}
