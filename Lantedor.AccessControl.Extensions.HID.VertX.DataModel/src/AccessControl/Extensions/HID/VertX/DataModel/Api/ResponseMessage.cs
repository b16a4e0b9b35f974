using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// Response returned by the gateway after receiving a Request.
    /// </summary>
    public class ResponseMessage
    {
        /// <summary>
        /// Gets or sets the cookie.  This is a unique identifier used to correlate a response with a reqest.
        /// </summary>
        /// <value>The cookie.</value>
        public int Cookie { get; set; }

        /// <summary>
        /// Tells whether the response should be dropped. In the latter, the Roundtable will stop waiting (return a timeout) without waiting for the expiration of the timer.
        /// This can be desired if you know that you are sending it to the wrong Cookie, or that a response received by another Cookie should have been received by us.
        /// In such circumstances resetting the timer can be useful.
        /// Note that it comes really handy when receiving a DeleteAllResult.Partial since DeleteAll has the nasty habit of deleting things from different tables.
        /// </summary>
        public bool DropResponse { get; set; }

        private string m_msg;
        public string Message
        {
            get
            {
                return m_msg;
            }
            set
            {
                // Trimming first matters because Code reads the final character as the delimiter;
                // trailing whitespace would otherwise become the delimiter.
                m_msg = (value == null) ? null : value.Trim();
            }
        }

        /// <summary>
        /// Parses the leading number of the reply. The last character is taken as the field
        /// delimiter, so "12;abc;" splits on ';' and yields code 12.
        /// </summary>
        public CommToHostMsg Code
        {
            get
            {
                // Returns -1 for a null or empty message or a non-numeric first field, which must
                // be handled as "no code".
                if (!string.IsNullOrEmpty(Message))
                {
                    char delimiter = Message[Message.Length - 1];
                    var split = Message.Split(delimiter);

                    if (split.Length > 0)
                    {
                        if (int.TryParse(split[0], out int code))
                        {
                            return (CommToHostMsg)code;
                        }
                    }
                }
                return (CommToHostMsg)(-1);
            }
        }

        /// <summary>
        /// Gets or sets the timeout flag which tells the caller that the request did not succeed.
        /// </summary>
        /// <value>The timeout flag.</value>
        public bool Timedout { get; set; }
    }
}
