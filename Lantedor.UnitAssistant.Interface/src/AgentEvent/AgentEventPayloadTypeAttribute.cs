namespace Lantedor.UnitAssistant.Interface.AgentEvent
{
    using System;

    /// <summary>
    /// Attribute used to specify the payload type an agent provides for its <see cref="IAgentEvent"/>
    /// </summary>
    public class AgentEventPayloadTypeAttribute : Attribute
    {
        /// <summary>
        /// The payload type is stored as given, with no check for null or empty text.
        /// </summary>
        public AgentEventPayloadTypeAttribute(string payloadType)
        {
            this.PayloadType = payloadType;
        }

        /// <summary>
        /// An agent event is matched to its payload by this string, so it must match the
        /// PayloadType the agent sends.
        /// </summary>
        public string PayloadType { get; }
    }
}
