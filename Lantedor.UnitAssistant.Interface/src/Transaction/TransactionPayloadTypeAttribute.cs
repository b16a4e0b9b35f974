namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using System;

    /// <summary>
    /// Payload type attribute.
    /// </summary>
    public class TransactionPayloadTypeAttribute : Attribute
    {
        /// <summary>
        /// Names the payload type string that identifies the request kind on the wire.
        /// </summary>
        public TransactionPayloadTypeAttribute(string payloadType)
        {
            PayloadType = payloadType;
        }

        /// <summary>
        /// Gets the payload type.
        /// </summary>
        /// <value>The payload type.</value>
        public string PayloadType { get; }
    }
}
