using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to return a specific packet from a payload
    /// </summary>
    [MessageContract]
    public class GetSpecificDeltaPacketResponse
    {
        /// <summary>
        /// Packet data. Null is returned when file or delta don't exist.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public byte[] Data { get; set; }
    }
}
