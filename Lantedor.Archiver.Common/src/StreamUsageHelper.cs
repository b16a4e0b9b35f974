/*
 * Converts stream-usage GUIDs from StreamingType to their names and back, through two fixed
 * dictionaries built once in the static constructor. Names match without regard to case, and each
 * GUID maps back to one canonical spelling.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Archiver.Common
{
    public static class StreamUsageHelper
    {
        private static readonly Dictionary<Guid, string> m_streamUsageGuidToString;
        private static readonly Dictionary<string, Guid> m_streamUsageStringToGuid;

        static StreamUsageHelper()
        {
            // Keys are lowercased so that lookups can lowercase the input: "HIGHRES" and "highres"
            // both find HighRes. Adding a usage means adding it to both maps.
            m_streamUsageStringToGuid = new Dictionary<string, Guid>
            {
                { "Live".ToLowerInvariant(), StreamingType.Live },
                { "Archiving".ToLowerInvariant(), StreamingType.Archiving },
                { "Export".ToLowerInvariant(), StreamingType.Export },
                { "HighRes".ToLowerInvariant(), StreamingType.HighRes },
                { "LowRes".ToLowerInvariant(), StreamingType.LowRes },
                { "Remote".ToLowerInvariant(), StreamingType.Remote },
                { "EdgePlayback".ToLowerInvariant(), StreamingType.EdgePlayback }
            };
            // The values here are the mixed-case spellings that StreamUsageGuidToString returns.
            m_streamUsageGuidToString = new Dictionary<Guid, string>
            {
                { StreamingType.Live, "Live" },
                { StreamingType.Archiving, "Archiving" },
                { StreamingType.Export, "Export" },
                { StreamingType.HighRes, "HighRes" },
                { StreamingType.LowRes, "LowRes" },
                { StreamingType.Remote, "Remote" },
                { StreamingType.EdgePlayback, "EdgePlayback" }
            };
        }

        public static string StreamUsageGuidToString(Guid streamUsage)
        {
            // An unknown GUID gives null.
            return m_streamUsageGuidToString.TryGetValue(streamUsage, out var streamUsageString) ? streamUsageString : null;
        }

        public static Guid StreamUsageStringToGuid(string streamUsage)
        {
            // A null or unknown name gives Guid.Empty instead of throwing.
            return streamUsage != null && m_streamUsageStringToGuid.TryGetValue(streamUsage.ToLowerInvariant(), out var streamUsageGuid)
                ? streamUsageGuid
                : Guid.Empty;
        }
    }
}
