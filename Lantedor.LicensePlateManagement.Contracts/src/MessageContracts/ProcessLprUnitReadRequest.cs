using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process LPR unit read request
    /// </summary>
    [MessageContract]
    public class ProcessLprUnitReadRequest
    {
        /// <summary>
        /// The read data
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public LprUnitReadData ReadData { get; set; }
    }
}
