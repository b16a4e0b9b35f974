using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol replying with a patroller disconnection request.
    /// </summary>
    [MessageContract]
    public class PatrollerDisconnectResponse
    {
    }
}
