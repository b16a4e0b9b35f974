using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol indicating whether or not a patroller user password change was successful.
    /// </summary>
    [MessageContract]
    public class ChangePatrollerUserPasswordResponse
    {
        /// <summary>
        /// Is successfull
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// PasswordExpirationDate
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public DateTime PasswordExpirationDate { get; set; }
    }
}
