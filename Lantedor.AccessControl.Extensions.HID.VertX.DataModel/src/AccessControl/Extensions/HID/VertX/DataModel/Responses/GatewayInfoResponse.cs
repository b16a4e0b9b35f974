/*
 * Holds gateway details from a reply of at least seven semicolon-separated fields. The fields are
 * MAC address, IP address, name, ident, board type, application version and system date. It can be
 * built from reply text or from a HereIAmMessage, whose bytes are decoded as ASCII. Key returns
 * the MAC address. Board type mapping matches only the exact texts "V1000" and "V2000" before the
 * prefix checks.
 */
using System;
using System.Text;
using System.Net;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class GatewayInfoResponse : VertXResponse
    {
        private string m_szMacAddress;
        private IPAddress m_IPAddress;
        private string m_szName;
        private int m_nIdent;
        private BoardType m_eBoardType;
        private string m_szAppVersion;
        private string m_szSystemDate;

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
        /// <summary>
        /// The MAC address serves as the key, so two responses from the same MAC give equal keys.
        /// </summary>
        public object Key
        {
            get { return this.MacAddress; }
        }

        /// <summary>
        /// A null message body becomes null data for the string constructor.
        /// </summary>
        public GatewayInfoResponse(HereIAmMessage oMsg)
            : this((oMsg.Message == null) ? null : Encoding.ASCII.GetString(oMsg.Message))
        {
        }

        public GatewayInfoResponse(string sData)
            : base(sData)
        {
			Code = 1079;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool fRetValue = false;

			// Extra tokens beyond the seventh are ignored.
			if (arrTokens.Length >= 7)
            {
                // A malformed IP address or ident throws inside the try and makes Parse return
                // false.
                try
                {
                    m_szMacAddress = arrTokens[0];
                    m_IPAddress = IPAddress.Parse(arrTokens[1]);
                    m_szName = arrTokens[2];
                    m_nIdent = Int32.Parse(arrTokens[3]);
                    m_szAppVersion = arrTokens[5];
                    m_szSystemDate = arrTokens[6];

                    string szBoardType = arrTokens[4];
                    // "V2-V1000" or "V2-V2000" do not match these exact checks and, lacking an
                    // "E4" or "EH" prefix, become EntraPro.
                    if (szBoardType.Equals("V1000"))
                        m_eBoardType = BoardType.V1000;
                    else if (szBoardType.Equals("V2000"))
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
