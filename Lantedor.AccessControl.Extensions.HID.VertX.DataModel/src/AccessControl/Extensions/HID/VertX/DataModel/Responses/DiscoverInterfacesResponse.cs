/*
 * Strips the leading status code from the raw reply and hands the remainder to DiscoverInterfaces,
 * exposing its interface boards.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	using System;
	using System.Collections.Generic;

	public class DiscoverInterfacesResponse : VertXResponse
	{
		private readonly DiscoverInterfaces m_oInterfaces;

		public IEnumerable<InterfaceBoard> InterfaceBoards { get { return m_oInterfaces.InterfaceBoards; } }

		public int Result
		{
			get { return m_nResult; }
		}

		public DiscoverInterfaces DiscoverInterfaces
		{
			get { return m_oInterfaces; }
		}

		public DiscoverInterfacesResponse(string sData)
			: base(sData)
		{
			Code = 1092;
			// Remove the return status code
			int nStatusPos = RawMessage.IndexOf(';');
			// Without a semicolon the whole message is passed on unchanged.
			if (nStatusPos >= 0)
			{
				RawMessage = RawMessage.Substring(nStatusPos + 1).Trim();
			}

			// The parsed object also backs InterfaceBoards.
			m_oInterfaces = new DiscoverInterfaces(RawMessage);
		}
	}
}
