using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Response view to returns the status of the LPR unit swap.
    /// </summary>
    [DataContract(Name = "LprUnitSwapResponse", Namespace = "http://schemas.datacontract.org/2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprUnitSwapResponse
    {
    }
}
