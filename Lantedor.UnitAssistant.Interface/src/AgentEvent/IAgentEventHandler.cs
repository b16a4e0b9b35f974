namespace Lantedor.UnitAssistant.Interface.AgentEvent
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A handler processes only events whose type equals SupportedEventType.
    /// </summary>
    public interface IAgentEventHandler
    {
        Type SupportedEventType { get; }

        /// <summary>
        /// Handles the specified agent event.
        /// </summary>
        /// <param name="agentEvent">The agent event.</param>
        /// <param name="serverSourceId">The Lantedor Server ID the agent is installed on.</param>
        /// <param name="ct">A cancellation token</param>
        Task HandleAsync(IAgentEvent agentEvent, Guid serverSourceId, CancellationToken ct);
    }
}
