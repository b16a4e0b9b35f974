using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol sending an LPR Unit connection request.
    /// </summary>
    [MessageContract]
    public class LprUnitConnectRequest
    {
        /// <summary>
        /// Plate reader (lpr unit) information needed to identify who is connecting.
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public LprUnitInfo PlateReaderInfo { get; set; }
    }
}
