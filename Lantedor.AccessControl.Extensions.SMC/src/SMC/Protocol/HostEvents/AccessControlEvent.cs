using System.Collections.Generic;
using System.Xml.Linq;

namespace SMC.Protocol.HostEvents
{
    /// <summary>
    /// An event the unit reports to its host, live or from its offline log: one case a kind (<see cref="Tag"/>),
    /// each with its data (<c>Item</c>). Kinds the driver treats alike keep their element in <see cref="Other"/>.
    /// </summary>
    public abstract class AccessControlEvent
    {
        public static class Tags
        {
            public const int SpecialDoorEvent = 0;
            public const int Shutdown = 1;
            public const int OfflineSynchronizationCredentialsUpdated = 2;
            public const int HealthReportDeltaUpdate = 3;
            public const int HostDecisionHandoff = 4;
            public const int SpecialInput = 5;
            public const int HWModelReloadRequested = 6;
            public const int OfflineLogsAvailable = 7;
            public const int Other = 8;
        }

        private AccessControlEvent(int tag)
        {
            Tag = tag;
        }

        public int Tag { get; }

        public sealed class SpecialDoorEvent : AccessControlEvent
        {
            public SpecialDoorEvent(DoorEventData item) : base(Tags.SpecialDoorEvent) { Item = item; }
            public DoorEventData Item { get; }
            public override string ToString() => $"SpecialDoorEvent {Item}";
        }

        public sealed class Shutdown : AccessControlEvent
        {
            public Shutdown(ShutdownData item) : base(Tags.Shutdown) { Item = item; }
            public ShutdownData Item { get; }
            public override string ToString() => $"Shutdown {Item.Reason}";
        }

        public sealed class OfflineSynchronizationCredentialsUpdated : AccessControlEvent
        {
            public OfflineSynchronizationCredentialsUpdated() : base(Tags.OfflineSynchronizationCredentialsUpdated) { }
            public override string ToString() => "OfflineSynchronizationCredentialsUpdated";
        }

        public sealed class HealthReportDeltaUpdate : AccessControlEvent
        {
            public HealthReportDeltaUpdate(HealthReport.HealthReport item) : base(Tags.HealthReportDeltaUpdate) { Item = item; }
            public HealthReport.HealthReport Item { get; }
            public override string ToString() => $"HealthReportDeltaUpdate {Item?.Pointer}";
        }

        public sealed class HostDecisionHandoff : AccessControlEvent
        {
            public HostDecisionHandoff(HostDecisionHandoffData item) : base(Tags.HostDecisionHandoff) { Item = item; }
            public HostDecisionHandoffData Item { get; }
            public override string ToString() => $"HostDecisionHandoff {Item}";
        }

        public sealed class SpecialInput : AccessControlEvent
        {
            public SpecialInput(InputEventData item) : base(Tags.SpecialInput) { Item = item; }
            public InputEventData Item { get; }
            public override string ToString() => $"SpecialInput {Item}";
        }

        public sealed class HWModelReloadRequested : AccessControlEvent
        {
            public HWModelReloadRequested() : base(Tags.HWModelReloadRequested) { }
            public override string ToString() => "HWModelReloadRequested";
        }

        public sealed class OfflineLogsAvailable : AccessControlEvent
        {
            public OfflineLogsAvailable() : base(Tags.OfflineLogsAvailable) { }
            public override string ToString() => "OfflineLogsAvailable";
        }

        /// <summary>Any other kind: its element name and the element as the unit sent it.</summary>
        public sealed class Other : AccessControlEvent
        {
            public Other(string kind, XElement item) : base(Tags.Other) { Kind = kind; Item = item; }
            public string Kind { get; }
            public XElement Item { get; }
            public override string ToString() => Kind;
        }
    }

    /// <summary>A door event: the door (unique id on the unit) and what happened to it.</summary>
    public sealed class DoorEventData
    {
        public DoorEventData(string doorUniqueId, string kind, IReadOnlyDictionary<string, string> values)
        {
            DoorUniqueId = doorUniqueId;
            Kind = kind;
            Values = values;
        }

        public string DoorUniqueId { get; }
        public string Kind { get; }
        public IReadOnlyDictionary<string, string> Values { get; }
        public override string ToString() => $"{Kind} door {DoorUniqueId}";
    }

    /// <summary>An input of the unit changed state (tamper, AC fail, battery fail and the like).</summary>
    public sealed class InputEventData
    {
        public InputEventData(string inputUniqueId, string kind, bool active)
        {
            InputUniqueId = inputUniqueId;
            Kind = kind;
            Active = active;
        }

        public string InputUniqueId { get; }
        public string Kind { get; }
        public bool Active { get; }
        public override string ToString() => $"{Kind} input {InputUniqueId} {(Active ? "active" : "normal")}";
    }

    /// <summary>The unit leaves an access decision to the host: the reader, the credential read and the request id to answer.</summary>
    public sealed class HostDecisionHandoffData
    {
        public HostDecisionHandoffData(string readerUniqueId, string credential, string requestId)
        {
            ReaderUniqueId = readerUniqueId;
            Credential = credential;
            RequestId = requestId;
        }

        public string ReaderUniqueId { get; }
        public string Credential { get; }
        public string RequestId { get; }
        public override string ToString() => $"reader {ReaderUniqueId} request {RequestId}";
    }

    /// <summary>The unit is going down, and why.</summary>
    public sealed class ShutdownData
    {
        public ShutdownData(string reason) { Reason = reason; }
        public string Reason { get; }
    }
}
