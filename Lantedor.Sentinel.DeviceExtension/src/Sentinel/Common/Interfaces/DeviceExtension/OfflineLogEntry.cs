using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.AccessControl.Interfaces;
using System.Linq;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.AccessControl.Interfaces.AccessResponses;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// [TAccessLog]
    /// </summary>
    [Serializable]
    [XmlRoot("TAccessLog")]
    public abstract class OfflineLogEntry
    {
        /// <summary>
        /// Timestamp
        /// </summary>
        public abstract DateTime TimestampUtc { get; }

		#region Nested types

		/// <summary>
		/// [AccessDecision]
		/// </summary>
		[Serializable]
        [XmlRoot("AccessDecision")]
        public class AccessDecision : OfflineLogEntry
        {
			/// <summary>
			/// Anti-pass back deny?
			/// </summary>
            public bool AntipassbackDeny
	        {
                get
                {
	                // The as-cast yields null for a Granted decision or any other non-Denied
	                // decision, so the property is false in those cases.
	                var deny = Decision as AccessControl.Interfaces.AccessDecision.Denied;
		            // Only the Antipassback deny reason counts. A denial for any other reason also
		            // gives false here.
		            return (deny != null) && (deny.Reason == AccessPointDeniedEventSubType.Antipassback);
                }
	        }
			/// <summary>
			/// Maximum occupancy denied?
			/// </summary>
            public bool MaxOccupancyDeny
            {
                get
                {
                    // The null check in the next line makes this false for any decision that is
                    // not a denial.
                    var deny = Decision as AccessControl.Interfaces.AccessDecision.Denied;
                    // Only the MaximumAreaOccupancy reason counts, so one Denied decision sets at
                    // most one of AntipassbackDeny and MaxOccupancyDeny.
                    return (deny != null) && (deny.Reason == AccessPointDeniedEventSubType.MaximumAreaOccupancy);
                }
            }
			/// <summary>
			/// The first credential
			/// </summary>
			public ICredential Credential => TryGetNthCredential(0);
			/// <summary>
			/// The second credential
			/// </summary>
			public ICredential Credential2 => TryGetNthCredential(1);
			/// <summary>
			/// The third credential
			/// </summary>
			public ICredential EscortCredential1 => TryGetNthCredential(2);
			/// <summary>
			/// The fourth credential
			/// </summary>
			public ICredential EscortCredential2 => TryGetNthCredential(3);
		    /// <summary>
		    /// Is granted?
		    /// </summary>
            public bool IsGranted => Decision is AccessControl.Interfaces.AccessDecision.Granted;
		    /// <summary>
		    /// The timestamp in UTC
		    /// </summary>
		    public override DateTime TimestampUtc => m_timestampUTc;
		    /// <summary>
		    /// Dictionary containing info about the LPR credentials read when faking a credential on a LPR reader.  (fSelectedSeedCredentialType is LPR)
		    /// </summary>
            public Dictionary<string, bool> LprCredentialExactMatch { get; }
		    /// <summary>
		    /// A nullable boolean indicating whether the access request was generated under duress.
		    /// Null if not relevant.
		    /// </summary>
            public bool? UnderDuress { get; }
            /// <summary>
            /// The guid of the cardholder associated to the credential.
            /// </summary>
            public Guid? CardholderId { get; }
            /// <summary>
            /// The authority id of the extension that made the decision.
            /// </summary>
            public string AccessDecisionAuthority { get; }
            /// <summary>
            /// The authentication info from a paired reader
            /// </summary>
            public IEnumerable<KeyValuePair<AccessIdentificationInfo, AccessControl.Interfaces.AccessDecision>> PartyAuthentications { get; }

            /// <summary>
			/// The decision as per Sentinel
			/// </summary> 
			public readonly AccessControl.Interfaces.AccessDecision Decision;
			/// <summary>
			/// All the credentials presented to the reader
			/// </summary>
			public readonly IEnumerable<ICredential> Credentials;
			/// <summary>
			/// The reader unique Identifier at which the decision is made
			/// </summary>
			public readonly string ReaderId;
			/// <summary>
			/// The timestamp in UTC
			/// </summary>
	        private readonly DateTime m_timestampUTc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUTc">Time of decision, in UTC</param>
			/// <param name="decision">Sentinel decision</param>
			/// <param name="credentials">Credentials presented to reader</param>
			/// <param name="readerId">Unique reader Id</param>
			/// <param name="lprCredentialExactMatch">LPR credential info</param>
			/// <param name="underDuress">Under duress</param>
			/// <param name="cardholderId">Guid of the Cardholder</param>
			/// <param name="accessDecisionAuthority">Authority Id of the extension that made the decision</param>
			/// <param name="partyAuthentications">Authentication info from paired reader</param>
			public AccessDecision(
				DateTime timestampUTc,
				AccessControl.Interfaces.AccessDecision decision,
				IEnumerable<ICredential> credentials,
				string readerId,
	            string accessDecisionAuthority,
	            Dictionary<string, bool> lprCredentialExactMatch = null,
				bool? underDuress = null,
                Guid? cardholderId = null,
				IEnumerable<KeyValuePair<AccessIdentificationInfo, AccessControl.Interfaces.AccessDecision>> partyAuthentications = null
			)
			{
				// Every argument is stored as given, with no checks. The dictionary, the
				// credential sequence and the party authentications are kept by reference, so
				// later changes by the caller show through this entry.
				m_timestampUTc = timestampUTc;
				ReaderId = readerId;
				Decision = decision;
				Credentials = credentials;
	            LprCredentialExactMatch = lprCredentialExactMatch;
				UnderDuress = underDuress;
				CardholderId = cardholderId;
				PartyAuthentications = partyAuthentications;
	            AccessDecisionAuthority = accessDecisionAuthority;
			}

			private ICredential TryGetNthCredential(int n)
			{
				// ToArray runs on every call, and each of the four credential properties calls
				// this separately. A lazily built Credentials sequence is therefore enumerated
				// again on each property read. Reading Credential through EscortCredential2 means
				// four full enumerations.
				var credentials = Credentials.ToArray();
				// An index past the end gives null instead of an exception. For example, with two
				// credentials, Credential and Credential2 return items 0 and 1, and both escort
				// properties return null.
				if (credentials.Length <= n)
					return null;

				return credentials[n];
			}
        }

	    /// <summary>
	    /// [EntryDetectionEvent]
	    /// </summary>
        public class EntryDetectionEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// LiveEvent
	        /// </summary>
            public readonly AccessControl.Interfaces.AccessResponses.EntryDetectionEvent LiveEvent;
	        /// <summary>
	        /// ReaderId
	        /// </summary>
            public readonly string ReaderId;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc { get { return m_timestampUtc; } }
            /// <summary>
            /// The timestamp is stored as given. Its DateTimeKind is not checked or converted, so
            /// the caller must supply UTC.
            /// </summary>
            private readonly DateTime m_timestampUtc;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="timestampUtc">The timestamp in UTC</param>
            /// <param name="liveEvent"></param>
            /// <param name="readerId">The reader id</param>
            public EntryDetectionEvent(DateTime timestampUtc, AccessControl.Interfaces.AccessResponses.EntryDetectionEvent liveEvent, string readerId)
            {
                m_timestampUtc = timestampUtc;
                LiveEvent = liveEvent;
                ReaderId = readerId;
            }
        }

	    /// <summary>
	    /// [MaxOccupancyReachedLog]
	    /// </summary>
        public class MaxOccupancyReachedLog : OfflineLogEntry
        {
	        /// <summary>
	        /// The area id
	        /// </summary>
            public readonly Guid AreaId;

	        /// <summary>
	        /// The timestamp in UTC
	        /// </summary>
	        public override DateTime TimestampUtc => m_timestampUtc;
	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="areaId">The area id</param>
			public MaxOccupancyReachedLog(DateTime timestampUtc, Guid areaId)
            {
                m_timestampUtc = timestampUtc;
                AreaId = areaId;
            }
        }

	    /// <summary>
	    /// [MaxOccupancyExceededLog]
	    /// </summary>
        public class MaxOccupancyExceededLog : OfflineLogEntry
        {
	        /// <summary>
	        /// AreaId
	        /// </summary>
            public readonly Guid AreaId;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc { get { return m_timestampUtc; } }
            private readonly DateTime m_timestampUtc;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="timestampUtc">The timestamp in UTC</param>
            /// <param name="areaId">The area id</param>
            public MaxOccupancyExceededLog(DateTime timestampUtc, Guid areaId)
            {
                m_timestampUtc = timestampUtc;
                AreaId = areaId;
            }
        }

	    /// <summary>
	    /// [BelowMaxOccupancyOccurredLog]
	    /// </summary>
        public class BelowMaxOccupancyOccurredLog : OfflineLogEntry
        {
	        /// <summary>
	        /// The area id
	        /// </summary>
            public readonly Guid AreaId;

			/// <summary>
			/// The timestamp in UTC
			/// </summary>
			public override DateTime TimestampUtc { get { return m_timestampUtc; } }
            private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="areaId">The area id</param>
			public BelowMaxOccupancyOccurredLog(DateTime timestampUtc, Guid areaId)
            {
                m_timestampUtc = timestampUtc;
                AreaId = areaId;
            }
        }

	    /// <summary>
	    /// [SoftAntipassbackOccuredLog]
	    /// </summary>
        public class SoftAntipassbackOccuredLog : OfflineLogEntry
        {
	        /// <summary>
	        /// Door guid
	        /// </summary>
            public readonly Guid IdDoor;

	        /// <summary>
	        /// AccessPointSide
	        /// </summary>
            public readonly AccessPointSide Side;

	        /// <summary>
	        /// IdCardholder
	        /// </summary>
            public readonly Guid IdCardholder;

            /// <summary>
            /// Credential
            /// </summary>
            public readonly ICredential Credential;

			/// <summary>
			/// The timestamp in UTC
			/// </summary>
			public override DateTime TimestampUtc { get { return m_timestampUtc; } }
            private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="idCardholder">The cardholder's unique id</param>
			/// <param name="idDoor">The id of the door where the antipassback detect</param>
			/// <param name="side">The side of the door where the anitpassback occured</param>
			/// <param name="credential">The credential that was used (could be a blank one (Card Number = 0) if no card)</param>
			public SoftAntipassbackOccuredLog(DateTime timestampUtc, Guid idCardholder, Guid idDoor, AccessPointSide side, ICredential credential)
            {
                // The credential may be a blank one when no card was presented, so do not rely on
                // it being null in that case.
                m_timestampUtc = timestampUtc;
                IdCardholder = idCardholder;
                IdDoor = idDoor;
                Side = side;
                Credential = credential;
            }
        }

	    /// <summary>
	    /// [SupervisorInReportedLog]
	    /// </summary>
        public class SupervisorInReportedLog : OfflineLogEntry
        {
	        /// <summary>
	        /// Reader unique id
	        /// </summary>
            public readonly string ReaderUniqueId;

	        /// <summary>
	        /// Output unique id
	        /// </summary>
            public readonly string OutputUniqueId;

	        /// <summary>
	        /// Cardholder unique id
	        /// </summary>
            public readonly Guid IdCardholder;

	        /// <summary>
	        /// Area unique id
	        /// </summary>
            public readonly Guid IdArea;

	        /// <summary>
	        /// Activation type
	        /// </summary>
            public ExtensionEvent.SupervisorInActivationType ActivationType;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="readerUniqueId">The authorization reader unique identifer</param>
			/// <param name="outputUniqueId">The supervisor in output unique identifier</param>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="idCardholder">The cardholder's unique id</param>
			/// <param name="idArea">The id of the supervised area</param>
			/// <param name="activationType">The activation type</param>
			public SupervisorInReportedLog(string readerUniqueId, string outputUniqueId, DateTime timestampUtc, Guid idCardholder, Guid idArea, ExtensionEvent.SupervisorInActivationType activationType)
            {
                ReaderUniqueId = readerUniqueId;
                OutputUniqueId = outputUniqueId;
                m_timestampUtc = timestampUtc;
                IdCardholder = idCardholder;
                IdArea = idArea;
                // ActivationType is a public non-readonly field and can be reassigned after
                // construction.
                ActivationType = activationType;
            }
        }

	    /// <summary>
	    /// [DuressPinEnteredLog]
	    /// </summary>
		public class DuressPinEnteredLog : OfflineLogEntry
		{
	        /// <summary>
	        /// Cardholder unique id
	        /// </summary>
			public readonly Guid CardholderId;

	        /// <summary>
	        /// Reader unique id
	        /// </summary>
			public readonly string ReaderUniqueId;

			/// <summary>
			/// The timestamp in UTC
			/// </summary>
			public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerUniqueId">The authorization reader unique identifer</param>
			/// <param name="cardholderId">The cardholder's unique id</param>
			public DuressPinEnteredLog(DateTime timestampUtc, string readerUniqueId, Guid cardholderId)
			{
				m_timestampUtc = timestampUtc;
				CardholderId = cardholderId;
				ReaderUniqueId = readerUniqueId;
			}
		}

	    /// <summary>
	    /// [DoubleBadgeOn]
	    /// </summary>
        public class DoubleBadgeOn : OfflineLogEntry
        {
	        /// <summary>
	        /// Cardholder unique id
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// The credential id
	        /// </summary>
            public readonly ICredential CredentialId;

	        /// <summary>
	        /// Reader unique id
	        /// </summary>
            public readonly string ReaderUniqueId;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerUniqueId">The authorization reader unique identifer</param>
			/// <param name="cardholderId">The cardholder's unique id</param>
			/// <param name="credentialId">The credential id</param>
			public DoubleBadgeOn(DateTime timestampUtc, string readerUniqueId, Guid cardholderId, ICredential credentialId)
            {
                // CredentialId holds a full credential object, not an id value.
                m_timestampUtc = timestampUtc;
                CardholderId = cardholderId;
                CredentialId = credentialId;
                ReaderUniqueId = readerUniqueId;
            }
        }

	    /// <summary>
	    /// [DoubleBadgeOff]
	    /// </summary>
        public class DoubleBadgeOff : OfflineLogEntry
        {
	        /// <summary>
	        /// Cardholder unique id
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// Credential unique id
	        /// </summary>
            public readonly ICredential CredentialId;

	        /// <summary>
	        /// Reader unique id
	        /// </summary>
            public readonly string ReaderUniqueId;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerUniqueId">The authorization reader unique identifier</param>
			/// <param name="cardholderId">The cardholder's unique id</param>
			/// <param name="credentialId">The credential id</param>
			public DoubleBadgeOff(DateTime timestampUtc, string readerUniqueId, Guid cardholderId, ICredential credentialId)
            {
                m_timestampUtc = timestampUtc;
                CardholderId = cardholderId;
                CredentialId = credentialId;
                ReaderUniqueId = readerUniqueId;
            }
        }
	    /// <summary>
	    /// [RelayStateChangeUpdate]
	    /// </summary>
        public class RelayStateChangeUpdate : OfflineLogEntry
        {
	        /// <summary>
	        /// IsActive
	        /// </summary>
            public readonly bool IsActive;

	        /// <summary>
	        /// OutputUniqueID
	        /// </summary>
            public readonly string OutputUniqueID;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="outputUniqueId">The output unique id of the output that changed state</param>
			/// <param name="isActive">Is the output active</param>
			public RelayStateChangeUpdate(DateTime timestampUtc, string outputUniqueId, bool isActive)
            {
                m_timestampUtc = timestampUtc;
                OutputUniqueID = outputUniqueId;
                IsActive = isActive;
            }
        }

		/// <summary>
		/// [MissingTailEscortEvent]
		/// </summary>
		public class MissingTailEscortEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// ReaderId
	        /// </summary>
            public readonly string ReaderUniqueId;

	        /// <summary>
	        /// Cardholder guid
	        /// </summary>
            public readonly Guid CardholderId;

		    /// <summary>
		    /// The timestamp in UTC
		    /// </summary>
		    public override DateTime TimestampUtc => m_timestampUtc;
		    private readonly DateTime m_timestampUtc;

		    /// <summary>
		    /// Constructor
		    /// </summary>
		    /// <param name="timestampUtc">The timestamp in UTC</param>
		    /// <param name="readerId">The authorization reader unique identifier</param>
		    /// <param name="cardholderId">The cardholder's unique id</param>
		    public MissingTailEscortEvent(DateTime timestampUtc, string readerId, Guid cardholderId)
            {
                m_timestampUtc = timestampUtc;
                ReaderUniqueId = readerId;
                CardholderId = cardholderId;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The timestamp has no format here, so it is rendered in the current culture's
                // default DateTime pattern.
                return $"MissingTailEscortEvent DeviceUniqueId {{{ReaderUniqueId}}}, CardholderId {{{CardholderId}}}, TimeStampUtc {{{m_timestampUtc}}}";
            }
        }

		/// <summary>
		/// [VisitorGoneAstrayEvent]
		/// </summary>
		public class VisitorGoneAstrayEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// ReaderId
	        /// </summary>
            public readonly string ReaderUniqueId;

	        /// <summary>
	        /// Cardholder unique id
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// The timestamp in UTC
	        /// </summary>
	        public override DateTime TimestampUtc => m_timestampUtc;
	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerId">The authorization reader unique identifier</param>
			/// <param name="cardholderId">The cardholder's unique id</param>
			public VisitorGoneAstrayEvent(DateTime timestampUtc, string readerId, Guid cardholderId)
            {
                m_timestampUtc = timestampUtc;
                ReaderUniqueId = readerId;
                CardholderId = cardholderId;
            }
            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The timestamp is formatted by the current culture, as in MissingTailEscortEvent.
                return $"VisitorGoneAstrayEvent DeviceUniqueId {{{ReaderUniqueId}}}, CardholderId {{{CardholderId}}}, TimeStampUtc {{{m_timestampUtc}}}";
            }
        }

	    /// <summary>
	    /// [RaiseAutoUnlockEvent]
	    /// </summary>
        public class RaiseAutoUnlockEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// The device unique id
	        /// </summary>
            public readonly string DeviceUniqueId;

            /// <summary>
            /// The type
            /// </summary>
            public readonly AutoUnlockEventType EventType;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;
	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="deviceId">The device unique id</param>
			/// <param name="eventType">Auto unlock event type</param>
			public RaiseAutoUnlockEvent(DateTime timestampUtc, string deviceId, AutoUnlockEventType eventType)
            {
                m_timestampUtc = timestampUtc;
                DeviceUniqueId = deviceId;
                EventType = eventType;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // EventType prints as its enum member name, or as the number if no member matches.
                return $"RaiseAutoUnlockEvent DeviceUniqueId {{{DeviceUniqueId}}}, EventType {{{EventType}}}, TimeStampUtc {{{m_timestampUtc}}}";
            }
        }

	    /// <summary>
	    /// [IdentityValidationRequested]
	    /// </summary>
        public class IdentityValidationRequested : OfflineLogEntry
        {
	        /// <summary>
	        /// The reader unique id
	        /// </summary>
            public readonly string ReaderUniqueId;

	        /// <summary>
	        /// Cardholder unique id
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// The area id
	        /// </summary>
            public readonly Guid AreaId;

	        /// <summary>
	        /// The door id
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// BiometricScore
	        /// </summary>
            public readonly double? BiometricScore;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;
	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerUniqueId">The reader unique id</param>
			/// <param name="cardholderId">The cardholder that match the credential</param>
			/// <param name="areaId">The area that contains the readerUniqueId</param>
			/// <param name="doorId">The door that contains the readerUniqueId</param>
			/// <param name="biometricScore">The face template quality scored by the access point.</param>
			public IdentityValidationRequested(
                DateTime timestampUtc, 
                string readerUniqueId, 
                Guid cardholderId, 
                Guid areaId, 
                Guid doorId, 
                double? biometricScore)
            {
                // BiometricScore is nullable, and a null value prints as empty text in ToString.
                m_timestampUtc = timestampUtc;
                ReaderUniqueId = readerUniqueId;
                CardholderId = cardholderId;
                AreaId = areaId;
                DoorId = doorId;
                BiometricScore = biometricScore;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Neither this class nor OfflineLogEntry overrides ToString, so base.ToString()
                // gives the full type name. The "o" format prints the timestamp as round-trip ISO
                // 8601, including its DateTimeKind.
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, DoorId: {DoorId}, BiometricScore: {BiometricScore}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [IdentityValidationSucceeded]
	    /// </summary>
        public class IdentityValidationSucceeded : OfflineLogEntry
        {
	        /// <summary>
	        /// ReadUniqueId
	        /// </summary>
            public readonly string ReaderUniqueId;

	        /// <summary>
	        /// The cardholder unique id
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// Area unique id
	        /// </summary>
            public readonly Guid AreaId;

	        /// <summary>
	        /// Door unique id
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// IdentityValidationSucceededEventSubType
	        /// </summary>
            public readonly IdentityValidationSucceededEventSubType Reason;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;
	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerUniqueId">The reader unique id</param>
			/// <param name="cardholderId">Cardholder unique id</param>
			/// <param name="areaId">The Area that contains readerUniqueId</param>
			/// <param name="doorId">The Door that contains readerUniqueId</param>
			/// <param name="reason">Identity validation was succeeded</param>
			public IdentityValidationSucceeded(
                DateTime timestampUtc, 
                string readerUniqueId,
                Guid cardholderId,
                Guid areaId,
                Guid doorId,
                IdentityValidationSucceededEventSubType reason)
            {
                m_timestampUtc = timestampUtc;
                ReaderUniqueId = readerUniqueId;
                CardholderId = cardholderId;
                AreaId = areaId;
                DoorId = doorId;
                Reason = reason;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, DoorId: {DoorId}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [IdentityValidationFailed]
	    /// </summary>
        public class IdentityValidationFailed : OfflineLogEntry
        {
	        /// <summary>
	        /// ReadUniqueId
	        /// </summary>
            public readonly string ReaderUniqueId;

	        /// <summary>
	        /// The cardholder unique id
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// Area unique id
	        /// </summary>
            public readonly Guid AreaId;

	        /// <summary>
	        /// Door unique id
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// IdentityValidationFailedEventSubType
	        /// </summary>
            public readonly IdentityValidationFailedEventSubType Reason;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;
	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="readerUniqueId">The reader unique id</param>
			/// <param name="cardholderId">Cardholder unique id</param>
			/// <param name="areaId">The Area that contains readerUniqueId</param>
			/// <param name="doorId">The Door that contains readerUniqueId</param>
			/// <param name="reason">The reason for the failure</param>
			public IdentityValidationFailed(
                DateTime timestampUtc, 
                string readerUniqueId,
                Guid cardholderId,
                Guid areaId,
                Guid doorId,
                IdentityValidationFailedEventSubType reason)
            {
                m_timestampUtc = timestampUtc;
                ReaderUniqueId = readerUniqueId;
                CardholderId = cardholderId;
                AreaId = areaId;
                DoorId = doorId;
                Reason = reason;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, DoorId: {DoorId}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [SinglePersonCheckFailed]
	    /// </summary>
        public class SinglePersonCheckFailed : OfflineLogEntry
        {
	        /// <summary>
	        /// AreaId
	        /// </summary>
            public readonly Guid AreaId;

	        /// <summary>
	        /// CardholderId
	        /// </summary>
            public readonly Guid CardholderId;

	        /// <summary>
	        /// SinglePersonCheckFailedEventSubType
	        /// </summary>
            public readonly SinglePersonCheckFailedEventSubType Reason;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestap in UTC</param>
			/// <param name="cardholderId">The Id of the cardholder</param>
			/// <param name="areaId">The id of the area</param>
			/// <param name="reason">The reason the event is being raised</param>
			public SinglePersonCheckFailed(DateTime timestampUtc, Guid cardholderId, Guid areaId,
				SinglePersonCheckFailedEventSubType reason)
            {
                m_timestampUtc = timestampUtc;
                CardholderId = cardholderId;
                AreaId = areaId;
                Reason = reason;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return
                    $"{base.ToString()}, CardholderId: {CardholderId}, AreaId: {AreaId}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [EmergencyDoorRex]
	    /// </summary>
        public class EmergencyDoorRex : OfflineLogEntry
        {
	        /// <summary>
	        /// Door unique id
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// ReleaseDelayTimeExpiresAtUtc
	        /// </summary>
            public readonly DateTime ReleaseDelayTimeExpiresAtUtc;

	        /// <summary>
	        /// MaxUnlockTimeExpiresAtUtc
	        /// </summary>
            public readonly DateTime MaxUnlockTimeExpiresAtUtc;

	        /// <summary>
	        /// OperatorExtensionsRemaining
	        /// </summary>
            public readonly int OperatorExtensionsRemaining;

	        /// <summary>
	        /// KeepAliveIntervalInSeconds
	        /// </summary>
            public readonly int KeepAliveIntervalInSeconds;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="doorId">The Door involved</param>
			/// <param name="releaseDelayTimeExpiresAtUtc">The time at which the release delay expires</param>
			/// <param name="maxUnlockTimeExpiresAtUtc">The time at which the max unlock time expires</param>
			/// <param name="operatorExtensionsRemaining">The number of extensions remaining</param>
			/// <param name="keepAliveIntervalInSeconds">The amount of time between periodic releases</param>
			public EmergencyDoorRex(DateTime timestampUtc, Guid doorId, DateTime releaseDelayTimeExpiresAtUtc,
				DateTime maxUnlockTimeExpiresAtUtc, int operatorExtensionsRemaining, int keepAliveIntervalInSeconds)
            {
                // The expiry times and counts are stored as given. No ordering between the
                // timestamp and the expiry times is enforced.
                m_timestampUtc = timestampUtc;
                DoorId = doorId;
                ReleaseDelayTimeExpiresAtUtc = releaseDelayTimeExpiresAtUtc;
                MaxUnlockTimeExpiresAtUtc = maxUnlockTimeExpiresAtUtc;
                OperatorExtensionsRemaining = operatorExtensionsRemaining;
                KeepAliveIntervalInSeconds = keepAliveIntervalInSeconds;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Only TimestampUtc uses the "o" format. The two expiry times go through the
                // default DateTime format, which depends on the current culture.
                return
                    $"{base.ToString()}, DoorId: {DoorId}, ReleaseDelayTimeExpiresAtUtc: {ReleaseDelayTimeExpiresAtUtc}, MaxUnlockTimeExpiresAtUtc: {MaxUnlockTimeExpiresAtUtc}, OperatorExtensionsRemaining: {OperatorExtensionsRemaining}, KeepAliveIntervalInSeconds: {KeepAliveIntervalInSeconds}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [EmergencyDoorUnlockPostponed]
	    /// </summary>
        public class EmergencyDoorUnlockPostponed : OfflineLogEntry
        {
	        /// <summary>
	        /// DoorId
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// UnlockPostponeExpiresAtUtc
	        /// </summary>
            public readonly DateTime UnlockPostponeExpiresAtUtc;

	        /// <summary>
	        /// NextPossibleExtensionAtUtc
	        /// </summary>
            public readonly DateTime? NextPossibleExtensionAtUtc;

	        /// <summary>
	        /// OperatorExtensionsRemaining
	        /// </summary>
            public readonly int OperatorExtensionsRemaining;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="doorId">The Door involved</param>
			/// <param name="unlockPostponeExpiresAtUtc">The time at which the unlock time expires</param>
			/// <param name="nextPossibleExtensionAtUtc">The time at which the next defer can be requested</param>
			/// <param name="operatorExtensionsRemaining">The number of remaining extensions</param>
			public EmergencyDoorUnlockPostponed(DateTime timestampUtc, Guid doorId, DateTime unlockPostponeExpiresAtUtc,
				DateTime? nextPossibleExtensionAtUtc, int operatorExtensionsRemaining)
            {
                // NextPossibleExtensionAtUtc may be null. The remaining-extensions count is stored
                // without a range check.
                m_timestampUtc = timestampUtc;
                DoorId = doorId;
                UnlockPostponeExpiresAtUtc = unlockPostponeExpiresAtUtc;
                NextPossibleExtensionAtUtc = nextPossibleExtensionAtUtc;
                OperatorExtensionsRemaining = operatorExtensionsRemaining;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // NextPossibleExtensionAtUtc is nullable, and when it has no value it prints as
                // empty text.
                return
                    $"{base.ToString()}, DoorId: {DoorId}, UnlockPostponeExpiresAtUtc: {UnlockPostponeExpiresAtUtc}, NextPossibleExtensionAtUtc: {NextPossibleExtensionAtUtc}, OperatorExtensionsRemaining: {OperatorExtensionsRemaining}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [EmergencyDoorUnlocked]
	    /// </summary>
        public class EmergencyDoorUnlocked : OfflineLogEntry
        {
	        /// <summary>
	        /// DoorId
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// AutoResetAtUtc
	        /// </summary>
            public readonly DateTime? AutoResetAtUtc;

	        /// <summary>
	        /// EmergencyDoorUnlockedEventSubType
	        /// </summary>
            public readonly EmergencyDoorUnlockedEventSubType Reason;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="doorId">The Door involved</param>
			/// <param name="autoResetAtUtc">The time at which the emergency reset will happen on its own (maybe null)</param>
			/// <param name="reason">The reason the event is being raised</param>
			public EmergencyDoorUnlocked(DateTime timestampUtc, Guid doorId, DateTime? autoResetAtUtc,
				EmergencyDoorUnlockedEventSubType reason)
            {
                m_timestampUtc = timestampUtc;
                DoorId = doorId;
                AutoResetAtUtc = autoResetAtUtc;
                Reason = reason;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // AutoResetAtUtc prints empty when it is null, which happens when no automatic
                // reset is scheduled.
                return
                    $"{base.ToString()}, DoorId: {DoorId}, AutoResetAtUtc: {AutoResetAtUtc}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [EmergencyDoorReset]
	    /// </summary>
        public class EmergencyDoorReset : OfflineLogEntry
        {
	        /// <summary>
	        /// DoorId
	        /// </summary>
            public readonly Guid DoorId;

	        /// <summary>
	        /// EmergencyDoorResetEventSubType
	        /// </summary>
            public readonly EmergencyDoorResetEventSubType Origin;

            /// <summary>
            /// The timestamp in UTC
            /// </summary>
            public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="doorId">The Door involved</param>
			/// <param name="origin">The reason the event is being raised</param>
			public EmergencyDoorReset(DateTime timestampUtc, Guid doorId, EmergencyDoorResetEventSubType origin)
            {
                m_timestampUtc = timestampUtc;
                DoorId = doorId;
                Origin = origin;
            }

            /// <summary>
            /// String representation of this object.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return $"{base.ToString()}, DoorId: {DoorId}, Origin: {Origin}, TimestampUtc: {TimestampUtc:o}";
            }
        }

	    /// <summary>
	    /// [DoorTestFailed]
	    /// </summary>
		public class DoorTestFailed : OfflineLogEntry
		{
	        /// <summary>
	        /// DoorId
	        /// </summary>
	        public Guid DoorId { get; }

	        /// <summary>
	        /// DoorTestFailedEventSubType
	        /// </summary>
	        public DoorTestFailedEventSubType Reason { get; }

	        /// <summary>
	        /// ErrorMessage
	        /// </summary>
	        public string ErrorMessage { get; }

	        /// <summary>
	        /// Mode
	        /// </summary>
	        public int Mode { get; }

	        /// <summary>
	        /// The timestamp in UTC
	        /// </summary>
	        public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="doorId">The Door involved</param>
			/// <param name="reason">The reason the event was raised</param>
			/// <param name="errorMessage">The error message to show to the user</param>
			/// <param name="mode">the mode in which the door was running (0 = plain, 1 = entry request, 2 = exit request, 3 = entry & exit request)</param>
			public DoorTestFailed(DateTime timestampUtc, Guid doorId, DoorTestFailedEventSubType reason,
				string errorMessage, int mode)
			{
				m_timestampUtc = timestampUtc;
				DoorId = doorId;
				Reason = reason;
				ErrorMessage = errorMessage;
				// Mode is stored as a bare int. The constructor documentation lists 0 to 3, but no
				// range is enforced.
				Mode = mode;
			}

			/// <summary>
			/// String representation of this object.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				return
					$"{base.ToString()}, DoorId: {DoorId}, Reason: {Reason}, ErrorMessage: {ErrorMessage}, TimestampUtc: {TimestampUtc:o}";
			}
		}

	    /// <summary>
	    /// [DoorTestSucceeded]
	    /// </summary>
		public class DoorTestSucceeded : OfflineLogEntry
		{
	        /// <summary>
	        /// DoorId
	        /// </summary>
	        public Guid DoorId { get; set; }

	        /// <summary>
	        /// Mode
	        /// </summary>
	        public int Mode { get; set; }

	        /// <summary>
	        /// The timestamp in UTC
	        /// </summary>
	        public override DateTime TimestampUtc => m_timestampUtc;

	        private readonly DateTime m_timestampUtc;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="doorId">The Door involved</param>
			/// <param name="mode">the mode in which the door was running (0 = plain, 1 = entry request, 2 = exit request, 3 = entry & exit request)</param>
			public DoorTestSucceeded(DateTime timestampUtc, Guid doorId, int mode)
			{
				m_timestampUtc = timestampUtc;
				// DoorId and Mode have public setters, unlike the read-only timestamp.
				DoorId = doorId;
				Mode = mode;
			}

			/// <summary>
			/// String representation of this object.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				return $"{base.ToString()}, DoorId: {DoorId}, TimestampUtc: {TimestampUtc:o}";
			}
		}

		#region ZoneEvent
		/// <summary>
		/// [ZoneEvent]
		/// </summary>
		public class ZoneEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// The zone id
	        /// </summary>
	        public readonly Guid GuidZone;

	        /// <summary>
	        /// The field is private, and the nested zone event classes read it directly in ToString
	        /// for the same reason as above.
	        /// </summary>
	        private readonly DateTime m_eventTimestamp;
	        /// <summary>
	        /// The timestamp in UTC
	        /// </summary>
	        public override DateTime TimestampUtc => m_eventTimestamp;

	        /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="timestampUtc">The timestamp in UTC</param>
            /// <param name="idZone">The Zone id</param>
			public ZoneEvent(DateTime timestampUtc, Guid idZone)
            {
                // The zone id and timestamp are set here, before any derived constructor body
                // runs.
                GuidZone = idZone;
                m_eventTimestamp = timestampUtc;
            }

	        /// <summary>
	        /// [ZoneEventRaised]
	        /// </summary>
            public class ZoneEventRaised : ZoneEvent
            {
	            /// <summary>
	            /// The event id.
	            /// </summary>
                public readonly int EventId;

	            /// <summary>
	            /// The unit id
	            /// </summary>
                public readonly Guid IdUnit;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // Enum.GetName returns null when EventId matches no member of EventType. The
                    // braces then print empty, and the number itself is not shown.
                    var eventName = Enum.GetName(typeof(EventType), EventId);
                    // A doubled brace in an interpolated string is a literal brace. So
                    // "{{{GuidZone}}}" prints the value inside one pair of braces, such as
                    // "GuidZone: {…}".
                    return $"ZoneEvent EventId: {{{eventName}}}, GuidZone: {{{GuidZone}}}, IdUnit: {{{IdUnit}}}, TimeStampUtc {{{m_eventTimestamp}}}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="idZone">The Zone id</param>
				/// <param name="idUnit">The Unit id</param>
				/// <param name="eventId">The event id that happened.</param>
				public ZoneEventRaised(DateTime timestampUtc, Guid idZone, Guid idUnit, int eventId) :
                    base(timestampUtc, idZone)
                {
                    // The base constructor has already set the zone id and timestamp by the time
                    // these assignments run.
                    IdUnit = idUnit;
                    EventId = eventId;
                }
            }

	        /// <summary>
	        /// [ZoneStateUpdateEvent]
	        /// </summary>
            public class ZoneStateUpdateEvent : ZoneEvent
            {
	            /// <summary>
	            /// The zone state
	            /// </summary>
                public readonly ZoneState ZoneState;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // This text includes neither the timestamp nor the type name.
                    return $"ZoneState ZoneGuid: {GuidZone}, ZoneState: {ZoneState}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="idZone">The Zone id</param>
				/// <param name="zoneState">The current zone state</param>
				public ZoneStateUpdateEvent(DateTime timestampUtc, Guid idZone, ZoneState zoneState) :
                    base(timestampUtc, idZone)
                {
                    ZoneState = zoneState;
                }
            }

	        /// <summary>
	        /// [ZoneArmingUpdateEvent]
	        /// </summary>
            public class ZoneArmingUpdateEvent : ZoneEvent
            {
	            /// <summary>
	            /// ZoneArmingState
	            /// </summary>
                public readonly ZoneArmingState ZoneArmingState;

	            /// <summary>
	            /// String representation of this object.
	            /// </summary>
	            /// <returns></returns>
	            public override string ToString()
                {
                    return $"ZoneArmingState ZoneGuid: {GuidZone}, ZoneArmingState: {ZoneArmingState}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="idZone">Zone unique id</param>
				/// <param name="zoneArmingState">The zone arming state</param>
				public ZoneArmingUpdateEvent(DateTime timestampUtc, Guid idZone, ZoneArmingState zoneArmingState) :
                    base(timestampUtc, idZone)
                {
                    ZoneArmingState = zoneArmingState;
                }
            }

	        /// <summary>
	        /// [ZoneMaintenanceModeChange]
	        /// </summary>
            public class ZoneMaintenanceModeChange : ZoneEvent
            {
	            /// <summary>
	            /// InMaintenance
	            /// </summary>
                public readonly bool InMaintenance;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"ZoneMaintenanceModeChange ZoneGuid: {GuidZone}, InMaintenance: {InMaintenance}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="idZone">Zone unique id</param>
				/// <param name="inMaintenance">Zone in maintenance?</param>
				public ZoneMaintenanceModeChange(DateTime timestampUtc, Guid idZone, bool inMaintenance) :
                    base(timestampUtc, idZone)
                {
                    InMaintenance = inMaintenance;
                }
            }
        }
		#endregion

        /// <summary>
        /// [CustomEvent]
        /// </summary>
        public class CustomEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// EventName
	        /// </summary>
            public readonly string EventName;

	        /// <summary>
	        /// SourceEntity
	        /// </summary>
	        public readonly Guid SourceEntity;

	        /// <summary>
	        /// EventTimestamp
	        /// </summary>
	        public readonly DateTime EventTimestamp;

	        /// <summary>
	        /// Message
	        /// </summary>
	        public readonly string Message;

	        /// <summary>
	        /// The timestamp in UTC
	        /// </summary>
	        public override DateTime TimestampUtc => EventTimestamp;

	        /// <summary>
	        /// Constructor
	        /// </summary>
	        /// <param name="timestampUtc">The timestamp in UTC</param>
	        /// <param name="sourceEntity">The source entity</param>
	        /// <param name="eventName">The name of the custom event</param>
	        /// <param name="message">The message contained by the custom event</param>
	        public CustomEvent(DateTime timestampUtc, Guid sourceEntity, string eventName, string message)
            {
                SourceEntity = sourceEntity;
                // The same value is exposed both as the public EventTimestamp field and through
                // TimestampUtc.
                EventTimestamp = timestampUtc;
                EventName = eventName;
                Message = message;
            }
        }

        #region UnitEvent
        /// <summary>
        /// [UnitEvent]
        /// </summary>
        public class UnitEvent : OfflineLogEntry
        {
	        /// <summary>
	        /// The unit Serial
	        /// </summary>
	        public readonly string UnitSerial;
	        /// <summary>
	        /// The field is private, but the nested event classes read it in their ToString
	        /// methods. A nested type may use the private members of the type that encloses it.
	        /// </summary>
	        private readonly DateTime m_eventTimestamp;
				/// <summary>
				/// The timestamp in UTC
				/// </summary>
				public override DateTime TimestampUtc => m_eventTimestamp;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="timestampUtc">The timestamp in UTC</param>
			/// <param name="unitSerial">The unit serial</param>
			public UnitEvent(DateTime timestampUtc, string unitSerial)
            {
                // The serial and timestamp are set here first, and every nested unit event passes
                // its values through this constructor.
                UnitSerial = unitSerial;
                m_eventTimestamp = timestampUtc;
            }

	        /// <summary>
	        /// [FirmwareUpgradeSucceeded]
	        /// </summary>
            public class FirmwareUpgradeSucceeded : UnitEvent
            {
	            /// <summary>
	            /// NewVersion
	            /// </summary>
	            public readonly string NewVersion;

	            /// <summary>
	            /// OldVersion
	            /// </summary>
	            public readonly string OldVersion;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"FirmwareUpgradeSucceeded Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}, NewVersion: {NewVersion}, OldVersion: {OldVersion}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="unitSerial">Unit serial</param>
				/// <param name="newVersion">Firmware version to which the unit has been updated</param>
				/// <param name="oldVersion">Firmware version the unit was before the update</param>
				public FirmwareUpgradeSucceeded(DateTime timestampUtc, string unitSerial, string newVersion, string oldVersion) : base(timestampUtc, unitSerial)
                {
                    // Both version strings are kept as given, and either may be null.
                    NewVersion = newVersion;
                    OldVersion = oldVersion;
                }
            }

	        /// <summary>
	        /// [FirmwareUpgradeFailed]
	        /// </summary>
            public class FirmwareUpgradeFailed : UnitEvent
            {
	            /// <summary>
	            /// Reason
	            /// </summary>
	            public readonly string Reason;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"FirmwareUpgradeFailed Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">Event timestamp</param>
				/// <param name="unitSerial">Unit serial</param>
				/// <param name="reason">Reason for failure</param>
				public FirmwareUpgradeFailed(DateTime timestampUtc, string unitSerial, string reason) : base(timestampUtc, unitSerial)
                {
                    Reason = reason;
                }
            }

			#region Interface

	        /// <summary>
	        /// [InterfaceFirmwareUpgradeStarted]
	        /// </summary>
            public class InterfaceFirmwareUpgradeStarted : UnitEvent
            {
	            /// <summary>
	            /// The interface unique id
	            /// </summary>
	            public readonly string InterfaceUniqueId;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"InterfaceFirmwareUpgradeStarted Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}, InterfaceUniqueId: {InterfaceUniqueId}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="interfaceUniqueId">Id of the component that updated its firmware version</param>
				/// <param name="timestampUtc">Event timestamp</param>
				/// <param name="unitSerial">Unit serial</param>
				public InterfaceFirmwareUpgradeStarted(string interfaceUniqueId, DateTime timestampUtc, string unitSerial) : base(timestampUtc, unitSerial)
                {
                    InterfaceUniqueId = interfaceUniqueId;
                }
            }

	        /// <summary>
	        /// [InterfaceFirmwareUpgradeSucceeded]
	        /// </summary>
            public class InterfaceFirmwareUpgradeSucceeded : UnitEvent
            {
	            /// <summary>
	            /// The interface unique id
	            /// </summary>
	            public readonly string InterfaceUniqueId;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"InterfaceFirmwareUpgradeSucceeded Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}, InterfaceUniqueId: {InterfaceUniqueId}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="interfaceUniqueId">Id of the component that updated its firmware version</param>
				/// <param name="timestampUtc">Event timestamp</param>
				/// <param name="unitSerial">Unit serial</param>
				public InterfaceFirmwareUpgradeSucceeded(string interfaceUniqueId, DateTime timestampUtc, string unitSerial) : base(timestampUtc, unitSerial)
                {
                    InterfaceUniqueId = interfaceUniqueId;
                }
            }

	        /// <summary>
	        /// [InterfaceFirmwareUpgradeFailed]
	        /// </summary>
            public class InterfaceFirmwareUpgradeFailed : UnitEvent
            {
	            /// <summary>
	            /// The interface unique id
	            /// </summary>
	            public readonly string InterfaceUniqueId;

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"InterfaceFirmwareUpgradeFailed Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}, InterfaceUniqueId: {InterfaceUniqueId}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="interfaceUniqueId">Id of the component that updated its firmware version</param>
				/// <param name="timestampUtc">Event timestamp</param>
				/// <param name="unitSerial">Unit serial</param>
				public InterfaceFirmwareUpgradeFailed(string interfaceUniqueId, DateTime timestampUtc, string unitSerial) : base(timestampUtc, unitSerial)
                {
                    InterfaceUniqueId = interfaceUniqueId;
                }
            }

			#endregion

			/// <summary>
			/// [UnitRestarted]
			/// </summary>
			public class UnitRestarted : UnitEvent
            {

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return $"UnitRestarted Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="unitSerial">The unit serial</param>
				public UnitRestarted(DateTime timestampUtc, string unitSerial) : base(timestampUtc, unitSerial) { }
            }

	        /// <summary>
	        /// [InterfaceConnectivityChanged]
	        /// </summary>
            public class InterfaceConnectivityChanged : UnitEvent
            {
	            /// <summary>
	            /// IsConnected
	            /// </summary>
                public bool IsConnected { get; set; }

	            /// <summary>
	            /// The device unique id
	            /// </summary>
	            public string UniqueId { get; set; }

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    return
                        $"InterfaceConnectivityChanged on Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}, Connected: {IsConnected}, UniqueId: {UniqueId}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="unitSerial">The unit serial</param>
				/// <param name="isConnected">Is connected ?</param>
				/// <param name="uniqueId">The device unique id</param>
				public InterfaceConnectivityChanged(DateTime timestampUtc, string unitSerial, bool isConnected, string uniqueId) : base(timestampUtc, unitSerial)
                {
                    // IsConnected and UniqueId have public setters, so they can change after
                    // construction, while the timestamp and unit serial cannot.
                    IsConnected = isConnected;
                    UniqueId = uniqueId;
                }
            }

	        /// <summary>
	        /// [OfflineDoorEvent]
	        /// </summary>
            public class OfflineDoorEvent : UnitEvent
            {
	            /// <summary>
	            /// DoorId
	            /// </summary>
	            public Guid DoorId { get; }

	            /// <summary>
	            /// EventType
	            /// </summary>
	            public OSSEventType EventType { get; }

	            /// <summary>
	            /// EventSubType
	            /// </summary>
	            public int EventSubType { get; }

	            /// <summary>
	            /// Credential
	            /// </summary>
	            public ICredential Credential { get; }

	            /// <summary>
	            /// Cardholder
	            /// </summary>
	            public Guid Cardholder { get; }

	            /// <summary>
	            /// Tag
	            /// </summary>
	            public int Tag { get; }

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // UnitEvent does not override ToString, so base.ToString() is the full type
                    // name. When Credential is null, the null-conditional makes that part print
                    // empty instead of throwing.
                    return
                        $"{base.ToString()}, DoorId: {DoorId}, EventType: {EventType}, EventSubType: {EventSubType}, Cardholder: {Cardholder} Credential: {Credential?.DebugString}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="unitSerial">The unit serial</param>
				/// <param name="doorId">The Door involved</param>
				/// <param name="eventType">The type of event being raised</param>
				/// <param name="eventSubType">The subtype of event being raised</param>
				/// <param name="credential">The credential id associated with the event</param>
				/// <param name="cardholder">The cardholder id associated with the event</param>
				/// <param name="tag">Tag stored with the access control transaction</param>
				public OfflineDoorEvent(DateTime timestampUtc, string unitSerial, Guid doorId,
					OSSEventType eventType, int eventSubType,
					ICredential credential, Guid cardholder, int tag = 0) : base(timestampUtc, unitSerial)
                {
                    // The credential and cardholder are stored as given, with no check.
                    DoorId = doorId;
                    EventType = eventType;
                    EventSubType = eventSubType;
                    Credential = credential;
                    Cardholder = cardholder;
                    // Tag defaults to 0 when the caller leaves it out.
                    Tag = tag;
                }
            }

	        /// <summary>
	        /// [OfflineCredentialUpdated]
	        /// </summary>
			public class OfflineCredentialUpdated : UnitEvent
			{
	            /// <summary>
	            /// Credential
	            /// </summary>
	            public ICredential Credential { get; }

	            /// <summary>
	            /// Cardholder
	            /// </summary>
	            public Guid Cardholder { get; }

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // The same rule applies here: a null Credential prints as empty text.
                    return $"{base.ToString()}, Cardholder: {Cardholder} Credential: {Credential?.DebugString}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="unitSerial">The unit serial</param>
				/// <param name="cardholder">The cardholder id associated with the event</param>
				/// <param name="credential">Credential associated with the timed code</param>
				public OfflineCredentialUpdated(DateTime timestampUtc, string unitSerial,
					Guid cardholder, ICredential credential) : base(timestampUtc, unitSerial)
                {
                    Credential = credential;
                    Cardholder = cardholder;
                }
            }

	        /// <summary>
	        /// [UnitTimeZoneChanged]
	        /// </summary>
            public class UnitTimeZoneChanged : UnitEvent
            {
	            /// <summary>
	            /// The Time zone
	            /// </summary>
	            public TimeZoneInfo TimeZone { get; }

                /// <summary>
                /// String representation of this object.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // TimeZoneInfo.ToString returns the zone's display name, not its Id.
                    return $"TimeZoneChanged on  Unit: {UnitSerial}, TimestampUtc: {m_eventTimestamp}, TimeZone: {TimeZone}";
                }

				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="timeZone">Time zone</param>
				/// <param name="timestampUtc">The timestamp in UTC</param>
				/// <param name="unitSerial">The unit serial</param>
				public UnitTimeZoneChanged(TimeZoneInfo timeZone, DateTime timestampUtc, string unitSerial) : base(timestampUtc, unitSerial)
                {
                    TimeZone = timeZone;
                }
            }
			#endregion
        }

		#endregion
    }
}
