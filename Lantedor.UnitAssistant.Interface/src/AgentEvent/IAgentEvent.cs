namespace Lantedor.UnitAssistant.Interface.AgentEvent
{
    /// <summary>
    /// An event an agent raised, tagged by its <see cref="AgentEventPayloadTypeAttribute"/>; handlers pick it by
    /// its type (<see cref="IAgentEventHandler.SupportedEventType"/>).
    /// </summary>
    public interface IAgentEvent
    {
    }
}
