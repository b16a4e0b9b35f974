using System.Collections.Generic;
using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol replying with a list of Patroller users associated to a Patroller unit.
    /// </summary>
    [MessageContract]
    public class GetPatrollerUsersResponse
    {
        /// <summary>
        /// List of Patroller users.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public List<UserInfo> PatrollerUsers { get; set; }
    }
}
