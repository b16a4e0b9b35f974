/*
 * Reads the reply to an interface memory read and keeps the second field as the value read.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	public class InterfaceMemoryResponse : VertXResponse
	{
		private string m_sValue = string.Empty;

		public int Result { get { return m_nResult; } }
		public string ValueRead { get { return m_sValue; } }

		public InterfaceMemoryResponse(string sData)
            : base(sData)
        {
			Code = 1006;
        }

        protected override bool Parse(string[] arrTokens)
        {
			bool fRetValue = false;
			// Needs both a second token and a result that ParseResult accepts; otherwise ValueRead
			// stays empty.
			if (arrTokens.Length >= 2 && ParseResult(arrTokens))
			{
				m_sValue = arrTokens[1];
				fRetValue = true;
			}

            return fRetValue;
        }
    }
}
