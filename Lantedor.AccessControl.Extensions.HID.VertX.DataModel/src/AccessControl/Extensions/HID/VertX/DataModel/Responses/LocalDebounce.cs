/*
 * Reads a device reply holding a single iteration count. It needs exactly two tokens, with the
 * first equal to zero.
 */
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class LocalDebounce : VertXResponse
    {
        private byte m_bIterations;

        public byte Iterations
        {
            get
            {
                return this.m_bIterations;
            }
        }

        public LocalDebounce(string sData)
          : base(sData)
        {
            this.Code = 1083;
        }

        protected override bool Parse(string[] arrTokens)
        {
            if (arrTokens.Length == 2 && int.Parse(arrTokens[0]) == 0)
            {
                // Unlike the limit replies this token is decimal, so "10" yields 10. Anything
                // above 255 throws OverflowException.
                this.m_bIterations = byte.Parse(arrTokens[1]);
                return true;
            }
            return false;
        }
    }
}
