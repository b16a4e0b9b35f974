/*
 * Parses an unsolicited notice a unit sends when it comes up. The constructor puts code 1080 and a
 * zero field in front of the payload before handing it to the base class, and sets Code to match.
 * The Parse override then reads the controller type, IP address, MAC address and hostname from
 * exactly six tokens. Key exposes the uppercased MAC.
 */
using System.Net;
using System.Text.RegularExpressions;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Api.Responses
{
    /// <summary>
    /// Notification sent by a unit to report on its own that it is up.
    /// </summary>
    public class HereIAmResponse : VertXResponse
    {
        private string m_sControllertype;
        private IPAddress m_ip;
        private string m_sMacAddress;
        private string m_sHostname;

        public HereIAmResponse(string sData)
            :base("1080;0;" + sData)
        {
            Code = 1080;
        }

        public string MacAddress
        {
            get { return m_sMacAddress; }
        }

        public string Hostname
        {
            get { return m_sHostname; }
        }

        public IPAddress IPAddress
        {
            get { return m_ip; }
        }
        public string Controllertype
        {
            get { return m_sControllertype; }
        }

        public object Key
        {
            get { return MacAddress; }
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool fIsOk = false;

            // Any count other than six is rejected, including messages with extra trailing tokens.
            if(arrTokens.Length == 6)
            {
                try
                {
                    // The pattern is not anchored, so a token that only contains a MAC-shaped run,
                    // such as "x00:1a:2b:3c:4d:5e", also passes.
                    if(Regex.IsMatch(arrTokens[2], @"([a-fA-F0-9]{2}:){5}[a-fA-F0-9]{2}"))
                    {
                        // Uppercasing makes Key equal for "0a:..." and "0A:...".
                        m_sMacAddress = arrTokens[2].ToUpper();
                        m_sHostname = arrTokens[3];
                        m_sControllertype = arrTokens[0];

                        // The MAC, hostname and type are already stored when the address fails to
                        // parse. Only the return value reports that failure.
                        if(IPAddress.TryParse(arrTokens[1], out m_ip))
                            fIsOk = true;
                    }
                }
                catch
                {}
            }
            return fIsOk;
        }
    }
}
