using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol sending a Patroller keep alive request.
    /// </summary>
    [MessageContract]
    public class KeepAlivePatrollerRequest
    {
        /// <summary>
        /// Identifier of the unit that is being managed. Used to validate that patroller is still managed by the server.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public Guid UnitId { get; set; }
    }
}
