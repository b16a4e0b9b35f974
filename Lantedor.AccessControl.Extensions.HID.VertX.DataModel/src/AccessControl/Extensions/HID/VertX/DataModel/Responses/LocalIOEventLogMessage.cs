/*
 * Parses a local input state change event log line, using the tokens split by EventLogMessage.
 * Token 8 is read as the IO event number and token 9 as the status. InputState combines the two.
 * UpdateInputState passes the number and that state to
 * InterfaceIOEventLogMessage.UpdateInputState.
 */
using System;
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Represents a local input state change event log.
    /// </summary>
    public class LocalIOEventLogMessage : EventLogMessage, IInputStateConvertible, IIOEventNumber
    {
        /// <summary>
        /// The event number.
        /// </summary>
        private readonly uint m_nIOEventNumber;

        /// <summary>
        /// The input state
        /// </summary>
        public InputState InputState
        {
            get
            {
                // Only the exact string "1" counts as active. Any other status, including the
                // empty default, falls to the inactive branch.
                bool bActive = m_sStat == "1";
                if (bActive)
                {
                    // Event numbers 1100 to 1118 inclusive are reported as trouble states. For
                    // example, event 1105 with status "1" gives Trouble, while event 1200 with
                    // status "1" gives Active.
                    if (m_nIOEventNumber >= 1100u
                        && m_nIOEventNumber <= 1118u)
                    {
                        return InputState.Trouble;
                    }
                    return InputState.Active;
                }
                else
                {
                    if (m_nIOEventNumber >= 1100u
                        && m_nIOEventNumber <= 1118u)
                    {
                        return InputState.OffTrouble;
                    }
                    return InputState.Normal;
                }
            }
        }

        /// <summary>
        /// IO event number.
        /// </summary>
        public uint IOEventNumber
        {
            get { return m_nIOEventNumber; }
        }

        public string Stat
        {
            get { return m_sStat; }
        }

        private readonly string m_sStat = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalIOEventLogMessage"/> class.
        /// </summary>
        /// <param name="sData">The data.</param>
        public LocalIOEventLogMessage(string sData) : base(sData)
        {
            // With fewer than 10 tokens, the event number stays 0 and Stat stays empty, so
            // InputState reads Normal.
            if (IsValid && m_arrTokens is not null && m_arrTokens.Length >= 10)
            {
                uint nValue;
                // On a failed parse, nValue is 0 and is still stored below. IsValid turns false,
                // but Stat is still taken from token 9.
                if (!uint.TryParse(m_arrTokens[8], out nValue))
                {
                    IsValid = false;
                }
                m_nIOEventNumber = nValue;
                m_sStat = m_arrTokens[9];
            }
        }

        public void UpdateInputState(ExtensionBase oExtension, DateTime dtTimestamp, List<InputStateLog> inputStateLogs)
        {
            InterfaceIOEventLogMessage.UpdateInputState(
                oExtension,
                32,
                IOEventNumber,
                InputState,
                dtTimestamp,
                inputStateLogs);
        }
    }
}
