/*
 * Reads a two-field reply, a result code and a permission value.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class FileStatusResponse : VertXResponse
    {
        private int m_nPermission;

        public int Permission
        {
            get { return m_nPermission; }
        }
        public int Result
        {
            get { return m_nResult; }
        }

        public FileStatusResponse() : this(0)
        {
        }
        /// <summary>
        /// Builds a reply text such as "0;5;" for permission 5, so the parameterless constructor
        /// yields "0;0;".
        /// </summary>
        public FileStatusResponse(int nPermission) : this(string.Format("0;{0};", nPermission))
        {
		}
		public FileStatusResponse(string sData)
            : base(sData)
        {
            Code = 1028;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool ok = false;

            if (arrTokens.Length >= 2)
            {
                // The else branch covers both a negative result and a non-numeric one, in which
                // case TryParse leaves m_nResult at 0 before the trace.
                if (int.TryParse(arrTokens[0], out m_nResult) && (m_nResult >= 0))
                {
                    // A non-numeric permission returns false even though the result was accepted.
                    if (int.TryParse(arrTokens[1], out m_nPermission))
                    {
                        ok = true;
                    }
                }
                else
                {
                    TraceVertxErrorCode(m_nResult);
                }
            }

            return ok;
        }
    }
}
