// Stand-in for the host platform's door auto-unlock override (a temporary unlock or lock of a door between two times, UTC).
using System;

namespace Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject
{
    public interface IDoorAutoUnlockOverride
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }

        /// <summary>The door is unlocked over the period; else it stays locked.</summary>
        bool IsUnlocking { get; }

        /// <summary>The override as XML text.</summary>
        string Serialize();
    }
}
