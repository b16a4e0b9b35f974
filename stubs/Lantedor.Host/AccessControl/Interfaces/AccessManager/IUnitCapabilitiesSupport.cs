// Stand-in for the host platform's contract of a unit descriptor that answers capability questions.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public interface IUnitCapabilitiesSupport
    {
        bool IsSupported(UnitCapabilityRequest capability, out IUnitCapabilityResponse details);
    }
}
