// Stand-in for the host platform's door auto-unlock override (a temporary unlock or lock schedule).
using System;

namespace Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject
{
    public interface IDoorAutoUnlockOverride
    {
    }
}
