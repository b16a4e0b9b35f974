// Stand-in for the host platform's event-to-action description: the action an event triggers.
using System;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior
{
    public interface IActionEventInfo
    {
        RoutableAction Action { get; }

        /// <summary>The id of the event-to-action.</summary>
        int ID { get; }

        /// <summary>The event that triggers the action.</summary>
        IActionEventSource Source { get; }
    }
}
