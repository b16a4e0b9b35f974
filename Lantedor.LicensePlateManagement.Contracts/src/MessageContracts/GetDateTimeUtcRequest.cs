using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to request the utc time stamp
    /// </summary>
    [MessageContract]
    public class GetDateTimeUtcRequest
    {
    }
}
