using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A live-event session the unit opened (PollStartSession): where to long-poll for events, where to hang
    /// up, and whether the unit accepts a poll being sent again.
    /// </summary>
    [XmlRoot("Session")]
    public class SessionInformation
    {
        public string LongPollUri { get; set; }

        public string HangupUri { get; set; }

        public bool SupportsRetry { get; set; }
    }
}
