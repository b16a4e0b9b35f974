using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol sending an LPR unit disconnection request.
    /// </summary>
    [MessageContract]
    public class LprUnitDisconnectRequest
    {
        /// <summary>
        /// Serial number.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public string LprUnitSerialNumber { get; set; }
    }
}
