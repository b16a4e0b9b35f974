/*
 * A reply that carries only an integer result, read from its first token. The enum-based
 * constructors build a raw text of the form "0;0;<result>;" and set Code from the message enum.
 * Both the code and the result default to -1.
 */
using System;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class SimpleResponse : VertXResponse
    {
        public int Result
        {
            get
            {
                return m_nResult;
            }
        }

        public SimpleResponse()
            : this((CommToHostMsg)(-1))
        {
        }
        
        public SimpleResponse(CommToHostMsg eCode)
            : this(eCode, -1)
        {
        }

        public SimpleResponse(string strRaw)
            : base(strRaw)
        {
        }

        public SimpleResponse(CommToHostMsg eCode, int nResult) 
            : base(string.Format("0;0;{0};", nResult))
        {
            this.Code = (int)eCode;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool successFlag = false;

            if (arrTokens.Length != 0)
            {
                // TryParse leaves m_nResult at zero and reports failure when the first token is
                // not an integer. An empty token list fails without touching the field.
                successFlag = Int32.TryParse(arrTokens[0], out m_nResult);
            }

            return successFlag;
        }
    }
}
