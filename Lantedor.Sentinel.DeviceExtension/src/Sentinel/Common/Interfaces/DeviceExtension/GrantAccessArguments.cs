using System;


namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Class that contains arguments for a device extension to grant access through a reader.
    /// </summary>
    public class GrantAccessArguments
    {
        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // Fields are wrapped in literal braces, so a null CredentialUniqueId prints as "{}"
            // and Timestamp uses the round-trip "o" format.
            return string.Format(
                "GrantAccessArguments CardholderGuid: {{{0}}} CredentialUniqueId: {{{1}}} DoorGuid: {{{2}}} IsExtended: {{{3}}} Side: {{{4}}} Timestamp: {{{5:o}}} IsManual: {{{6}}}"
                , CardholderGuid
                , CredentialUniqueId
                , DoorGuid
                , IsExtended
                , Side
                , Timestamp
                , IsManual
                );
        }
        /// <summary>
        /// Returns the empty 'arguments for a grant access' object.
        /// </summary>
        public static GrantAccessArguments Empty
        {
            get
            {
                // Each access builds a new instance, so callers can mutate the result without
                // affecting later reads of Empty.
                return new GrantAccessArguments
                {
                    DoorGuid = default(Guid),
                    Side = "NA",
                    CardholderGuid = default(Guid),
                    CredentialUniqueId = null,
                    Timestamp = default(DateTime),
                    IsExtended = false,
                    IsManual = false
                };
            }
        }
        /// <summary>
        /// Creates a new GrantAccessArguments with theses values overridden by the values passed in, if any, otherwise keeps the current ones.
        /// </summary>
        /// <param name="doorGuid">The door guid.</param>
        /// <param name="side"> The side of the door where access should be granted.</param>
        /// <param name="cardholderGuid"> The cardholder guid.</param>
        /// <param name="credentialUniqueId">The credential unique id.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="isExtended">Whether access should be extended or not.</param>
        /// <param name="isManual">Whether access is manual or not.</param>
        public GrantAccessArguments With(Guid? doorGuid = null, string side = null, Guid? cardholderGuid = null, string credentialUniqueId = null, DateTime? timestamp = null, bool? isExtended = null, bool? isManual = null)
        {
            // A null argument keeps the current value, so With cannot reset CredentialUniqueId or
            // Side back to null; start from Empty for that.
            return new GrantAccessArguments
            {
                DoorGuid = doorGuid ?? this.DoorGuid,
                Side = side ?? this.Side,
                CardholderGuid = cardholderGuid ?? this.CardholderGuid,
                CredentialUniqueId = credentialUniqueId ?? this.CredentialUniqueId,
                Timestamp = timestamp ?? this.Timestamp,
                IsExtended = isExtended ?? this.IsExtended,
                IsManual = isManual ?? this.IsManual
            };
        }

        /// <summary>
        /// The door guid.
        /// </summary>
        public Guid DoorGuid;
        /// <summary>
        /// The side Front or Rear.
        /// </summary>
        public string Side;
        /// <summary>
        /// The cardholder guid.
        /// </summary>
        public Guid CardholderGuid;
        /// <summary>
        /// The credential unique id.
        /// </summary>
        public string CredentialUniqueId;
        /// <summary>
        /// The timestamp of when this operation was triggered.
        /// </summary>
        public DateTime Timestamp;
        /// <summary>
        /// Whether access should be extended or not.
        /// </summary>
        public bool IsExtended;
        /// <summary>
        /// Whether the grant access is manual and not a real cardholder access request.
        /// </summary>
        public bool IsManual;
    }
}
