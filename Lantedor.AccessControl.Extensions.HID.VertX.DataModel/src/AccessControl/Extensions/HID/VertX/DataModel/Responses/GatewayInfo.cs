/*
 * Builds gateway details from a semicolon-separated reply with exactly seven fields: MAC address,
 * IP address, name, ident, board type, application version and system date. The static Parse is
 * the only way to obtain an instance, and it returns null when the field count or any parse is
 * wrong. The board type text maps to an enumeration by exact match or prefix, and any unknown text
 * falls back to EntraPro.
 */
using System;
using System.Net;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	public class GatewayInfo
	{
		public string MacAddress
		{
			get { return m_szMacAddress; }
		}

		public IPAddress IPAddress
		{
			get { return m_IPAddress; }
		}

		public string Name
		{
			get { return m_szName; }
		}

		public int Ident
		{
			get { return m_nIdent; }
		}

		public BoardType BoardType
		{
			get { return m_eBoardType; }
		}

		public string AppVersion
		{
			get { return m_szAppVersion; }
		}

		public string SystemDate
		{
			get { return m_szSystemDate; }
		}

		private string m_szMacAddress;
		private IPAddress m_IPAddress;
		private string m_szName;
		private int m_nIdent;
		private BoardType m_eBoardType;
		private string m_szAppVersion;
		private string m_szSystemDate;

		/// <summary>
		/// Private so that callers must go through Parse, which never hands out a half-parsed
		/// instance.
		/// </summary>
		private GatewayInfo()
		{}

		public static GatewayInfo Parse(string sData)
		{
			GatewayInfo oGatewayInfo = new GatewayInfo();

			if (oGatewayInfo.ParseGatewayInfo(sData))
			{
				return oGatewayInfo;
			}
			return null;
		}

		private bool ParseGatewayInfo(string sGatewayInfo)
		{
			bool fRetValue = false;

			// Only surrounding whitespace is trimmed; a trailing semicolon produces an eighth
			// token and the reply is rejected.
			string[] szTokens = sGatewayInfo.Trim().Split(';');
			if (szTokens.Length == 7)
			{
				// IPAddress.Parse and Int32.Parse throw on bad input; the catch turns that into
				// false, and Parse then discards the instance.
				try
				{
					m_szMacAddress = szTokens[0];
					m_IPAddress = IPAddress.Parse(szTokens[1]);
					m_szName = szTokens[2];
					m_nIdent = Int32.Parse(szTokens[3]);
					m_szAppVersion = szTokens[5];
					m_szSystemDate = szTokens[6];

					string szBoardType = szTokens[4];
					// For example "V2-V2000" maps to V2000, "E4xx" to EntraProV4, "EHxx" to
					// EntraHidNodeFw5, and "XYZ" to EntraPro.
					if ((szBoardType.Equals("V1000")) || (szBoardType.Equals("V2-V1000")))
						m_eBoardType = BoardType.V1000;
					else if ((szBoardType.Equals("V2000")) || (szBoardType.Equals("V2-V2000")))
						m_eBoardType = BoardType.V2000;
					else if (szBoardType.StartsWith("E4"))
						m_eBoardType = BoardType.EntraProV4;
                    else if (szBoardType.StartsWith("EH"))
                        m_eBoardType = BoardType.EntraHidNodeFw5;
                    else
						m_eBoardType = BoardType.EntraPro;
					fRetValue = true;
				}
				catch (Exception)
				{}
			}
			return fRetValue;
		}
	}
}
