/*
 * Converts between a BwcUnplayableVideoBookmark and bookmark note text. One direction builds a
 * readable, localized note from the bookmark, and the other parses XML note text back into a
 * bookmark object.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.Serialization;
using Lantedor.Utils;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Archiver.Common.Helpers
{
    public static class BookmarkNotesExtension
    {
        public static string ToBookmarkNotes(this BwcUnplayableVideoBookmark bwcUnplayableVideoBookmark)
        {
            // Start and end are held in UTC and converted to the machine's local time before
            // formatting, so the note shows local times.
            string message = string.Format(TLanguage.GetString(268438052),
                bwcUnplayableVideoBookmark.StartTimeUtc.ToLocalTime().ToLogTime(),
                bwcUnplayableVideoBookmark.EndTimeUtc.ToLocalTime().ToLogTime());
            
            // The path suffix is added only when a path is set; otherwise the note holds just the
            // time range.
            if (!string.IsNullOrEmpty(bwcUnplayableVideoBookmark.Path))
                message += $" {TLanguage.GetString(3540)}: {bwcUnplayableVideoBookmark.Path}";
            
            return message;
        }

        /// <summary>
        /// Returns null for null or empty input as well as for non-XML text, so callers must handle
        /// a null result.
        /// </summary>
        public static BwcUnplayableVideoBookmark ToBwcUnplayableVideoBookmark(this string xml)
        {
            // Bookmark notes not in XML format are skipped by checking for the starting char to prevent spamming errors
            return xml.IsNullOrEmpty() || xml[0] != '<' ? null : Lantedor.Serialization.SerializationHelper.Deserialize<BwcUnplayableVideoBookmark>(xml, null, null, null, false);
        }
    }
}
