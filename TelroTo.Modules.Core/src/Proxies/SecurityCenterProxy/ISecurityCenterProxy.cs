using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Common;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy
{
    /// <summary>
    /// The Security Center platform server (directory) of this system. A refused sign-in faults the task
    /// with an AuthenticationException, an answer that is not JSON of the expected shape with a JsonException.
    /// </summary>
    public interface ISecurityCenterProxy : IDisposable
    {
        Task<ServerAdmin> GetServerAdmin();
        Task<LicenseDetails> GetLicenseDetails();
        Task<DirectoryDatabaseStatus> GetDatabaseDetails();
        Task<IEnumerable<AccessControlUnit>> GetAccessControlUnits(FederatedState federatedState);
        Task<IEnumerable<LPRUnit>> GetLPRUnits(FederatedState federatedState);
        Task<IEnumerable<VideoUnit>> GetVideoUnits(FederatedState federatedState);
        Task<IEnumerable<InterfaceModule>> GetInterfaceModules(FederatedState federatedState);
        Task<IEnumerable<Patroller>> GetPatrollers(FederatedState federatedState);
        Task<IEnumerable<Camera>> GetCameras(FederatedState federatedState);
        Task<IEnumerable<Role>> GetRoles(FederatedState federatedState);
        Task<IEnumerable<Agent>> GetAgents(Guid roleId);
        Task<ArchiverStat> GetArchiverStat(string agentId);

        /// <summary>The units of the given ids, each as its own kind (a video unit keeps its driver config).</summary>
        Task<IEnumerable<Unit>> GetUnits(IEnumerable<Guid> unitIds, FederatedState federatedState);

        Task<RecommendedFirmwareReport> GetRecommendedFirmwareReport();
        Task<bool> UpdateRecommendedFirmwareReport(RecommendedFirmwareReport recommendedFirmwareReport);

        /// <summary>The notifications raised after the given one (0: from the start), in order.</summary>
        Task<IEnumerable<SecurityCenterEvent>> GetEvents(long afterSequence);

        /// <summary>The user of a Security Center web token; a token the directory refuses faults with AuthenticationException.</summary>
        Task<SecurityCenterUser> ValidateWebToken(string webToken);
    }
}
