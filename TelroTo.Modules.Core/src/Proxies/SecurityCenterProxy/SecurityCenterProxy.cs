/*
 * A client of the platform server in which each method issues one HTTP call under api/ through
 * JsonServiceClient and returns the deserialized answer as a task. Unit and role lists take a
 * FederatedState, which goes into the query string. Roles and queried units are first read as raw
 * JSON and then turned into a derived type according to their type id or entity type, so
 * base-typed results may hold Archiver or VideoUnit instances. Failures are checked with
 * authentication failures reported as security failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TelroTo.Common;
using EntityType = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.EntityType;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using TelroTo.Modules.Core.Proxies.Services;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy
{
    /// <summary>
    /// JSON client of the platform server's REST API (paths under api/), signed in with the server
    /// administration's web token when the factory has one.
    /// </summary>
    public class SecurityCenterProxy : JsonServiceClient, ISecurityCenterProxy
    {
        public SecurityCenterProxy(Uri baseAddress, TimeSpan timeout, string webToken = null)
            : base(baseAddress, timeout, true)
        {
            // Without a token no Authorization header is sent. With one, the header is set once
            // and goes with every request this client makes.
            if (!string.IsNullOrEmpty(webToken))
            {
                Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", webToken);
            }
        }

        public Task<ServerAdmin> GetServerAdmin() => GetAsync<ServerAdmin>("api/serveradmin");

        public Task<LicenseDetails> GetLicenseDetails() => GetAsync<LicenseDetails>("api/license");

        public Task<DirectoryDatabaseStatus> GetDatabaseDetails() => GetAsync<DirectoryDatabaseStatus>("api/database");

        public Task<IEnumerable<AccessControlUnit>> GetAccessControlUnits(FederatedState federatedState) =>
            GetAsync<IEnumerable<AccessControlUnit>>(Query("api/units/accesscontrol", federatedState));

        public Task<IEnumerable<LPRUnit>> GetLPRUnits(FederatedState federatedState) =>
            GetAsync<IEnumerable<LPRUnit>>(Query("api/units/lpr", federatedState));

        public Task<IEnumerable<VideoUnit>> GetVideoUnits(FederatedState federatedState) =>
            GetAsync<IEnumerable<VideoUnit>>(Query("api/units/video", federatedState));

        public Task<IEnumerable<InterfaceModule>> GetInterfaceModules(FederatedState federatedState) =>
            GetAsync<IEnumerable<InterfaceModule>>(Query("api/units/interfacemodules", federatedState));

        public Task<IEnumerable<Patroller>> GetPatrollers(FederatedState federatedState) =>
            GetAsync<IEnumerable<Patroller>>(Query("api/units/patrollers", federatedState));

        public Task<IEnumerable<Camera>> GetCameras(FederatedState federatedState) =>
            GetAsync<IEnumerable<Camera>>(Query("api/cameras", federatedState));

        public async Task<IEnumerable<Role>> GetRoles(FederatedState federatedState)
        {
            // Archivers come with their own members; each role is read as the kind its type id names.
            var roles = await GetAsync<JArray>(Query("api/roles", federatedState)).ConfigureAwait(false);
            // ToList runs the mapping now, so a role that fails to convert throws here rather than
            // when the caller enumerates.
            return roles.Select(role =>
            {
                var roleTypeId = role.Value<string>("RoleTypeId");
                // A role whose RoleTypeId is missing, is not a Guid, or is absent from
                // RoleTypeByRoleId is read as a plain Role, not treated as an error.
                var isArchiver = Guid.TryParse(roleTypeId, out var id) && RoleTypeIds.RoleTypeByRoleId.TryGetValue(id, out var type) && type == RoleType.Archiver;
                // ToObject reads the same JSON again as the derived type, so the Archiver members
                // are filled; callers cast the Role to Archiver to reach them.
                return isArchiver ? role.ToObject<Archiver>() : role.ToObject<Role>();
            }).ToList();
        }

        public Task<IEnumerable<Agent>> GetAgents(Guid roleId) => GetAsync<IEnumerable<Agent>>("api/roles/" + roleId + "/agents");

        /// <summary>
        /// The agent id is escaped, so an id such as "a/b" goes in as a%2Fb and stays a single path
        /// segment.
        /// </summary>
        public Task<ArchiverStat> GetArchiverStat(string agentId) => GetAsync<ArchiverStat>("api/agents/" + Uri.EscapeDataString(agentId) + "/archiverstat");

        public async Task<IEnumerable<Unit>> GetUnits(IEnumerable<Guid> unitIds, FederatedState federatedState)
        {
            // The ids are sent as a JSON array in the POST body, and the answer is kept as raw
            // JSON so that ToUnit can choose each element's type.
            var units = await SendAsync<JArray>(HttpMethod.Post, Query("api/units/query", federatedState), unitIds.ToList()).ConfigureAwait(false);
            return units.Select(ToUnit).ToList();
        }

        public Task<RecommendedFirmwareReport> GetRecommendedFirmwareReport() => GetAsync<RecommendedFirmwareReport>("api/recommendedfirmware");

        public async Task<bool> UpdateRecommendedFirmwareReport(RecommendedFirmwareReport recommendedFirmwareReport)
        {
            // Any failure status throws inside SendAsync, so this method either returns true or
            // throws; it never returns false.
            await SendAsync(HttpMethod.Put, "api/recommendedfirmware", recommendedFirmwareReport).ConfigureAwait(false);
            return true;
        }

        public Task<IEnumerable<SecurityCenterEvent>> GetEvents(long afterSequence) =>
            GetAsync<IEnumerable<SecurityCenterEvent>>("api/events?after=" + afterSequence);

        /// <summary>
        /// The token to check goes in the JSON body as Token, apart from any bearer header this
        /// client already carries.
        /// </summary>
        public Task<SecurityCenterUser> ValidateWebToken(string webToken) =>
            SendAsync<SecurityCenterUser>(HttpMethod.Post, "api/tokens/validate", new { Token = webToken });

        /// <summary>
        /// The state is appended in its string form, without escaping.
        /// </summary>
        private static string Query(string path, FederatedState federatedState) => path + "?federatedState=" + federatedState;

        private static Unit ToUnit(JToken unit)
        {
            // Each unit's JSON is read twice: first as Unit to learn its EntityType, then as the
            // matching derived type. Any other entity type stays a plain Unit.
            switch (unit.ToObject<Unit>().EntityType)
            {
                case EntityType.Platform_Camera:
                    return unit.ToObject<VideoUnit>();
                case EntityType.Platform_AccessControlUnit:
                    return unit.ToObject<AccessControlUnit>();
                case EntityType.Platform_LPR:
                    return unit.ToObject<LPRUnit>();
                case EntityType.Platform_IO:
                    return unit.ToObject<InterfaceModule>();
                default:
                    return unit.ToObject<Unit>();
            }
        }
    }
}
