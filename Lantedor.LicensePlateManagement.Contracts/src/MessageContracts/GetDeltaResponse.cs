using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message Contract containing a whole file or a delta
    /// </summary>
    [MessageContract]
    public class GetDeltaResponse
    {
        /// <summary>
        /// Payload data. Null is returned when file or delta don't exist.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public byte[] Data { get; set; }
    }
}
