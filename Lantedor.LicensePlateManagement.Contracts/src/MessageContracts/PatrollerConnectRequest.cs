using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol sending a Patroller connection request.
    /// </summary>
    [MessageContract]
    public class PatrollerConnectRequest
    {
        /// <summary>
        /// PatrollerInfo needed to identify who is connecting
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public PatrollerInfo PatrollerInfo { get; set; }
    }
}
