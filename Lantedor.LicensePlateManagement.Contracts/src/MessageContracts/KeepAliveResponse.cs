using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to return the keep alive status
    /// </summary>
    [MessageContract]
    public class KeepAliveResponse
    {
    }
}
