/*
 * Labels a text payload with its type and an optional Span; type and data are fixed at
 * construction, while Span can be set later.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using Newtonsoft.Json;

    public class TransactionPayload
    {
        public TransactionPayload(string payloadType, string data)
        {
            PayloadType = payloadType;
            Data = data;
        }

        [JsonProperty]
        public string PayloadType { get; private set; }

        [JsonProperty]
        public string Data { get; private set; }

        [JsonProperty]
        public string Span { get; set; }
    }
}
