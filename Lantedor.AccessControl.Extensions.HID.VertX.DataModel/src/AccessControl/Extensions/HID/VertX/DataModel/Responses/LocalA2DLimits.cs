/*
 * Reads a device reply carrying four limit bytes and exposes them through read-only properties.
 * Parse receives the reply already split into tokens. It fills all four fields only when the token
 * count and the leading zero both match; otherwise it fills none.
 */
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using System.Globalization;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class LocalA2DLimits : VertXResponse
    {
        private byte m_bHRUL;
        private byte m_bHRLL;
        private byte m_bLRUL;
        private byte m_bLRLL;

        public byte HRUL
        {
            get
            {
                return this.m_bHRUL;
            }
        }

        public byte HRLL
        {
            get
            {
                return this.m_bHRLL;
            }
        }

        public byte LRUL
        {
            get
            {
                return this.m_bLRUL;
            }
        }

        public byte LRLL
        {
            get
            {
                return this.m_bLRLL;
            }
        }

        public LocalA2DLimits(string sData)
          : base(sData)
        {
            this.Code = 1054;
        }

        protected override bool Parse(string[] arrTokens)
        {
            // Only exactly five tokens with a leading zero are accepted. A non-numeric first token
            // makes int.Parse throw rather than return false.
            if (arrTokens.Length == 5 && int.Parse(arrTokens[0]) == 0)
            {
                // Each limit is hexadecimal, so tokens "FA", "C8", "64", "32" give 250, 200, 100
                // and 50. A value above FF throws an OverflowException.
                this.m_bHRUL = byte.Parse(arrTokens[1], NumberStyles.HexNumber);
                this.m_bHRLL = byte.Parse(arrTokens[2], NumberStyles.HexNumber);
                this.m_bLRUL = byte.Parse(arrTokens[3], NumberStyles.HexNumber);
                this.m_bLRLL = byte.Parse(arrTokens[4], NumberStyles.HexNumber);
                return true;
            }
            return false;
        }
    }
}
