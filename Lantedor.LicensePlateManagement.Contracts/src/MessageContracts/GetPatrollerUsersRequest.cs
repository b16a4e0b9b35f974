using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to retrieve the list of Patroller users associated to a Patroller unit.
    /// </summary>
    [MessageContract]
    public class GetPatrollerUsersRequest
    {
        /// <summary>
        /// The unit id for the patroller vehicle.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public Guid UnitId { get; set; }
    }
}
