// Stand-in for the host platform's detail of a capability answer.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public interface IUnitCapabilityResponse
    {
    }
}
