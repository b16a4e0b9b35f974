// Stand-in for the host platform's XML form of a door's auto-unlock override; a new one overrides nothing.
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior
{
    public class XmlDoorAutoUnlockOverride : IDoorAutoUnlockOverride
    {
    }
}
