using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process Hit request
    /// </summary>
    [MessageContract]
    public class ProcessHitRequest
    {
        /// <summary>
        /// Patroller information
        /// </summary>
        [MessageHeader]
        public PatrollerInfo PatrollerInfo { get; set; }

        /// <summary>
        /// Details about the hit.
        /// <para>Hit type must be set to valid/invalid</para>
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public HitData HitData { get; set; }
    }
}
