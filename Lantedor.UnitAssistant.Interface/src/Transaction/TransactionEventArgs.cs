/*
 * Event arguments carrying a transaction payload as text, marked as a data contract member so
 * DataContract serializers include it; the payload can be changed after construction.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using System;
    using System.Runtime.Serialization;
    using Lantedor.Serialization;

    /// <summary>
    /// Event arguments wrapping a transaction event.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class TransactionEventArgs : EventArgs
    {
        public TransactionEventArgs(string payload)
        {
            Payload = payload;
        }

        [DataMember]
        public string Payload { get; set; }
    }
}
