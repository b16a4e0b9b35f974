/*
 * Carries how many card slots are used and how many exist in total, either read from a reply or
 * built from two numbers. The numeric constructor formats the counts as "used;total;" and hands
 * that text to the string constructor, so both routes share one construction path. Result exposes
 * the base class's result field.
 */
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class NumberOfCardsResponse : VertXResponse
    {
        private int m_nCardUsed;
        private int m_nCardTotal;

        public int CardUsed
        {
            get
            {
                return this.m_nCardUsed;
            }
        }

        public int CardTotal
        {
            get
            {
                return this.m_nCardTotal;
            }
        }

        public int Result
        {
            get
            {
                return this.m_nResult;
            }
        }

        public NumberOfCardsResponse()
          : this(0, 0)
        {
        }

        public NumberOfCardsResponse(int nCardUsed, int nCardTotal)
          : this(string.Format("{0};{1};", nCardUsed, nCardTotal))
        {
        }

        public NumberOfCardsResponse(string sData)
          : base(sData)
        {
            this.Code = 1089;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool parsed = false;
            // The checks short-circuit left to right, so the counts are read only after at least
            // three tokens are present and ParseResult succeeds. TryParse sets a failed count to
            // zero and returns false instead of throwing. With a passing result check, "12" and
            // "500" give CardUsed 12 and CardTotal 500.
            if (arrTokens.Length >= 3 && this.ParseResult(arrTokens) && (int.TryParse(arrTokens[1], out this.m_nCardUsed) && int.TryParse(arrTokens[2], out this.m_nCardTotal)))
                parsed = true;
            return parsed;
        }
    }
}
