/*
 * Reads the reply for code 1046, which carries a time zone mnemonic as an integer in token 1.
 * Result exposes the m_nResult value inherited from the base class.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class TimeZoneMnemonicResponse : VertXResponse
    {
        private int m_nTZMnemonic;

        public int TimeZoneMnemonic
        {
            get
            {
                return this.m_nTZMnemonic;
            }
        }

        public int Result
        {
            get
            {
                return this.m_nResult;
            }
        }

        public TimeZoneMnemonicResponse(string sData)
          : base(sData)
        {
            this.Code = 1046;
        }

        protected override bool Parse(string[] arrTokens)
        {
            // Stays false when fewer than seven tokens arrive or ParseResult fails. Otherwise
            // TryParse decides: "5" gives 5, while text that is not a number returns false and
            // sets the mnemonic to 0.
            bool parsed = false;
            // Seven tokens are needed even though only token 1 is read.
            if (arrTokens.Length >= 7 && this.ParseResult(arrTokens))
                parsed = int.TryParse(arrTokens[1], out this.m_nTZMnemonic);
            return parsed;
        }
    }
}
