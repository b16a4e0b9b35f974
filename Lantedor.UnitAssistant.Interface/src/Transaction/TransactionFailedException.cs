/*
 * Serializable exception for a failed transaction, offering the standard message, inner-exception
 * and serialization constructors.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Exception thrown when a transaction fails to execute.
    /// </summary>
    [Serializable]
    public class TransactionFailedException : Exception
    {
        public TransactionFailedException(string message)
            : base(message)
        {
        }

        public TransactionFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Called when the exception is deserialized; it restores the base Exception state from
        /// info.
        /// </summary>
        protected TransactionFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
