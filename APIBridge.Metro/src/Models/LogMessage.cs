using System;

namespace APIBridge.Metro.Models
{
    /// <summary>One log panel line: when it was logged, its level and text.</summary>
    public class LogMessage
    {
        public LogMessage(LogLevel level, string message)
        {
            Level = level;
            Message = message;
            Timestamp = DateTime.Now;
        }

        public DateTime Timestamp { get; }
        public LogLevel Level { get; }
        public string Message { get; }

        public override string ToString() => $"[{Timestamp:HH:mm:ss}] [{Level}] {Message}";
    }
}
