// Stand-in for the host platform's event-to-action description (the event that triggers an output).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior
{
    public interface IActionEventInfo
    {
    }
}
