/*
 * Payload type attribute for requests that also records the response type expected for that
 * request; the payload type string goes to the base attribute.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using System;

    /// <summary>
    /// Payload type attribute for the requests.
    /// </summary>
    public class RequestTransactionPayloadTypeAttribute : TransactionPayloadTypeAttribute
    {
        public RequestTransactionPayloadTypeAttribute(string payloadType, Type responseType)
            : base(payloadType)
        {
            ResponseType = responseType;
        }

        public Type ResponseType { get; }
    }
}
