/*
 * Parses a semicolon-separated discovery reply into its MAC address, hostname, IP, gateway id,
 * board type, build version and build date. IsValid is true only when there are exactly nine
 * non-empty tokens, the first is "discovered", the second contains a digit, and every field after
 * that parses. Empty tokens are removed before counting, so an empty field shifts the later ones
 * and makes the reply fail the count. Exceptions are caught and leave the reply invalid. The
 * constructor needs a non-null string.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Api.Responses
{
    public class DiscoveryResponse
    {
        private string m_sMacAddress;
        private string m_sHostname;
        private IPAddress m_ip;
        private int m_nGatewayId;
        private string m_sBoardType;
        private Version m_oVersion;
        private DateTime m_dtDate;
        private bool m_fIsValid;

        public DiscoveryResponse(string sData)
        {
            m_fIsValid = this.Parse(sData.Split(new [] {';'}, StringSplitOptions.RemoveEmptyEntries));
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

        public int GatewayId
        {
            get { return m_nGatewayId; }
        }

        public string BoardType
        {
            get { return m_sBoardType; }
        }

        public Version BuildVersion
        {
            get { return m_oVersion; }
        }

        public DateTime BuildDate
        {
            get { return m_dtDate; }
        }

        public bool IsValid
        {
            get { return m_fIsValid; }
        }

        private bool Parse(string[] arrTokens)
        {
            bool isValid = false;

            if (arrTokens.Length == 9 &&
                arrTokens[0].Equals("discovered") &&
                Regex.IsMatch(arrTokens[1], @"(\d)+"))
            {
                try
                {
                    // The pattern is not anchored, so it only requires six colon-separated hex
                    // pairs somewhere in the token.
                    if (Regex.IsMatch(arrTokens[2], @"([a-fA-F0-9]{2}:){5}[a-fA-F0-9]{2}"))
                    {
                        m_sMacAddress = arrTokens[2];
                        m_sHostname = arrTokens[3];
                        m_sBoardType = arrTokens[6];
                        // MAC address, hostname, board type and version are stored before the IP,
                        // gateway and date checks, so an invalid reply can still expose them. A
                        // malformed version throws and reaches the outer catch.
                        m_oVersion = new Version(arrTokens[7]);

                        if (IPAddress.TryParse(arrTokens[4], out m_ip) &&
                            int.TryParse(arrTokens[5], out m_nGatewayId) &&
                            (arrTokens[8].Length == 10))
                        {
                            // Token eight must be 10 characters: two digits, any one character,
                            // two digits, any one character, then four digits.
                            var match = Regex.Match(arrTokens[8], @"(\d{2}).(\d{2}).(\d{4})");
                            if (match.Success)
                            {
                                try
                                {
                                    // Groups map to year (3), month (1) and day (2). An
                                    // out-of-range month or day throws, leaving the date at
                                    // MinValue and the reply invalid.
                                    m_dtDate = new DateTime(int.Parse(match.Groups[3].Value), int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));
                                    isValid = true;
                                }
                                catch
                                {
                                    m_dtDate = DateTime.MinValue;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return isValid;
        }
    }
}
