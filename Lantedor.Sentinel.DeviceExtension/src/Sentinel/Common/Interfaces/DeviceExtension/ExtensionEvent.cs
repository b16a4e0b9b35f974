using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.Serialization;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Interfaces;
using Lantedor.AccessControl.Utils;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AccessManager;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Event sent from SNIB to controller extension
    /// </summary>
    public abstract class ExtensionEvent
    {
        /// <summary>
        /// Gets or sets the unique identifier that could identify the source of the event (can be the device extension serial number or zone guid etc.)
        /// </summary>
        public string UnitSerial { get; set; }

        /// <summary>
        /// Gets or sets the timestamp at which the event was produced.
        /// </summary>
        public DateTime ProducedAtUtc { get; set; }
        
        /// <summary>
        /// Gets or sets the timestamp at which the event was inserted in the queue.
        /// </summary>
        public DateTime InsertedAtUtc { get; set; }

        /// <summary>
        /// The timestamp of the event (depends on hardware)
        /// </summary>
        public DateTime TimestampUtc { get; set; }
        
        /// <summary>
        /// The backend-assigned ID of this event
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Returns human-readable info about this message.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each format string starts with a space, so the output has two spaces after each
            // label's colon. "ffff" truncates rather than rounds: a time at 12.34567 seconds
            // prints as "12.3456". Values print as stored, with no Kind marker and no conversion
            // to UTC. An unset timestamp prints as DateTime.MinValue. Id comes from the property
            // initializer, so every constructed event gets a fresh Guid unless a caller overwrites
            // it.
            return $"Unit: {UnitSerial} {GetType().Name}, Id: {Id}, TimestampUtc: {TimestampUtc: yyyy-MM-dd HH:mm:ss.ffff}, ProducedAt: {ProducedAtUtc: yyyy-MM-dd HH:mm:ss.ffff}, InsertedAt: {InsertedAtUtc: yyyy-MM-dd HH:mm:ss.ffff}";
        }

        #region Batching sluice component (commands normally processed on the channel)

        [DataContract]
        public class Batch : ExtensionEvent
        {
            /// <summary>
            /// Not a [DataMember], so it does not travel with the contract. Data contract
            /// deserialization does not run this constructor, so a Batch rebuilt from the wire
            /// always has it false and always takes the generic ToString path, even if the sender
            /// built it as synthetic.
            /// </summary>
            private readonly bool m_isSynthetic;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="isSynthetic">If true, then it's a synthetic batch referencing a single underlying message (see backend's treatment of this flag)</param>
            public Batch(bool isSynthetic = false)
            {
                m_isSynthetic = isSynthetic;
                // Stamped with the local clock when the batch is assembled, not with a hardware
                // time passed in. TimestampUtc therefore tells when the batch was built, not when
                // its messages happened.
                TimestampUtc = DateTime.UtcNow;
            }

            /// <summary>
            /// Gets or sets a Batch of messages.
            /// </summary>
            [DataMember]
            public IEnumerable<ExtensionEvent> Messages { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether or not this batch allows online processing.
            /// </summary>
            [DataMember]
            public bool AllowOnlineProcessing { get; set; }

            /// <summary>
            /// Returns human-readable info about this message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The synthetic form applies only to a Batch constructed with isSynthetic true in
                // this process. Messages must be non-null before ToString is called, because
                // Count(), FirstOrDefault() and Select() are all called on it directly.
                if (m_isSynthetic)
                {
                    // Expects exactly one wrapped message, but formatting goes on whatever the
                    // count is. Messages is enumerated by Count() here and again by
                    // FirstOrDefault(), so a lazily evaluated sequence is run more than once per
                    // call.
                    Developer.RaiseAttentionIfNot(Messages.Count() == 1, "Synthetic batch message should wrap only a single message");
                    var firstMessage = Messages.FirstOrDefault();
                    // An empty synthetic batch gives a null first message. It then falls through
                    // to the generic form below and reports "Message Count: 0" with an empty type
                    // list.
                    if (firstMessage != null)
                        return $"{firstMessage}, Batch Id: {Id}, AllowOnlineProcessing: {AllowOnlineProcessing}, Message: {firstMessage.GetType().Name}";
                }

                // The batch Id appears twice: once inside the base text and again as "Batch Id".
                // Three messages of types AccessRequested, InputStateUpdate and AccessRequested
                // give "Message Count: 3" and "Messages:
                // AccessRequested,InputStateUpdate,AccessRequested". A null Messages throws here.
                return $"{base.ToString()}, Batch Id: {Id}, Message Count: {Messages.Count()}, AllowOnlineProcessing: {AllowOnlineProcessing}, Messages: {Messages.Select(m => m.GetType().Name).StringJoin(",")}";
            }
        }

        #endregion
        #region Simple events produced by the device extension

        [DataContract]
        public class CustomEventReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the source entity (such as the ID of the door, or the ID of the card).
            /// </summary>
            [DataMember]
            public Guid SourceEntity { get; set; }
        
            /// <summary>
            /// Gets or sets the name of the event.
            /// </summary>
            [DataMember]
            public string EventName { get; set; }
        
            /// <summary>
            /// Gets or sets the message of the event.
            /// </summary>
            [DataMember]
            public string Message { get; set; }

            public override string ToString()
            {
                // Fields are slash-separated in source, name, message order, as in "CustomEvent:
                // <guid>/Opened/Door opened". An empty field leaves two slashes side by side.
                return $"{base.ToString()}, CustomEvent: {SourceEntity}/{EventName}/{Message}";
            }
        }

        [DataContract]
        public class SoftAntipassbackOccured : ExtensionEvent
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public SoftAntipassbackOccured(Guid idCardholder, Guid idDoor, AccessPointSide side, DateTime timestampUtc, ICredential credential)
            {
                // There is no parameterless constructor, so producers must supply all five values.
                // TimestampUtc comes from the caller, not from the clock.
                IdCardholder = idCardholder;
                IdDoor = idDoor;
                Side = side;
                TimestampUtc = timestampUtc;
                Credential = credential;
            }

            /// <summary>
            /// The door
            /// </summary>
            [DataMember]
            public Guid IdDoor { get; set; }
            
            /// <summary>
            /// Entry or exit ?
            /// </summary>
            [DataMember]
            public AccessPointSide Side { get; set; }

            /// <summary>
            /// The cardholder
            /// </summary>
            [DataMember]
            public Guid IdCardholder { get; set; }

            /// <summary>
            /// The credential
            /// </summary>
            [DataMember]
            public ICredential Credential { get; set; }
            
            public override string ToString()
            {
                // Credential may be null. The null-conditional access then prints an empty value.
                return $"{base.ToString()}, IdDoor: {IdDoor}, Side: {Side}, IdCardholder: {IdCardholder}, Credential: {Credential?.DebugString}";
            }
        }

        [DataContract]
        public class MaxOccupancyReached : ExtensionEvent
        {
            public Guid IdArea { get; set; }

            public MaxOccupancyReached()
            {
            }

            /// <summary>
            /// Takes the event time from the caller. UnitSerial, ProducedAtUtc and InsertedAtUtc
            /// stay at their defaults until set.
            /// </summary>
            public MaxOccupancyReached(Guid idArea, DateTime timestampUtc)
            {
                IdArea = idArea;
                TimestampUtc = timestampUtc;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, IdArea: {IdArea}";
            }
        }
        
        [DataContract]
        public class MaxOccupancyExceeded : ExtensionEvent
        {
            public Guid IdArea { get; set; }

            public MaxOccupancyExceeded()
            {
            }

            /// <summary>
            /// Same contract as MaxOccupancyReached: the area and time come from the caller, and
            /// the other base fields are left unset.
            /// </summary>
            public MaxOccupancyExceeded(Guid idArea, DateTime timestampUtc)
            {
                IdArea = idArea;
                TimestampUtc = timestampUtc;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, IdArea: {IdArea}";
            }
        }

        [DataContract]
        public class BelowMaxOccupancyOccured : ExtensionEvent
        {
            public Guid IdArea { get; set; }

            public BelowMaxOccupancyOccured()
            {
            }

            /// <summary>
            /// Same contract as the other occupancy events: the area and time come from the caller.
            /// </summary>
            public BelowMaxOccupancyOccured(Guid idArea, DateTime timestampUtc)
            {
                IdArea = idArea;
                TimestampUtc = timestampUtc;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, IdArea: {IdArea}";
            }
        }

        /// <summary>
        /// Occurs when supervisor initiates a special unlock/mode overriding the access rule, with possibly a schedule as well.
        /// </summary>
        [DataContract]
        public class SupervisorInReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the external reader (typically in the lobby) to which the credential is presented.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }


            /// <summary>
            /// Gets or sets the output that should be triggered (for instance a door lock).
            /// </summary>
            [DataMember]
            public string OutputUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the area where supervision is being initiated.
            /// </summary>
            [DataMember]
            public Guid AreaId { get; set; }

            /// <summary>
            /// Gets or sets how supervision is performed.
            /// </summary>
            [DataMember]
            public SupervisorInActivationType ActivationType { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, OutputUniqueId: {OutputUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, ActivationType: {ActivationType}";
            }
        }

        /// <summary>
        /// This event is raised by the backend when escort is not going at some point.
        /// </summary>
        [DataContract]
        public class VisitorGoneAstrayReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the reader (typically in an elevator) to which the credential is presented.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            public override string ToString()
            {
                // ReaderUniqueId is printed under the label "DeviceUniqueId", so log searches must
                // use that label. TimestampUtc is printed a second time with "o": seven fractional
                // digits, and a trailing "Z" only when Kind is Utc. The base text shows the same
                // value cut to four digits.
                return $"{base.ToString()}, DeviceUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// This event is raised by the backend when tail escorts cannot be found at the lobby.
        /// </summary>
        [DataContract]
        public class MissingTailEscortReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the reader (typically in an elevator) to which the credential is presented.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            public override string ToString()
            {
                // Same labelling as the visitor event: the reader id appears as "DeviceUniqueId",
                // and TimestampUtc appears twice, the second time in round-trip "o" form.
                return $"{base.ToString()}, DeviceUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// This event is reported when a door input indicates that a door got forced open.
        /// The state transition should be normalized into a simple event. If the sensor sends a trouble input for instance, the transition should be:
        /// Input State Up -> Raise DoorForcedOpenFromInput
        /// Input State Down -> Raise DoorForcedOpenFromInputCleared
        /// </summary>
        [DataContract]
        public class DoorForcedOpenFromInput : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the door unique Id.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            public override string ToString()
            {
                // String concatenation turns a null DeviceUniqueId into an empty string rather
                // than throwing.
                return base.ToString() + ", DeviceUniqueId: " + DeviceUniqueId;
            }
        }
        
        /// <summary>
        /// This event is reported when a door input indicates that a door got held open.
        /// The state transition should be normalized into a simple event. If the sensor sends a trouble input for instance, the transition should be:
        /// Input State Up -> Raise DoorHeldOpenFromInput
        /// Input State Down -> Raise DoorHeldOpenFromInputCleared
        /// </summary>
        [DataContract]
        public class DoorHeldOpenFromInput : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the door unique Id.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            public override string ToString()
            {
                // A null DeviceUniqueId concatenates as empty.
                return base.ToString() + ", DeviceUniqueId: " + DeviceUniqueId;
            }
        }
        #endregion
        #region Misc events

        /// <summary>
        /// Will be raised when the delay between a REX and the unlock time has expired. Once the event has been raised, one can use the unlock and unlock extension methods to manipulate the door.
        /// </summary>
        [DataContract]
        public class RaiseAutoUnlockEvent : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the id of the door associated with the event.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the type of event being raised.
            /// </summary>
            [DataMember]
            public AutoUnlockEventType EventType { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, DeviceUniqueId: {DeviceUniqueId}, EventType: {EventType}";
            }
        }

        /// <summary>
        /// Some events that are normally only raised by hardware are actually raised internally by the SNIB.
        /// This is done so that the SNIB can internally know when a zone is in that specific state, and adapt its behavior based on that information.
        /// </summary>
        [DataContract]
        public class ZoneEventRaised : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the Guid of the zone sending the message.
            /// </summary>
            [DataMember]
            public Guid ZoneGuid { get; set; }

            /// <summary>
            /// Gets or sets the number of the event being raised.
            /// </summary>
            [DataMember]
            public int EventNumber { get; set; }

            public override string ToString()
            {
                // The cast accepts any int without a range check. Any number, defined in EventType
                // or not, reaches the name lookup.
                var eventType = (EventType)EventNumber;
                // Enum.GetName returns null for a number with no named member, and the log then
                // shows "EventNumber: " with nothing after it. When several members share a value,
                // only one of their names comes back. The label says EventNumber but the name is
                // printed, not the number.
                var eventName = Enum.GetName(typeof(EventType), eventType);
                return $"{base.ToString()}, ZoneGuid: {ZoneGuid}, EventNumber: {eventName}";
            }
        }

        /// <summary>
        /// SNIB needs to be aware of what zones are doing to properly adapt and respond to events.
        ///
        /// In the business logic, zone state messages are normally received asynchronously.
        /// However, this causes risks of not properly emulating situations if SNIB simulation commands are received when the states of the zones aren't synchronized correctly.
        /// In order to address this risk, an extension cannot send zone commands directly.
        /// Instead, the extension sends a zone state report to the backend of the SNIB, which will properly handle the state update in a synchronous manner.
        /// </summary>
        [DataContract]
        public class ZoneStateUpdate : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the Guid of the zone sending the message.
            /// </summary>
            [DataMember]
            public Guid ZoneGuid { get; set; }

            /// <summary>
            /// Gets or sets the state of the zone.
            /// </summary>
            [DataMember]
            public ZoneState ZoneState { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, ZoneGuid: {ZoneGuid}, ZoneState: {ZoneState}";
            }
        }

        /// <summary>
        /// SNIB needs to be aware of what zones are doing to properly adapt and respond to events.
        /// 
        /// In the business logic, zone state messages are normally received asynchronously.
        /// However, this causes risks of not properly emulating situations if SNIB simulation commands are received when the states of the zones aren't synchronized correctly.
        /// In order to address this risk, an extension cannot send zone commands directly.
        /// Instead, the extension sends a zone state report to the backend of the SNIB, which will properly handle the state update in a synchronous manner.
        /// </summary>
        [DataContract]
        public class ZoneArmingStateUpdate : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the Guid of the zone sending the message.
            /// </summary>
            [DataMember]
            public Guid ZoneGuid { get; set; }

            /// <summary>
            /// Gets or sets the state of the zone.
            /// </summary>
            [DataMember]
            public ZoneArmingState ZoneArmingState { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, ZoneGuid: {ZoneGuid}, ZoneArmingState: {ZoneArmingState}";
            }
        }

        /// <summary>
        /// SNIB needs to be aware of what zones are doing to properly adapt and respond to events. Whether or not the zone is in maintenance mode is a part that is relevant to the SNIB.
        /// 
        /// In the business logic, zone maintenance mode messages are normally received asynchronously.
        /// However, this causes risks of not properly emulating situations if SNIB simulation commands are received when the maintenance mode states of the zones aren't synchronized correctly.
        /// In order to address this risk, an extension cannot send zone commands directly.
        /// Instead, the extension sends a zone state report to the backend of the SNIB, which will properly handle the state update in a synchronous manner.
        /// </summary>
        [DataContract]
        public class ZoneMaintenanceModeChanged : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the Guid of the zone sending the message.
            /// </summary>
            [DataMember]
            public Guid ZoneGuid { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether or not the zone is in maintenance mode.
            /// </summary>
            [DataMember]
            public bool InMaintenance { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, ZoneGuid: {ZoneGuid}, InMaintenance: {InMaintenance}";
            }
        }

        /// <summary>
        /// Indicates the interface in question has lost or restored connectivity with the unit.
        /// </summary>
        [DataContract]
        public class InterfaceConnectivityUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether or not the interface is connected to the unit.
            /// </summary>
            [DataMember]
            public bool Online { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, InterfaceUniqueId: {InterfaceUniqueId}, Online: {Online}";
            }
        }

        /// <summary>
        /// More status information about the interface. This can be anything passed down by the unit. If it is a know state, please define another event type specifically for this state.
        /// </summary>
        [DataContract]
        public class InterfaceStatusUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets a value indicating the status of the interface.
            /// </summary>
            [DataMember]
            public string Status { get; set; }

            public override string ToString()
            {
                // Null InterfaceUniqueId or Status concatenate as empty.
                return base.ToString() + ", InterfaceUniqueId: " + InterfaceUniqueId + ", Status: " + Status;
            }
        }

        /// <summary>
        /// Indicates the interface in question is syncing data with the unit.
        /// </summary>
        [DataContract]
        public class InterfaceSyncStatusUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether or not the interface is syncing.
            /// </summary>
            [DataMember]
            public bool Syncing { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, InterfaceUniqueId: {InterfaceUniqueId}, Syncing: {Syncing}";
            }
        }

        /// <summary>
        /// Indicates the interface in question battery status has failed.
        /// </summary>
        [DataContract]
        public class InterfaceBatteryFailStatusUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets a value indicating the status of the interface
            /// true if the battery fail status changed to trigger and false if the battery fail status changed to restore
            /// </summary>
            [DataMember]
            public bool State { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, InterfaceUniqueId: {InterfaceUniqueId}, State: {State}";
            }
        }

        /// <summary>
        /// Indicates the interface in question Ac status has failed.
        /// </summary>
        [DataContract]
        public class InterfaceAcFailStatusUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets a value indicating the status of the interface
            /// true if the Ac fail status changed to trigger and false if the Ac fail status changed to restore
            /// </summary>
            [DataMember]
            public bool State { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, InterfaceUniqueId: {InterfaceUniqueId}, State: {State}";
            }
        }

        /// <summary>
        /// Indicates the interface in question tamper status has failed.
        /// </summary>
        /// <summary>An interface module exceeds (State true) or no longer exceeds its double-degraded mode capacities.</summary>
        [DataContract]
        public class InterfaceDoubleDegradedCapacitiesExceededUpdated : ExtensionEvent
        {
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            [DataMember]
            public bool State { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, InterfaceUniqueId: {InterfaceUniqueId}, State: {State}";
            }
        }

        [DataContract]
        public class InterfaceTamperStatusUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets a value indicating the status of the interface
            /// true if the tamper status changed to trigger and false if the tamper status changed to restore
            /// </summary>
            [DataMember]
            public bool State { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, InterfaceUniqueId: {InterfaceUniqueId}, State: {State}";
            }
        }

        /// <summary>
        /// An event to indicate state change of offline sync feature.
        /// This allows the tampering driver to suspend sync while the device is tampered.
        /// </summary>
        [DataContract]
        public class SetOfflineSyncEnabled : ExtensionEvent
        {
            /// <summary>
            /// If true, offline sync synchronization can be requested.
            /// If false, all offline sync feature should stop.
            /// </summary>
            [DataMember]
            public bool IsEnabled { get; set; }

            /// <summary>
            /// Represent the reason related to IsEnabled value.
            /// During a tampering driver sequence, this value could be "Tampering" or "TamperingClear" depending on the state of the device.
            /// </summary>
            [DataMember]
            public string Reason { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, IsEnabled: {IsEnabled}, Reason: {Reason}";
            }
        }

        /// <summary>
        /// Reports a warning about the unit.
        /// </summary>
        [DataContract]
        public class UnitWarningReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets free form warning message.
            /// </summary>
            [DataMember]
            public string WarningMessage { get; set; }

            /// <summary>
            /// Gets or sets a warning category.
            /// This might be used for security clearance (to hide non-priority warning to non-supervisor cardholder).
            /// </summary>
            [DataMember]
            public string Category { get; set; }

            public override string ToString()
            {
                // The first field is joined to the base text with a space, not a comma. Null
                // values print empty.
                return base.ToString() + " WarningMessage: " + WarningMessage + ", Category: " + Category;
            }
        }

        /// <summary>
        /// No members and no ToString override. The type alone is the signal, and logs show only
        /// the base fields.
        /// </summary>
        [DataContract]
        public class UnitHealthReportUpdated : ExtensionEvent
        {
        }

        /// <summary>
        /// Command the extension that the unit is disconnected and offline sync is no longer possible.
        /// </summary>
        [DataContract]
        public class UnitDisconnected : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets free form communication disconnection message.
            /// </summary>
            [DataMember]
            public string DisconnectionMessage { get; set; }

            public override string ToString()
            {
                // Joined to the base text with a space. A null message prints empty.
                return base.ToString() + " DisconnectionMessage: " + DisconnectionMessage;
            }
        }

        /// <summary>
        /// Command the extension that the unit is reported disconnected.
        /// </summary>
        [DataContract]
        public class UnitReportedDisconnected : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets free form communication disconnection message.
            /// </summary>
            [DataMember]
            public string DisconnectionMessage { get; set; }

            public override string ToString()
            {
                return base.ToString() + " DisconnectionMessage: " + DisconnectionMessage;
            }
        }

        /// <summary>
        /// The extension notify that the unit is connected and all sn-initialize communication is done.
        /// </summary>
        [DataContract]
        public class UnitConnected : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets extensions fresh descriptor.
            /// </summary>
            [DataMember]
            public IDeviceExtensionDescriptor Descriptor { get; set; }

            /// <summary>
            /// Gets or sets a copy of the entire hardware tree.
            /// </summary>
            [DataMember]
            public UnitHardwareInventory HardwareInventory { get; set; }

            /// <summary>
            /// Gets or sets a lighter copy of the hardware items state.
            /// </summary>
            [DataMember]
            public UnitHardwareInitialState HardwareInitialState { get; set; }
        }

        /// <summary>
        /// The extension notify that the unit was restarted and the extension receive the request to shutdown and does no longer keep a connection with the unit.
        /// </summary>
        [DataContract]
        public class UnitRestarted : ExtensionEvent
        {
        }

        /// <summary>
        /// Command the extension that the unit was requested to be deleted and need to do final clean up.
        /// </summary>
        [DataContract]
        public class UnitDeletionRequested : ExtensionEvent
        {
        }

        /// <summary>
        /// Notify that the timezone has change so the date time rollover should be recheck.
        /// </summary>
        [DataContract]
        public class UnitTimeZoneChanged : ExtensionEvent
        {
            /// <summary>
            /// Gets the timezone info
            /// </summary>
            [DataMember]
            public TimeZoneInfo TimeZone { get; }

            /// <summary>
            /// TimeZone is get-only, so this constructor is the only place it is set.
            /// </summary>
            public UnitTimeZoneChanged(TimeZoneInfo timeZoneInfo, DateTime timestampUtc)
            {
                TimestampUtc = timestampUtc;
                TimeZone = timeZoneInfo;
            }
        }

        /// <summary>
        /// Representing each statistic reported from the controller.
        /// </summary>
        [DataContract]
        public class StatisticReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of this particular statistic.
            /// </summary>
            [DataMember]
            public int StatKey { get; set; }

            /// <summary>
            /// Gets or sets the value of this statistic.
            /// </summary>
            [DataMember]
            public object Value { get; set; }

            public override string ToString()
            {
                // Value is an object formatted by its own ToString under the current culture. A
                // double 1.5 prints as "1,5" in comma-decimal cultures, and null prints empty. No
                // comma separates the base text from StatKey.
                return $"{base.ToString()} StatKey: {StatKey}, Value: {Value}";
            }
        }

        /// <summary>
        /// An event to mainly report warnings coming from the interface.
        /// </summary>
        [DataContract]
        public class InterfaceWarningReported : ExtensionEvent
        {
            /// <summary>
            /// The interface spotting the warning.
            /// </summary>
            [DataMember]
            public string InterfaceHref { get; set; }

            /// <summary>
            /// Metadata details on the warning.
            /// </summary>
            [DataMember]
            public IList<string> Details { get; set; }

            public override string ToString()
            {
                // InterfaceHref is joined to the base text with a space, not a comma.
                return base.ToString() + " InterfaceHref: " + InterfaceHref + ", Details: " + ToStringUtils.EnumerableToString(Details);
            }
        }

        [DataContract]
        public class PinnedCertificateUpdated : ExtensionEvent
        {
            /// <summary>
            /// The argument becomes UnitSerial. The time is taken from the local clock at
            /// construction rather than passed in, unlike most constructors here.
            /// </summary>
            public PinnedCertificateUpdated(string SerialNumber)
            {
                UnitSerial = SerialNumber;
                TimestampUtc = DateTime.UtcNow;
            }
        }

        [DataContract]
        public class ExtensionDescriptorUpdated : ExtensionEvent
        {
            [DataMember]
            public IDeviceExtensionDescriptor Descriptor { get; }

            /// <summary>
            /// Descriptor is get-only and set only here, together with the caller's timestamp.
            /// </summary>
            public ExtensionDescriptorUpdated(DateTime timestampUtc, IDeviceExtensionDescriptor descriptor)
            {
                TimestampUtc = timestampUtc;
                Descriptor = descriptor;
            }

            public override string ToString()
            {
                return $"{base.ToString()} Descriptor: {Descriptor}";
            }
        }
        #endregion Misc events

        #region Control related events
        /// <summary>
        /// Used by controllers implementing the IMixedMode interface to report any access request received by the controller.
        /// </summary>
        [DataContract]
        public class MixedModeEventRaised : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the device for which the command must be applied, or null of the controller should map to the appropriate door.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the event argument that describe the access request context.
            /// </summary>
            [DataMember]
            public MixedModeAccessRequestEventArgs Event { get; set; }

            /// <summary>
            /// Gets or sets an identifier allowing the device extension to locate the rule that was used to evaluate this event.
            /// </summary>
            [DataMember]
            public long ChronoHandle { get; set; }

            public override string ToString()
            {
                // Tripled braces: the outer pair escapes to literal braces and the inner pair
                // interpolates. An Event whose text is "X" prints as "Event: {X}".
                return $"{base.ToString()}, DeviceUniqueId: {DeviceUniqueId}, Event: {{{Event}}}";
            }
        }

        /// <summary>
        /// Event reported when an access request is received by the access control system.
        /// </summary>
        [DataContract, Serializable]
        public class AccessRequested : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the device for which the command must be applied, or null of the controller should map to the appropriate door.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the argument containing the details of the event
            /// </summary>
            [DataMember]
            public AccessRequestEventArgs Event { get; set; }

            /// <summary>
            /// Gets or sets an identifier allowing the device extension to locate the rule that was used to evaluate this event.
            /// </summary>
            [DataMember]
            public long ChronoHandle { get; set; }

            /// <summary>
            /// Returns human-readable description of this message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // No comma separates the base text from DeviceUniqueId. Event is printed through
                // its own ToString, without the braces used for the mixed-mode event.
                return $"{base.ToString()} DeviceUniqueId: {DeviceUniqueId}, Event: {Event}, ChronoHandle: {ChronoHandle}";
            }
        }
        #endregion Control related events

        #region Misc door related events
        /// <summary>
        /// Event reported to the controller extension when the controller receives a duress code from a reader.
        /// </summary>
        [DataContract]
        public class DuressPinEntered : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the external reader (typically in the lobby) to which the credential is presented.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            /// <summary>
            /// Leaves CardholderId as Guid.Empty, ReaderUniqueId null and TimestampUtc at
            /// DateTime.MinValue until set.
            /// </summary>
            public DuressPinEntered()
                : base()
            {
            }

            public DuressPinEntered(Guid cardholderId, string readerUniqueId, DateTime timestampUtc)
            {
                CardholderId = cardholderId;
                ReaderUniqueId = readerUniqueId;
                TimestampUtc = timestampUtc;
            }

            public override string ToString()
            {
                // The reader id is logged under "DeviceUniqueId". The "o" timestamp repeats the
                // base one at full seven-digit precision.
                return $"{base.ToString()}, DeviceUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// This event is reported when a credential is swiped across the reader and the sentinel box must switch to a different operational mode.
        /// </summary>
        [DataContract]
        public class DoubleBadgeOn : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the tamper reader to which the double badge event was performed.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the credential for which the event occurred.
            /// </summary>
            [DataMember]
            public ICredential CredentialId { get; set; }

            /// <summary>
            /// Leaves CardholderId as Guid.Empty, CredentialId and ReaderUniqueId null, and
            /// TimestampUtc at DateTime.MinValue until set.
            /// </summary>
            public DoubleBadgeOn()
                : base()
            {
            }

            public DoubleBadgeOn(Guid cardholderId, ICredential credentialId, string readerUniqueId, DateTime timestampUtc)
            {
                CardholderId = cardholderId;
                CredentialId = credentialId;
                ReaderUniqueId = readerUniqueId;
                TimestampUtc = timestampUtc;
            }

            /// <summary>
            /// For debugging
            /// </summary>
            /// <returns>Returns human-readable description of this message.</returns>
            public override string ToString()
            {
                // CredentialId is printed with the credential's own ToString, whereas other events
                // print ICredential through DebugString. The same credential can look different
                // across event types in the logs.
                return $"{base.ToString()}, DeviceUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, CredentialId: {CredentialId}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// This event is reported when a credential is swiped across the reader and the sentinel box must switch back to normal operational mode.
        /// </summary>
        [DataContract]
        public class DoubleBadgeOff : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the tamper reader to which the double badge event was performed.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the credential for which the event occurred.
            /// </summary>
            [DataMember]
            public ICredential CredentialId { get; set; }

            public DoubleBadgeOff()
                : base()
            {
            }

            public DoubleBadgeOff(Guid cardholderId, ICredential credentialId, string readerUniqueId, DateTime timestampUtc)
            {
                CardholderId = cardholderId;
                CredentialId = credentialId;
                ReaderUniqueId = readerUniqueId;
                TimestampUtc = timestampUtc;
            }

            /// <summary>
            /// For debugging
            /// </summary>
            /// <returns>Returns human-readable description of this message.</returns>
            public override string ToString()
            {
                // As with DoubleBadgeOn, the credential is printed with its ToString rather than
                // DebugString, and the reader id is logged under "DeviceUniqueId".
                return $"{base.ToString()}, DeviceUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, CredentialId: {CredentialId}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Event reported when an unknown credential was presented for positive identity verification.
        /// </summary>
        [DataContract]
        public class IdentityValidationRequested : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the external reader (typically in the lobby) to which the credential is presented.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the area for which the identity needs to be verified.
            /// </summary>
            [DataMember]
            public Guid AreaId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the door for which the identity needs to be verified.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// Gets or sets the score of the credential matching process. The score is null if the verification is not based on biometric data.
            /// </summary>
            [DataMember]
            public double? BiometricScore { get; set; }

            public IdentityValidationRequested()
            {
            }

            /// <summary>
            /// TimestampUtc is not set here and stays DateTime.MinValue unless the caller assigns
            /// it. The "o" value in ToString then shows that minimum.
            /// </summary>
            public IdentityValidationRequested(string readerUniqueId, Guid cardholderId, Guid areaId, Guid doorId, double? biometricScore)
            {
                ReaderUniqueId = readerUniqueId;
                CardholderId = cardholderId;
                AreaId = areaId;
                DoorId = doorId;
                BiometricScore = biometricScore;
            }

            public override string ToString()
            {
                // A null BiometricScore, used for non-biometric checks, prints as an empty value
                // after its label.
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, DoorId: {DoorId}, BiometricScore: {BiometricScore}, TimestampUtc: {TimestampUtc:o}";
            }
        }
        
        [DataContract]
        public class IdentityValidationSucceeded : ExtensionEvent
        {
            [DataMember]
            public string ReaderUniqueId { get; set; }
            
            [DataMember]
            public Guid CardholderId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the area for which the identity needs to be verified.
            /// </summary>
            [DataMember]
            public Guid AreaId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the door for which the identity needs to be verified.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }
            
            [DataMember]
            public IdentityValidationSucceededEventSubType Reason { get; set; }

            public IdentityValidationSucceeded()
            {
            }

            /// <summary>
            /// TimestampUtc is left at its default. The caller must assign it for the logged "o"
            /// value to be meaningful.
            /// </summary>
            public IdentityValidationSucceeded(string readerUniqueId, Guid cardholderId, Guid areaId, Guid doorId, IdentityValidationSucceededEventSubType reason)
            {
                ReaderUniqueId = readerUniqueId;
                CardholderId = cardholderId;
                AreaId = areaId;
                DoorId = doorId;
                Reason = reason;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, DoorId: {DoorId}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }
        
        /// <summary>
        /// Event reported when an identity verification failed.
        /// </summary>
        [DataContract]
        public class IdentityValidationFailed : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique identifier of the external reader (typically in the lobby) to which the credential is presented.
            /// </summary>
            [DataMember]
            public string ReaderUniqueId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the cardholder presenting his credential at the reader.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }
            
            /// <summary>
            /// Gets or sets the unique identifier of the area for which the identity needs to be verified.
            /// </summary>
            [DataMember]
            public Guid AreaId { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier of the door for which the identity needs to be verified.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }
            
            [DataMember]
            public IdentityValidationFailedEventSubType Reason { get; set; }

            public IdentityValidationFailed()
            {
            }

            /// <summary>
            /// TimestampUtc is left at its default, as in the other identity-validation
            /// constructors.
            /// </summary>
            public IdentityValidationFailed(string readerUniqueId, Guid cardholderId, Guid areaId, Guid doorId, IdentityValidationFailedEventSubType reason)
            {
                ReaderUniqueId = readerUniqueId;
                CardholderId = cardholderId;
                AreaId = areaId;
                DoorId = doorId;
                Reason = reason;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, ReaderUniqueId: {ReaderUniqueId}, CardholderId: {CardholderId}, AreaId: {AreaId}, DoorId: {DoorId}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        [DataContract]
        public class SinglePersonCheckFailed : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the area identifier.
            /// </summary>
            [DataMember]
            public Guid AreaId { get; set; }

            /// <summary>
            /// Gets or sets the cardholder identifier.
            /// </summary>
            [DataMember]
            public Guid CardholderId { get; set; }
            
            [DataMember]
            public SinglePersonCheckFailedEventSubType Reason { get; set; }
            
            public SinglePersonCheckFailed()
            {
            }

            /// <summary>
            /// Sets neither TimestampUtc nor UnitSerial. Both stay at their defaults until the
            /// caller assigns them.
            /// </summary>
            public SinglePersonCheckFailed(Guid cardholderId, Guid areaId, SinglePersonCheckFailedEventSubType reason)
            {
                CardholderId = cardholderId;
                AreaId = areaId;
                Reason = reason;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, CardholderId: {CardholderId}, AreaId: {AreaId}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }
        #endregion Misc door related events

        #region Emergency control events
        /// <summary>
        /// Emitted when an emergency door request-to-exit (REX) is accepted. This event should only be sent when it is
        /// known that the device instigating the REX is known to have an override capability.
        /// </summary>
        [DataContract]
        public class EmergencyDoorRex : ExtensionEvent
        {
            public EmergencyDoorRex()
            {
            }

            /// <summary>
            /// Emitted when an emergency door request-to-exit (REX) is accepted. This event should only be sent when it is
            /// known that the device instigating the REX is known to have an override capability.
            /// </summary>
            /// <param name="doorId">The door identifier.</param>
            /// <param name="releaseDelayTimeExpiresAtUtc">The UTC timestamp indicating when the release delay time expires.</param>
            /// <param name="maxUnlockTimeExpiresAtUtc">The UTC timestamp indicating when the maximum unlock time expires.</param>
            /// <param name="operatorExtensionsRemaining">The number of operator extensions remaining for the operation.</param>
            /// <param name="keepAliveIntervalInSeconds">The recommended keep alive interval in seconds.</param>
            public EmergencyDoorRex(Guid doorId, DateTime releaseDelayTimeExpiresAtUtc, DateTime maxUnlockTimeExpiresAtUtc, int operatorExtensionsRemaining, int keepAliveIntervalInSeconds)
            {
                // TimestampUtc is not set by this constructor. ToString prints DateTime.MinValue
                // for it unless the caller fills it in.
                DoorId = doorId;
                ReleaseDelayTimeExpiresAtUtc = releaseDelayTimeExpiresAtUtc;
                MaxUnlockTimeExpiresAtUtc = maxUnlockTimeExpiresAtUtc;
                OperatorExtensionsRemaining = operatorExtensionsRemaining;
                KeepAliveIntervalInSeconds = keepAliveIntervalInSeconds;
            }

            /// <summary>
            /// Gets the door unique identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// Gets the UTC timestamp indicating when the release delay time expires.
            /// </summary>
            [DataMember]
            public DateTime ReleaseDelayTimeExpiresAtUtc { get; set; }

            /// <summary>
            /// Gets the UTC timestamp indicating when the maximum unlock time expires.
            /// </summary>
            [DataMember]
            public DateTime MaxUnlockTimeExpiresAtUtc { get; set; }

            /// <summary>
            /// Gets the number of operator extensions remaining for the operation.
            /// </summary>
            [DataMember]
            public int OperatorExtensionsRemaining { get; set; }

            /// <summary>
            /// Gets the recommended keep alive interval in seconds.
            /// </summary>
            [DataMember]
            public int KeepAliveIntervalInSeconds { get; set; }

            public override string ToString()
            {
                // The two expiry times have no format specifier, so they use the current culture's
                // general date format and drop fractional seconds. Only TimestampUtc gets the
                // culture-independent "o" form.
                return $"{base.ToString()}, DoorId: {DoorId}, ReleaseDelayTimeExpiresAtUtc: {ReleaseDelayTimeExpiresAtUtc}, MaxUnlockTimeExpiresAtUtc: {MaxUnlockTimeExpiresAtUtc}, OperatorExtensionsRemaining: {OperatorExtensionsRemaining}, KeepAliveIntervalInSeconds: {KeepAliveIntervalInSeconds}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Emitted when draw bridge is postponed.
        /// </summary>
        [DataContract]
        public class EmergencyDoorUnlockPostponed : ExtensionEvent
        {
            public EmergencyDoorUnlockPostponed()
            {
            }

            /// <summary>
            /// TimestampUtc is left for the caller. A null nextPossibleExtensionAtUtc is stored as
            /// is.
            /// </summary>
            public EmergencyDoorUnlockPostponed(Guid doorId, DateTime unlockPostponeExpiresAtUtc, DateTime? nextPossibleExtensionAtUtc, int operatorExtensionsRemaining)
            {
                DoorId = doorId;
                UnlockPostponeExpiresAtUtc = unlockPostponeExpiresAtUtc;
                NextPossibleExtensionAtUtc = nextPossibleExtensionAtUtc;
                OperatorExtensionsRemaining = operatorExtensionsRemaining;
            }

            /// <summary>
            /// The door identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// The UTC timestamp indicating when the unlock postponed expires.
            /// </summary>
            [DataMember]
            public DateTime UnlockPostponeExpiresAtUtc { get; set; }

            /// <summary>
            /// The UTC timestamp indicating when the there is another delay possible.
            /// </summary>
            [DataMember]
            public DateTime? NextPossibleExtensionAtUtc { get; set; }

            /// <summary>
            /// The number of operator extensions remaining for the operation.
            /// </summary>
            [DataMember]
            public int OperatorExtensionsRemaining { get; set; }

            public override string ToString()
            {
                // UnlockPostponeExpiresAtUtc is culture-formatted without fractional seconds. A
                // null NextPossibleExtensionAtUtc prints as an empty value after its label.
                return $"{base.ToString()}, DoorId: {DoorId}, UnlockPostponeExpiresAtUtc: {UnlockPostponeExpiresAtUtc}, NextPossibleExtensionAtUtc: {NextPossibleExtensionAtUtc}, OperatorExtensionsRemaining: {OperatorExtensionsRemaining}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Emitted when an emergency door unlock is latched. This event should be sent in lieu of, or subsequent to, the <see cref="LockUnlockChanged"/> event.
        /// A second <see cref="EmergencyDoorUnlocked"/> event may be sent with a different <see cref="EmergencyDoorUnlockedEventSubType"/> to indicate a change in condition following the latch.
        /// </summary>
        [DataContract]
        public class EmergencyDoorUnlocked : ExtensionEvent
        {
            public EmergencyDoorUnlocked()
            {
            }

            /// <summary>
            /// TimestampUtc is left for the caller. Per the property's own comment, a null
            /// autoResetAtUtc means the door waits for a manual reset.
            /// </summary>
            public EmergencyDoorUnlocked(Guid doorId, DateTime? autoResetAtUtc, EmergencyDoorUnlockedEventSubType reason)
            {
                DoorId = doorId;
                AutoResetAtUtc = autoResetAtUtc;
                Reason = reason;
            }

            /// <summary>
            /// Gets the door unique identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// Gets the UTC timestamp indicating when the door automatically resets to the emergency manual resetAtUtc state. If <see langword="null"/>, the door requires manual reset to return to the <see cref="RequestToExitModeState.EmergencyManualReset"/> state.
            /// </summary>
            [DataMember]
            public DateTime? AutoResetAtUtc { get; set; }

            /// <summary>
            /// Gets the reason for the emergency door unlock event.
            /// </summary>
            [DataMember]
            public EmergencyDoorUnlockedEventSubType Reason { get; set; }

            public override string ToString()
            {
                // A null AutoResetAtUtc prints as an empty value. A set one uses current-culture
                // formatting, unlike the "o" timestamp.
                return $"{base.ToString()}, DoorId: {DoorId}, AutoResetAtUtc: {AutoResetAtUtc}, Reason: {Reason}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Emitted when an emergency door latch is reset to the <see cref="RequestToExitModeState.EmergencyManualReset"/> state.
        /// </summary>
        [DataContract]
        public class EmergencyDoorReset : ExtensionEvent
        {
            public EmergencyDoorReset()
            {
            }

            /// <summary>
            /// TimestampUtc is not set and stays DateTime.MinValue until assigned.
            /// </summary>
            public EmergencyDoorReset(Guid doorId, EmergencyDoorResetEventSubType origin)
            {
                DoorId = doorId;
                Origin = origin;
            }

            /// <summary>
            /// The door identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// The origin of the door reset which revert to the <see cref="RequestToExitModeState.EmergencyManualReset"/> state.
            /// </summary>
            [DataMember]
            public EmergencyDoorResetEventSubType Origin { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}, DoorId: {DoorId}, Origin: {Origin}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Emitted when the door is in Test mode and a failure has occured while running the test
        /// </summary>
        [DataContract]
        public class DoorTestFailed : ExtensionEvent
        {
            public DoorTestFailed()
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="doorId">the door identifier</param>
            /// <param name="reason">the reason why the test failed.</param>
            /// <param name="errorMessage">optional error message.</param>
            /// <param name="mode">the failed mode.</param>
            public DoorTestFailed(Guid doorId, DoorTestFailedEventSubType reason, string errorMessage, int mode)
            {
                // TimestampUtc is not set here. errorMessage may be null and then prints as empty.
                DoorId = doorId;
                Reason = reason;
                ErrorMessage = errorMessage;
                Mode = mode;
            }

            /// <summary>
            /// The door identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// The reason why the door test failed.
            /// </summary>
            [DataMember]
            public DoorTestFailedEventSubType Reason { get; set; }

            /// <summary>
            /// Optional error message.
            /// </summary>
            [DataMember]
            public string ErrorMessage { get; set; }

            /// <summary>
            /// The failed mode
            /// </summary>
            [DataMember]
            public int Mode { get; set; }

            public override string ToString()
            {
                // Mode is not included in the text, so two failures that differ only by mode log
                // identically.
                return $"{base.ToString()}, DoorId: {DoorId}, Reason: {Reason}, ErrorMessage: {ErrorMessage}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Emitted when the door is starting Test mode and all validation has been done at the kit level.
        /// </summary>
        [DataContract]
        public class DoorTestStarted : ExtensionEvent
        {
            public DoorTestStarted()
            {
            }

            /// <summary>
            /// TimestampUtc is left for the caller.
            /// </summary>
            public DoorTestStarted(Guid doorId, int mode)
            {
                DoorId = doorId;
                Mode = mode;
            }

            /// <summary>
            /// The door identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// The test mode
            /// </summary>
            [DataMember]
            public int Mode { get; set; }

            public override string ToString()
            {
                // Mode is not printed.
                return $"{base.ToString()}, DoorId: {DoorId}, TimestampUtc: {TimestampUtc:o}";
            }
        }

        /// <summary>
        /// Emitted when the door validated the test mode properly and have executed a valid action on the door.
        /// </summary>
        [DataContract]
        public class DoorTestSucceeded : ExtensionEvent
        {
            public DoorTestSucceeded()
            {
            }

            /// <summary>
            /// TimestampUtc is left for the caller.
            /// </summary>
            public DoorTestSucceeded(Guid doorId, int mode)
            {
                DoorId = doorId;
                Mode = mode;
            }

            /// <summary>
            /// The door identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; set; }

            /// <summary>
            /// The succeed mode
            /// </summary>
            [DataMember]
            public int Mode { get; set; }

            public override string ToString()
            {
                // Mode is not printed.
                return $"{base.ToString()}, DoorId: {DoorId}, TimestampUtc: {TimestampUtc:o}";
            }
        }
        #endregion Emergency control events

        #region Offline events

        [DataContract]
        public class OfflineDoorEvent : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique door identifier.
            /// </summary>
            [DataMember]
            public Guid DoorId { get; }

            /// <summary>
            /// Gets or sets the event type.
            /// </summary>
            [DataMember]
            public OSSEventType EventType { get; }

            /// <summary>
            /// Gets or sets the event sub type.
            /// </summary>
            [DataMember]
            public int EventSubType { get; }

            /// <summary>
            /// Gets or sets the credential identifier.
            /// </summary>
            [DataMember]
            public ICredential Credential { get; }

            /// <summary>
            /// Gets or sets the cardholder identifier.
            /// </summary>
            [DataMember]
            public Guid Cardholder { get; }

            /// <summary>
            /// Offline event entry tag.
            /// </summary>
            [DataMember]
            public int Tag { get; }

            /// <summary>
            /// Leaves DoorId and Cardholder as Guid.Empty, Credential null, and EventType,
            /// EventSubType and Tag at zero, with no way to assign them afterwards.
            /// </summary>
            public OfflineDoorEvent()
            {
            }

            /// <summary>
            /// Every property is get-only, so this constructor is the only place they are set. Tag
            /// is 0 when the caller omits it.
            /// </summary>
            public OfflineDoorEvent(Guid doorId, OSSEventType eventType, int eventSubType, ICredential credential, Guid cardholder, int tag = 0)
            {
                DoorId = doorId;
                EventType = eventType;
                EventSubType = eventSubType;
                Credential = credential;
                Cardholder = cardholder;
                Tag = tag;
            }

            public override string ToString()
            {
                // Tag is not printed, and no comma separates Cardholder from Credential. A null
                // credential prints empty instead of throwing, because of the null-conditional
                // access.
                return $"{base.ToString()}, DoorId: {DoorId}, EventType: {EventType}, EventSubType: {EventSubType}, Cardholder: {Cardholder} Credential: {Credential?.DebugString}";
            }
        }
        [DataContract]
        public class OfflineCredentialUpdated : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the credential identifier.
            /// </summary>
            [DataMember]
            public ICredential Credential { get; }

            /// <summary>
            /// Gets or sets the cardholder identifier.
            /// </summary>
            [DataMember]
            public Guid Cardholder { get; }

            /// <summary>
            /// Leaves Cardholder as Guid.Empty and Credential null, and neither can be set later
            /// since both properties are get-only.
            /// </summary>
            public OfflineCredentialUpdated()
            {
            }

            public OfflineCredentialUpdated(Guid cardholder, ICredential credential)
            {
                Credential = credential;
                Cardholder = cardholder;
            }

            public override string ToString()
            {
                // A null Credential prints empty through the null-conditional access.
                return $"{base.ToString()}, Cardholder: {Cardholder}, Credential: {Credential?.DebugString}";
            }
        }
        [DataContract]
        public class OfflineLogsHintReported : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the hint for offline logs.
            /// </summary>
            [DataMember]
            public OfflineLogsHint Hint { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()} Hint: {Hint}";
            }
        }
        #endregion Offline events

        #region Hardware related events

        /// <summary>
        /// Periodic heartbeat event when a tamper input has been closed for a certain period of time indicating a potential tampering issue.
        /// </summary>
        [DataContract, Serializable]
        public class DeviceTamperNotification : ExtensionEvent
        {
            /// <summary>
            /// Tamper device id
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            /// <summary>
            /// Tamper cause (sensor, enclosure cap, etc)
            /// </summary>
            [DataMember]
            public string Source { get; set; }

            public override string ToString()
            {
                // A null Source or DeviceUniqueId prints as empty.
                return base.ToString() + ", DeviceUniqueId: " + DeviceUniqueId + ", Source: " + Source;
            }
        }

        /// <summary>
        /// Event raised to indicate a change in the state of an input on a device extension.
        /// </summary>
        [DataContract, Serializable]
        public class InputStateUpdate : ExtensionEvent
        {
            /// <summary>
            /// Input/Output unique id
            /// </summary>
            [DataMember]
            public string Device { get; set; }

            /// <summary>
            /// Input state
            /// </summary>
            [DataMember]
            public InputState State { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()} Device: {Device}, State: {State}";
            }
        }

        [DataContract]
        public class SpecialUnitInputWarningReported : ExtensionEvent
        {
            /// <summary>
            /// Event type
            /// </summary>
            [DataMember]
            public EventType EventType { get; set; }

            /// <summary>
            /// Input state
            /// </summary>
            [DataMember]
            public InputState State { get; set; }

            /// <summary>
            /// Event extra information
            /// </summary>
            [DataMember]
            public IUnitEventExtraInformation ExtraInformation { get; set; }

            public override string ToString()
            {
                // The tripled braces print ExtraInformation wrapped in literal braces. A null
                // value prints as "{}".
                return $"{base.ToString()} EventType: {EventType}, State: {State}, ExtraInformation: {{{ExtraInformation}}}";
            }
        }

        /// <summary>
        /// Event raised to indicate a change in the connection state of a physical interface connected to a device extension.
        /// </summary>
        [DataContract, Serializable]
        public class DeviceConnectionStateChanged : ExtensionEvent
        {
            /// <summary>
            /// Unique id of the physical interface hardware
            /// </summary>
            [DataMember]
            public string DeviceUniqueId;

            /// <summary>
            /// True if the device is now connected, false otherwise.
            /// </summary>
            [DataMember]
            public bool IsConnected;


            /// <summary>
            /// DeviceUniqueId and IsConnected are public fields, not properties. [DataMember] marks
            /// fields for the data contract the same way.
            /// </summary>
            public override string ToString()
            {
                return $"{base.ToString()} DeviceUniqueId: {DeviceUniqueId}, IsConnected: {IsConnected}";
            }
        }

        /// <summary>
        /// Used by device extensions to pass down responses (IAccessResponse) answered by decision authorities to the SNIB emulator.
        /// </summary>
        [DataContract, Serializable]
        public class AccessResponseReported : ExtensionEvent
        {
            /// <summary>
            /// Unique ID.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            /// <summary>
            /// The event
            /// </summary>
            [DataMember]
            public AccessControl.Interfaces.AccessResponses.Event Event { get; set; }

            /// <summary>
            /// Gets or sets the chrono handle.
            /// </summary>
            [DataMember]
            public long ChronoHandle { get; set; }

            /// <summary>
            /// Gets or sets the decision authority.
            /// </summary>
            [DataMember]
            public string AccessDecisionAuthority { get; set; }

            public override string ToString()
            {
                // Same brace escaping as the mixed-mode event: an Event whose text is "X" prints
                // as "Event: {X}".
                return $"{base.ToString()} DeviceUniqueId: {DeviceUniqueId}, Event: {{{Event}}}, ChronoHandle: {ChronoHandle}, AccessDecisionAuthority: {AccessDecisionAuthority}";
            }
        }

        /// <summary>
        /// Reports an output change state to the extension to the SNIB emulator.
        /// </summary>
        [DataContract, Serializable]
        public class OutputStateReported : ExtensionEvent
        {
            /// <summary>
            /// Unique ID.
            /// </summary>
            [DataMember]
            public string DeviceUniqueId { get; set; }

            /// <summary>
            /// If true, the state reported is the normal state and, if false, the triggered state.
            /// </summary>
            [DataMember]
            public bool IsNormalState { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()} DeviceUniqueId: {DeviceUniqueId}, IsNormalState: {IsNormalState}";
            }
        }

        /// <summary>
        /// Signals that a sync operation has been requested through the UI.
        /// </summary>
        [DataContract]
        public class OfflineSynchronizationRequested : ExtensionEvent
        {
            /// <summary>
            /// The sync operation type
            /// </summary>
            [DataMember]
            public OfflineSynchronizationOperationType Type { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()} Type: {Type}";
            }
        }

        /// <summary>
        /// Members take the implicit values 0 and 1. default(SupervisorInActivationType) is
        /// UnlockingSchedule, so an ActivationType never assigned reads as UnlockingSchedule.
        /// Reordering the members swaps the numbers behind any value cast from an int.
        /// </summary>
        public enum SupervisorInActivationType
        {
            /// <summary>
            /// The unlocking schedule
            /// </summary>
            UnlockingSchedule,
            /// <summary>
            /// The access rule
            /// </summary>
            AccessRule
        }
        #endregion Hardware related events

        #region Device extension upgrade

        [DataContract]
        public class ReloadHwModelRequested : ExtensionEvent
        {
            /// <summary>
            /// Carries nothing but the caller's timestamp. The type alone tells the receiver what
            /// is asked.
            /// </summary>
            public ReloadHwModelRequested(DateTime timestampUtc)
            {
                TimestampUtc = timestampUtc;
            }
        }

        [DataContract]
        public class ProcessHardwareInventory : ExtensionEvent
        {
            /// <summary>
            /// This type has no ToString override, so logs show only the base fields, not the
            /// inventory.
            /// </summary>
            [DataMember]
            public UnitHardwareInventory Inventory { get; set; }

            [DataMember]
            public UnitHardwareInitialState KnownInitialState { get; set; }

            /// <summary>
            /// Inventory and initial state are passed together, so a receiver gets both from one
            /// event.
            /// </summary>
            public ProcessHardwareInventory(UnitHardwareInventory hardwareInventory, UnitHardwareInitialState initialState, DateTime timestampUtc)
            {
                Inventory = hardwareInventory;
                KnownInitialState = initialState;
                TimestampUtc = timestampUtc;
            }
        }

        /// <summary>
        /// The extension notify that a firmware upgrade process has started.
        /// </summary>
        [DataContract]
        public class FirmwareUpgradeStarted : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets origin of the firmware upgrade. If local the device builds a local path inside the installation and send the url back to the extension to help with the firmware download process.
            /// </summary>
            [DataMember]
            public string Origin { get; set; }

            public override string ToString()
            {
                // Null Origin concatenates as empty. The value follows the base text after a
                // single space.
                return base.ToString() + " Origin: " + Origin;
            }
        }

        /// <summary>
        /// The extension notify that a firmware update process has failed.
        /// </summary>
        [DataContract]
        public class FirmwareUpgradeFailed : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets failure reason.
            /// </summary>
            [DataMember]
            public string Reason { get; set; }

            public override string ToString()
            {
                return base.ToString() + " Reason: " + Reason;
            }
        }

        /// <summary>
        /// The extension notify that a firmware is completed and controller updated.
        /// </summary>
        [DataContract]
        public class FirmwareUpgradeSucceeded : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the old product version.
            /// </summary>
            [DataMember]
            public string OldVersion { get; set; }

            /// <summary>
            /// Gets or sets the new product version.
            /// </summary>
            [DataMember]
            public string NewVersion { get; set; }

            public override string ToString()
            {
                // Either version may be null and then prints as empty.
                return base.ToString() + " OldVersion: " + OldVersion + ", NewVersion: " + NewVersion;
            }
        }

        /// <summary>
        /// The extension notify that an interface firmware upgrade process has started.
        /// </summary>
        [DataContract]
        public class InterfaceFirmwareUpgradeStarted : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            public override string ToString()
            {
                return base.ToString() + " InterfaceUniqueId: " + InterfaceUniqueId;
            }
        }

        /// <summary>
        /// The extension notify that an interface firmware is completed and controller updated.
        /// </summary>
        [DataContract]
        public class InterfaceFirmwareUpgradeSucceeded : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }

            public override string ToString()
            {
                return base.ToString() + " InterfaceUniqueId: " + InterfaceUniqueId;
            }
        }

        /// <summary>
        /// The extension notify that an interface firmware update process has failed.
        /// </summary>
        [DataContract]
        public class InterfaceFirmwareUpgradeFailed : ExtensionEvent
        {
            /// <summary>
            /// Gets or sets the unique ID of the interface.
            /// </summary>
            [DataMember]
            public string InterfaceUniqueId { get; set; }  

            public override string ToString()
            {
                return base.ToString() + " InterfaceUniqueId: " + InterfaceUniqueId;
            }
        }

        #endregion Device extension upgrade
    }
}
