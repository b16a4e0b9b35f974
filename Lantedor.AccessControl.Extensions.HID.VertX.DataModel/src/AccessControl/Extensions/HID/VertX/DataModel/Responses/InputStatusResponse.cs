/*
 * Carries the input-state bits of an interface board as a number parsed from hex, with the
 * device's online state. One constructor records only the polled interface id and marks itself
 * valid with no data. Another wraps bare hex data with a fixed prefix and takes the state from its
 * argument. A third takes a full reply, reads the state from token 1 and keeps only token 2 as the
 * raw message. Parse accepts either a lone hex token or at least three tokens with a non-negative
 * result.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class InputStatusResponse : VertXResponse
    {
        private EDeviceState m_eOnline;
        public EDeviceState DeviceState { get { return m_eOnline; } }
        public int Result { get { return m_nResult; } }
        public long InputStates { get { return m_nInputState; } }
        public int InterfaceID { get { return m_nInterfaceID; } }

        /// <summary>
        /// -1 unless the polled-board constructor set it.
        /// </summary>
        private readonly int m_nInterfaceID = -1;
        /// <summary>
        /// -1 until some hex input state has been parsed.
        /// </summary>
        private long m_nInputState = -1;

        public InputStatusResponse(int nLastBoardPolled) : base(null)
        {
            m_nInterfaceID = nLastBoardPolled;
            IsValid = true;
        }
        /// <summary>
        /// Wraps the data as "-1;0;&lt;data&gt;;", so the result token is -1 and the state token is
        /// 0.
        /// </summary>
        public InputStatusResponse(string sData, int nState) : base((-1).ToString() + ";0;" + sData + ";")
        {
            m_eOnline = (EDeviceState)nState;
        }
        public InputStatusResponse(string sData) : base(sData)
        {
            string[] temp = this.RawMessage.Split(';');
            // Needs at least three tokens in the reply; int.Parse throws if token 1 is not a
            // number.
            int state = int.Parse(temp[1].Trim());
            m_eOnline = (EDeviceState)state;
            this.RawMessage = temp[2].Trim();
        }

        protected override bool Parse(string[] arrTokens)
        {
            // A single token is taken as the hex input state alone, which fits the RawMessage that
            // the one-argument constructor has reduced to token 2.
            if (arrTokens.Length == 1)
            {
                ParseInputStatus(arrTokens[0]);
                return true;
            }
            else
            {
                if (arrTokens.Length >= 3)
                {
                    Int32.TryParse(arrTokens[0], out m_nResult);
                    if (m_nResult >= 0)
                    {
                        m_eOnline = (EDeviceState)Int32.Parse(arrTokens[1]);
                        ParseInputStatus(arrTokens[2]);

                        return true;
                    }
                }
            }
            return false;
        }
        private void ParseInputStatus(string szData)
        {
            // remove space
            string data = szData.Replace(" ", "");

            // Spaces are removed before base-16 conversion, so "00 0F" becomes "000F" and gives
            // 15; a non-hex character makes Convert.ToInt64 throw.
            m_nInputState = Convert.ToInt64(data, 16);
        }
    }
}
