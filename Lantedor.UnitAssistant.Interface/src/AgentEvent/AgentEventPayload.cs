/*
 * Json.NET-serialized record of an agent event: its payload type, data, source server and a
 * serialized span. All of it is fixed at construction except Span.
 */
namespace Lantedor.UnitAssistant.Interface.AgentEvent
{
    using System;

    using Newtonsoft.Json;

    public class AgentEventPayload
    {
        public AgentEventPayload(string payloadType, string data, Guid serverId, string serializedSpan)
        {
            this.PayloadType = payloadType;
            this.Data = data;
            this.ServerId = serverId;
            // The constructor's serializedSpan parameter fills Span, the only property with a
            // public setter.
            this.Span = serializedSpan;
        }

        /// <summary>
        /// Gets the type of the payload type. Prefix for unknown events.
        /// </summary>
        [JsonProperty]
        public string PayloadType { get; }

        [JsonProperty]
        public string Data { get; }

        /// <summary>
        /// Lacks the JsonProperty mark its neighbours carry, yet Json.NET still serializes public
        /// properties by default.
        /// </summary>
        public Guid ServerId { get; }

        [JsonProperty]
        public string Span { get; set; }
    }
}
