namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Represents an interface status event
    /// </summary>
    public class InterfaceStatusEventLogMessage : EventLogMessage
    {
        /// <summary>
        /// Gets the ID of the interface
        /// </summary>
        public byte InterfaceId { get { return m_interfaceId; } }

        /// <summary>
        /// Gets status of the interface.
        /// </summary>
        public int Status { get { return m_status; } }

        private byte m_interfaceId;

        private int m_status;

        /// <summary>
        /// Constructor of <see cref="InterfaceStatusEventLogMessage"/>
        /// </summary>
        /// <param name="rawData">Raw data as received from the <see cref="Device_Configuration.VertXNetworkController"/>,
        /// with no modifications.</param>
        public InterfaceStatusEventLogMessage(string rawData) : base(rawData)
        {
            // Token 8 must fit in a byte (0-255) and token 9 must be an int; if either check fails
            // the message is marked invalid. Fewer than ten tokens throws here instead.
            if (byte.TryParse(m_arrTokens[8], out m_interfaceId))
            {
                if (int.TryParse(m_arrTokens[9], out m_status))
                    m_fIsValid = true;
                else
                    m_fIsValid = false;
            }
            else
                m_fIsValid = false;
        }
    }
}
