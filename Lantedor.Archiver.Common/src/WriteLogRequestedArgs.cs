/*
 * Immutable event arguments for a request to write a log entry. They carry the event type, its
 * source, the time and free-text notes, all set once in the constructor.
 */
using System;
using Lantedor.Archiver.Common.Enums;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Archiver.Common
{
    public class WriteLogRequestedArgs : System.EventArgs
    {
        public OmnicastEvent EventType { get; }
        public UniqueSource Source { get; }
        public DateTime Time { get; }
        public string Notes { get; }

        public WriteLogRequestedArgs(OmnicastEvent eventType, UniqueSource source, DateTime time, string notes)
        {
            EventType = eventType;
            Source = source;
            Time = time;
            Notes = notes;
        }
    }
}
