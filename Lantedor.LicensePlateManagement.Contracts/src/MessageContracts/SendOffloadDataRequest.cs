using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Send offload data request
    /// </summary>
    [MessageContract]
    public class SendOffloadDataRequest
    {
        /// <summary>
        /// Information about the checked out vehicle.
        /// The data is in XML format.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public byte[] OffloadData { get; set; }
    }
}
