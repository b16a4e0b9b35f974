using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Send offload data response
    /// </summary>
    [MessageContract]
    public class SendOffloadDataResponse
    {
        /// <summary>
        /// The data has been transfered successfully
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public bool Successful { get; set; }
    }
}
