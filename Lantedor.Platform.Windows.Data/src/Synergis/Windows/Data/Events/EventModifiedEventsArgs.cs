/*
 * Carries the event type data that a change concerns to handlers of an event-modified
 * notification; the value is fixed at construction.
 */
using System;
using Lantedor.Synergis.Common.Config;
namespace Lantedor.Synergis.Windows.Data.Events
{
    public class EventModifiedEventsArgs : EventArgs
    {
        public EventTypeData EventTypeData { get; private set; }

        public EventModifiedEventsArgs( EventTypeData eventTypeData )
        {
            this.EventTypeData = eventTypeData;
        }
    }
}
