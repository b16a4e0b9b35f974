/*
 * Turns one HttpResponseMessage into a collapsed log row. Status, method and request URI fill the
 * summary fields. The reason phrase, HTTP version and headers are appended to DetailedMessage as
 * labelled lines, so the row can be searched or exported as text.
 */
using System;
using System.Net.Http;
using System.Text;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// HttpLogs
    /// </summary>
    public class ViewableHttpLog : ViewableBrowserLog
    {
        /// <summary>
        /// These are write-only helpers. Each setter reads the current DetailedMessage, appends
        /// "label: value" plus CRLF and stores the result back, so each assignment adds a line
        /// instead of replacing one.
        /// </summary>
        private String ReasonPhrase
        {
            set
            {
                // A null or empty reason phrase adds nothing. The version and header setters
                // always append their line, even when the value is empty.
                if (!String.IsNullOrEmpty(value))
                {
                    var detailedMessage = DetailedMessage;
                    detailedMessage += TLanguage.GetString(7467);
                    detailedMessage += ": ";
                    detailedMessage += value;
                    detailedMessage += "\r\n";
                    SetValue(DetailedMessageProperty,detailedMessage);
                }
            }
        }
        private String HeaderResponse
        {
            set
            {
                var responseString = DetailedMessage;
                responseString += TLanguage.GetString(13165);
                responseString += ": ";
                responseString += value;
                responseString += "\r\n";
                SetValue(DetailedMessageProperty, responseString);
            }
        }
        private String VersionResponse
        {
            set
            {
                var responseString = DetailedMessage;
                responseString += TLanguage.GetString(1354);
                responseString += ": ";
                responseString += value;
                responseString += "\r\n";
                SetValue(DetailedMessageProperty, responseString);
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="response">The <see cref="HttpResponseMessage"/></param>
        public ViewableHttpLog(HttpResponseMessage response)
        {
            Collapsed = true;
            // StatusCode.ToString() gives the enum name, for example NotFound for a 404 response.
            TypeDescription = response.StatusCode.ToString();
            // The order of these three assignments sets the order of lines in DetailedMessage:
            // reason phrase first, then version, then headers.
            ReasonPhrase = response.ReasonPhrase;
            VersionResponse = response.Version.ToString();
            HeaderResponse = response.Headers.ToString();
            // Uri and ShortDescription come from the request attached to the response, not from
            // the response itself.
            Uri = response.RequestMessage.RequestUri.ToString();
            ShortDescription = response.RequestMessage.Method.ToString();
            LogSeverity = LogSeverity.Information;
        }

        /// <inheritdoc />
        public override bool BrowserLogfilter(string searchText)
        {
            // All four fields are searched case-insensitively. Because | does not short-circuit,
            // every test runs, and a match in any field returns true.
            return ShortDescription.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                | Uri.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                | TypeDescription.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0
                | DetailedMessage.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <inheritdoc />
        public override string ParseOutputText()
        {
            // Output is "method - uri status" on the first line, then a Details banner, then the
            // accumulated detail lines and a blank line.
            StringBuilder builder = new StringBuilder();
            builder.Append(ShortDescription).Append(" - ");
            builder.Append(Uri).Append(" ");
            builder.Append(TypeDescription).Append("\r\n");
            builder.Append("***Details***\r\n\r\n");
            builder.Append(DetailedMessage).Append("\r\n\r\n");
            return builder.ToString();
        }
    }
}
