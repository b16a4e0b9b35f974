using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Response to a parking sessions closure request.
    /// </summary>
    [DataContract]
    public class CloseParkingSessionsResponse
    {
    }
}
