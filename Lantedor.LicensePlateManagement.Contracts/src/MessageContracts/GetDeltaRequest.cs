using System;
using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message Contract to request whole file or delta
    /// </summary>
    [MessageContract]
    public class GetDeltaRequest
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
        /// Current Patroller's text parser (XML configuration).
        /// </summary>
        [MessageBodyMember(Order = 2)]
        public TextParser TextParser { get; set; }
    }
}
