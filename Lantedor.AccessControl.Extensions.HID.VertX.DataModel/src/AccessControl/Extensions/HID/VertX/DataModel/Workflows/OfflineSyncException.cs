/*
 * An exception for offline sync failures that carries either an integer error code or a list of
 * messages, whose first entry becomes the exception message and the rest extra messages; ToString
 * prints all of them.
 */
using System.Collections.Generic;
using System.Text;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows
{
    public class OfflineSyncException : System.Exception
    {
        #region Properties
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Returns the internal list itself, so callers can change its entries.
        /// </summary>
        public List<string> ExtraMessages
        {
            get { return m_lstMessages; }
        }

        private readonly List<string> m_lstMessages = new List<string>();
        #endregion

        #region Constructor
        public OfflineSyncException(string sMessage)
            : this(sMessage, 0)
        {
        }

        public OfflineSyncException(string sMessage, int errorCode)
            : base(sMessage)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// ["A","B","C"] gives Message "A" and ExtraMessages "B","C"; a null or empty list gives an
        /// empty message, and ErrorCode stays 0.
        /// </summary>
        public OfflineSyncException(List<string> extraMessages)
            : base(extraMessages != null && extraMessages.Count > 0 ? extraMessages[0] : string.Empty)
        {
            if (extraMessages != null)
            {
                m_lstMessages.AddRange(extraMessages);
                if (m_lstMessages.Count > 0)
                {
                    m_lstMessages.RemoveAt(0); // Remove message from extra messages
                }
            }
        }
        #endregion

        public override string ToString()
        {
            var strBuilder = new StringBuilder();

            strBuilder.AppendLine(base.ToString());

            // The base text usually contains the message already, so Message is printed again on
            // its own line.
            if (Message != null) strBuilder.AppendLine(Message);
            foreach (string extraMessage in m_lstMessages)
            {
                strBuilder.AppendLine(extraMessage);
            }

            return strBuilder.ToString();
        }
    }
}
