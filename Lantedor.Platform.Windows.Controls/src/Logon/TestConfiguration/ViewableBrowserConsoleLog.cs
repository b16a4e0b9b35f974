/*
 * Turns one browser console message into a row for the test-configuration log view. It fills the
 * inherited log fields, offers a case-insensitive search filter and builds a plain-text export of
 * the row.
 */
using System;
using System.Text;
using Lantedor.Sentinel.Resources;
using Lantedor.Platform.Windows.Controls.Tracing;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// Browser log
    /// </summary>
    public class ViewableBrowserConsoleLog : ViewableBrowserLog
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logSeverity">The <see cref="Lantedor.Diagnostics.Logging.Core.LogSeverity"/></param>
        /// <param name="message">The detailed message</param>
        /// <param name="uri">The uri</param>
        public ViewableBrowserConsoleLog(Lantedor.Diagnostics.Logging.Core.LogSeverity logSeverity, String message, String uri)
        {
            var unknownString = TLanguage.GetString(17316);
            var wormCameraString = TLanguage.GetString(17318);

            // The cast converts by underlying value, so the two severity enums must keep matching
            // numbers for the meaning to carry over.
            LogSeverity = (Lantedor.Platform.Common.Enumerations.LogSeverity)logSeverity;
            DetailedMessage = message;
            // Only a null or empty uri falls back to the localized unknown text. A uri made only
            // of spaces passes this test and is kept as given.
            if (!String.IsNullOrEmpty(uri) || !String.IsNullOrWhiteSpace(uri))
            {
                Uri = uri;
            }
            else
            {
                Uri = unknownString;
            }

            ShortDescription = wormCameraString;

            var logSeverityToStringConverter = new LogSeverityToStringConverter();
            // The converter is called with null target type, parameter and culture, and its result
            // is cast to String for display and searching.
            TypeDescription = (String)logSeverityToStringConverter.Convert(LogSeverity, null, null, null);
        }


        /// <inheritdoc />
        public override bool BrowserLogfilter(string searchText)
        {
            // All four tests run, because | does not short-circuit. A hit in any one field returns
            // true, and ShortDescription is searched through its ToString() text.
            return DetailedMessage.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                | Uri.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                | TypeDescription.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                | ShortDescription.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <inheritdoc />
        public override string ParseOutputText()
        {
            // Output is a header line "short - uri - type", then a message banner, then the
            // message followed by a blank line, every line ending in CRLF.
            StringBuilder builder = new StringBuilder();
            builder.Append(ShortDescription).Append(" - ");
            builder.Append(Uri).Append(" - ");
            builder.Append(TypeDescription).Append("\r\n");
            builder.Append("***Message***\r\n\r\n");
            builder.Append(DetailedMessage).Append("\r\n\r\n");
            return builder.ToString();
        }
    }
}
