using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol replying with an LPR unit connection result.
    /// </summary>
    [MessageContract]
    public class LprUnitConnectResponse
    {
        /// <summary>
        /// The result.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public ConnectionResult ConnectionResult { get; set; }
    }
}
