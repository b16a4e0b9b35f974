/*
 * Turns the unit's event XML into typed events and back. ParseLiveEvents and ParseEvents run each
 * Live child through ParseLive, which reads the timestamp and hands the first child element to
 * ParseEvent; ParseEvent picks the event type from that element's local name. Format and
 * FormatEvent rebuild the same shape for logging. The class keeps no state, and each call creates
 * its own XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SMC.Protocol.HostEvents
{
    /// <summary>
    /// Reads the unit's event XML: a list of <c>Live</c> elements (attribute <c>TimeStamp</c>, one child element
    /// naming the event kind), as polls and offline log chunks answer them.
    /// </summary>
    public static class HostEvents
    {
        /// <summary>
        /// Only direct children named Live with no namespace are read. A FormatException from any
        /// one of them aborts the whole list.
        /// </summary>
        public static IReadOnlyList<Live> ParseLiveEvents(XElement root)
            => root.Elements("Live").Select(ParseLive).ToList();

        /// <summary>
        /// Same as ParseLiveEvents, but drops the timestamps.
        /// </summary>
        public static IReadOnlyList<AccessControlEvent> ParseEvents(XElement root)
            => root.Elements("Live").Select(e => ParseLive(e).Event).ToList();

        public static Live ParseLive(XElement live)
        {
            var stamp = (string)live.Attribute("TimeStamp");
            // With no TimeStamp the event gets the parse time. A stamp without an offset is taken
            // as UTC. One with an offset is converted to UTC: 10:00+02:00 becomes 08:00.
            var time = stamp == null
                ? DateTime.UtcNow
                : DateTime.Parse(stamp, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            // Only the first child element counts; others are ignored. With no child, ParseEvent
            // gets null and throws.
            return new Live(time, ParseEvent(live.Elements().FirstOrDefault()));
        }

        public static AccessControlEvent ParseEvent(XElement e)
        {
            if (e == null)
                throw new FormatException("A Live element carries no event");
            // Matching on the local name ignores any namespace on the event element.
            switch (e.Name.LocalName)
            {
                case "SpecialDoorEvent":
                    // Values holds every child, Door and Kind included. Two children with the same
                    // name make ToDictionary throw.
                    return new AccessControlEvent.SpecialDoorEvent(new DoorEventData(
                        (string)e.Element("Door"), (string)e.Element("Kind"),
                        e.Elements().ToDictionary(c => c.Name.LocalName, c => c.Value)));
                case "Shutdown":
                    // A missing Reason becomes an empty string, so Shutdown.ToString never sees
                    // null.
                    return new AccessControlEvent.Shutdown(new ShutdownData((string)e.Element("Reason") ?? string.Empty));
                case "OfflineSynchronizationCredentialsUpdated":
                    return new AccessControlEvent.OfflineSynchronizationCredentialsUpdated();
                case "HealthReportDeltaUpdate":
                    // The reader is disposed once deserialization returns.
                    using (var reader = e.Element("HealthReport")?.CreateReader())
                    {
                        if (reader == null)
                            throw new FormatException("HealthReportDeltaUpdate without HealthReport");
                        return new AccessControlEvent.HealthReportDeltaUpdate(
                            (HealthReport.HealthReport)new XmlSerializer(typeof(HealthReport.HealthReport)).Deserialize(reader));
                    }
                case "HostDecisionHandoff":
                    return new AccessControlEvent.HostDecisionHandoff(new HostDecisionHandoffData(
                        (string)e.Element("Reader"), (string)e.Element("Credential"), (string)e.Element("RequestId")));
                case "SpecialInput":
                    return new AccessControlEvent.SpecialInput(new InputEventData(
                        (string)e.Element("Input"), (string)e.Element("Kind"), (bool?)e.Element("Active") ?? false));
                case "HWModelReloadRequested":
                    return new AccessControlEvent.HWModelReloadRequested();
                case "OfflineLogsAvailable":
                    return new AccessControlEvent.OfflineLogsAvailable();
                default:
                    // Unknown kinds keep their whole element, so FormatEvent can write them back
                    // unchanged.
                    return new AccessControlEvent.Other(e.Name.LocalName, e);
            }
        }

        /// <summary>Writes an event back as the unit sends it (for the logs).</summary>
        public static XElement Format(string rootName, Live live)
            => new XElement(rootName, new XAttribute("TimeStamp", live.TimeStamp.ToString("o", CultureInfo.InvariantCulture)), FormatEvent(live.Event));

        public static XElement FormatEvent(AccessControlEvent e)
        {
            switch (e)
            {
                case AccessControlEvent.SpecialDoorEvent d:
                    // Only Values is written; Door and Kind survive because parsing copied them
                    // into it.
                    return new XElement("SpecialDoorEvent", d.Item.Values.Select(kv => new XElement(kv.Key, kv.Value)));
                case AccessControlEvent.Shutdown s:
                    return new XElement("Shutdown", new XElement("Reason", s.Item.Reason));
                case AccessControlEvent.HealthReportDeltaUpdate h:
                    var writer = new StringWriter();
                    new XmlSerializer(typeof(HealthReport.HealthReport)).Serialize(writer, h.Item);
                    return new XElement("HealthReportDeltaUpdate", XElement.Parse(writer.ToString()));
                case AccessControlEvent.HostDecisionHandoff h:
                    return new XElement("HostDecisionHandoff", new XElement("Reader", h.Item.ReaderUniqueId), new XElement("Credential", h.Item.Credential), new XElement("RequestId", h.Item.RequestId));
                case AccessControlEvent.SpecialInput i:
                    // The bool is written as true or false, which parses back the same.
                    return new XElement("SpecialInput", new XElement("Input", i.Item.InputUniqueId), new XElement("Kind", i.Item.Kind), new XElement("Active", i.Item.Active));
                case AccessControlEvent.Other o:
                    return new XElement(o.Item);
                default:
                    // Kinds without data fall here. Their class names equal the element names
                    // ParseEvent expects, so OfflineLogsAvailable round-trips.
                    return new XElement(e.GetType().Name);
            }
        }
    }
}
