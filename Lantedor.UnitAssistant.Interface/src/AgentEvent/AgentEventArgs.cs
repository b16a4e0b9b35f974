/*
 * Event data carrying a single agent event payload as a string, serializable through its data
 * contract.
 */
namespace Lantedor.UnitAssistant.Interface.AgentEvent
{
    using System;
    using System.Runtime.Serialization;

    using global::Lantedor.Serialization;

    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class AgentEventArgs : EventArgs
    {
        public AgentEventArgs(string payload)
        {
            this.Payload = payload;
        }

        /// <summary>
        /// The private setter is assigned only by the constructor here, and the DataMember mark
        /// lets the data contract serializer fill it too.
        /// </summary>
        [DataMember]
        public string Payload { get; private set; }
    }
}
