using System;
using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to return the utc time stamp
    /// </summary>
    [MessageContract]
    public class GetDateTimeUtcResponse
    {
        /// <summary>
        /// Returns the UTC Date Time value
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public DateTime DateTimeUtc { get; set; }
    }
}
