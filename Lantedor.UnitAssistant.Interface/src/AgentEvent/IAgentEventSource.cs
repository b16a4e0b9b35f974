/*
 * Exposes one event through which implementers publish agent events to subscribers.
 */
using System;

namespace Lantedor.UnitAssistant.Interface.AgentEvent
{
    public interface IAgentEventSource
    {
        event EventHandler<AgentEventArgs> NewEvent;
    }
}
