/*
 * Wraps a GUID as a transaction identifier with value equality, so two identifiers holding the
 * same GUID are equal and hash alike, for example as dictionary keys.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// Unit transaction unique identifier.
    /// </summary>
    public sealed class TransactionIdentifier : IEquatable<TransactionIdentifier>
    {
        /// <summary>
        /// The private GUID is the only state; JsonProperty makes Newtonsoft.Json write and read it
        /// even though it is private.
        /// </summary>
        [JsonProperty]
        private readonly Guid m_guid;

        /// <summary>
        /// Needed for JSON serialization.
        /// </summary>
        private TransactionIdentifier()
        {
        }

        private TransactionIdentifier(Guid guid)
        {
            m_guid = guid;
        }

        /// <summary>
        /// Creates a new transaction identifier.
        /// </summary>
        /// <returns>A newly created <see cref="TransactionIdentifier"/>.</returns>
        public static TransactionIdentifier Create()
        {
            // Each call gets a new random GUID from Guid.NewGuid.
            return new TransactionIdentifier(Guid.NewGuid());
        }

        /// <inheritdoc/>
        public bool Equals(TransactionIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            return m_guid.Equals(other.m_guid);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            TransactionIdentifier pObj = obj as TransactionIdentifier;
            // Any object that is not a TransactionIdentifier compares unequal.
            return (pObj != null) && Equals(pObj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return m_guid.GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Prints the GUID in its default hyphenated form.
            return m_guid.ToString();
        }
    }
}
