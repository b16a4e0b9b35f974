using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message Contract containing the data and the hash of the data
    /// </summary>
    [MessageContract(
        WrapperName = "Payload",
        IsWrapped = true)]
    public class Payload
    {
        /// <summary>
        /// The data
        /// </summary>
        [MessageBodyMember(Name = "Data", Order = 0)]
        public string Data { get; set; }

        /// <summary>
        /// The id of the data
        /// </summary>
        [MessageBodyMember(Name = "Id", Order = 1)]
        public Guid Id { get; set; }

        /// <summary>
        /// The version of the data
        /// </summary>
        [MessageBodyMember(Name = "Version", Order = 2)]
        public Version Version { get; set; }
    }
}
