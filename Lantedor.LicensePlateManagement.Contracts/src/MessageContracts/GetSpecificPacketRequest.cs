using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to request a specific packet from a payload
    /// </summary>
    [MessageContract]
    public class GetSpecificPacketRequest
    {
        /// <summary>
        /// Unique identifier of the payload
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public Guid Id { get; set; }

        /// <summary>
        /// Indicates if the payload is the hotlist
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public bool IsHotlistFile { get; set; }

        /// <summary>
        /// Indicates if the payload is the xmf file
        /// </summary>
        [MessageBodyMember(Order = 2)]
        public bool IsXmlFile { get; set; }

        /// <summary>
        /// Number of the packet included in the response
        /// </summary>
        [MessageBodyMember(Order = 3)]
        public int PacketNb { get; set; }
    }
}
