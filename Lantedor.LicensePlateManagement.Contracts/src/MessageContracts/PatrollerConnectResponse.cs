using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol replying with a patroller connection result.
    /// </summary>
    [MessageContract]
    public class PatrollerConnectResponse
    {
        /// <summary>
        /// The result.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public ConnectionResult ConnectionResult { get; set; }
    }
}
