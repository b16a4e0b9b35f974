using System.ServiceModel;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol replying with an LPR unit disconnection request.
    /// </summary>
    [MessageContract]
    public class LprUnitDisconnectResponse
    {
    }
}
