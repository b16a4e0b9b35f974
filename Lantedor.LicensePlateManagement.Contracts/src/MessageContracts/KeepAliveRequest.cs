using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to issue a keep alive request to the server
    /// </summary>
    [MessageContract]
    public class KeepAliveRequest
    {
    }
}
