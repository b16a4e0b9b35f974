using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to change a patroller password
    /// </summary>
    [MessageContract]
    public class ChangePatrollerUserPasswordRequest
    {
        /// <summary>
        /// New Patroller UserPassword
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public string NewPassword { get; set; }

        /// <summary>
        /// Current PatrollerUser
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Guid UserId { get; set; }

        /// <summary>
        /// Current Patroller UserPassword
        /// </summary>
        [MessageBodyMember(Order = 2)]
        public string OldPassword { get; set; }
    }
}
