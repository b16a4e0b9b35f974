using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to return a data payload
    /// </summary>
    [MessageContract]
    public class GetDataResponse
    {
        /// <summary>
        /// The byte array that contains the response data
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public byte[] Data { get; set; }
    }
}
