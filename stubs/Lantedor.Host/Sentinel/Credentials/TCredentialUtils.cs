// Stand-in for the host platform's credential builders: a credential from its XML or from raw Wiegand bits.
using System;
using System.Globalization;
using System.Xml.Linq;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.Sentinel.Credentials
{
    public static class TCredentialUtils
    {
        /// <summary>
        /// The credential that XML describes: <c>&lt;Wiegand BitLength="26"&gt;hex&lt;/Wiegand&gt;</c> for a card,
        /// <c>&lt;Keypad&gt;digits&lt;/Keypad&gt;</c> for a PIN; null for empty or unreadable XML or another kind.
        /// </summary>
        public static ICredential BuildFromXml(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            XElement element;
            try
            {
                element = XElement.Parse(xml);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
            switch (element.Name.LocalName)
            {
                case "Wiegand":
                    return int.TryParse((string)element.Attribute("BitLength"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var bits)
                        ? new TUndecodedWiegand(element.Value.Trim(), bits)
                        : null;
                case "Keypad":
                    return new TKeypad(element.Value.Trim());
                default:
                    return null;
            }
        }

        /// <summary>
        /// The card of those raw bits (hexadecimal text). Keypads that send a PIN as a card of the PIN facility code
        /// are not told apart here: every read is a card.
        /// </summary>
        public static ICredential BuildFromRawHexWiegand(string rawHex, uint bitLength, byte pinFacilityCode)
            => string.IsNullOrEmpty(rawHex) || bitLength == 0 ? null : new TUndecodedWiegand(rawHex, (int)bitLength);
    }
}
