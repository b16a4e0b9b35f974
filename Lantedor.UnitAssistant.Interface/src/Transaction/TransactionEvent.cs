/*
 * Immutable pair of a transaction identifier and a text payload, both marked with JsonProperty so
 * Newtonsoft.Json includes them in its output.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using Newtonsoft.Json;

    public class TransactionEvent
    {
        public TransactionEvent(TransactionIdentifier transactionIdentifier, string data)
        {
            TransactionIdentifier = transactionIdentifier;
            Data = data;
        }

        [JsonProperty]
        public TransactionIdentifier TransactionIdentifier { get; }

        [JsonProperty]
        public string Data { get; }
    }
}
