using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to request a specific packet from a payload
    /// </summary>
    [MessageContract]
    public class GetSpecificDeltaPacketRequest
    {
        /// <summary>
        /// Hash of the payload that should be returned
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public string FileHash { get; set; }

        /// <summary>
        /// Unique identifier of the payload
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Guid Id { get; set; }

        /// <summary>
        /// Indicates if the payload is the hotlist
        /// </summary>
        [MessageBodyMember(Order = 2)]
        public bool IsHotlistFile { get; set; }

        /// <summary>
        /// Number of the Delta packet included in the response
        /// </summary>
        [MessageBodyMember(Order = 3)]
        public int PacketNb { get; set; }

        /// <summary>
        /// Total number of packets conatined in a single payload
        /// </summary>
        [MessageBodyMember(Order = 4)]
        public int TotalPacketNb { get; set; }
    }
}
