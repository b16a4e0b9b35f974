using System;
using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to request a data payload
    /// </summary>
    [MessageContract]
    public class GetDataRequest
    {
        /// <summary>
        /// The requested data type
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public DataType DataType { get; set; }

        /// <summary>
        /// Identifies if we ask only for the configuration that is currently loaded.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public bool ExpeditiveOnly { get; set; }

        /// <summary>
        /// Specifies if this is the first get data since logon
        /// </summary>
        [MessageBodyMember(Order = 2)]
        public bool FirstGetSinceLogon { get; set; }

        /// <summary>
        /// The hash of the hotlist currently downloaded
        /// </summary>
        [MessageBodyMember(Order = 3)]
        public string HotlistHash { get; set; }

        /// <summary>
        /// The id of the hotlist currently downloaded
        /// </summary>
        [MessageBodyMember(Order = 4)]
        public Guid HotlistId { get; set; }

        /// <summary>
        /// The unit id for the patroller vehicle or Lpr
        /// </summary>
        [MessageBodyMember(Order = 5)]
        public Guid SenderId { get; set; }

        /// <summary>
        /// The current Patroller's text parser (XML configuration).
        /// </summary>
        [MessageBodyMember(Order = 6)]
        public TextParser TextParser { get; set; }
    }
}
