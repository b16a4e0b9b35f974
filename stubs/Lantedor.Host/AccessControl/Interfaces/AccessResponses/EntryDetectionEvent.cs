// Stand-in for the host platform's entry detection event.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessResponses
{
    public class EntryDetectionEvent : Event
    {
    }
}
