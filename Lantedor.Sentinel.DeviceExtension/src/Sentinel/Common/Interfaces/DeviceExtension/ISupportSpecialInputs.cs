// A unit with special inputs (AC fail, battery fail, tamper).
using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportSpecialInputs
    {
        Task<SpecialInputsState> GetSpecialInputStates();
    }
}
