/*
 * Carries a host lookup of a card read, converting in both directions. The public constructor
 * decodes an ASCII message, puts "-1;0;" in front of it and hands it to the base class. The Parse
 * override then fills the card, reader, MAC and lookup-time fields from at least twelve tokens.
 * RawData writes the same fields back in the same order, with zero padding.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using System;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Api.Responses
{
    public class HostLookupResponse : VertXResponse
    {
        private DateTime m_dtLookup;

        public string CardNumber { get { return m_strCardNumber; } internal set { m_strCardNumber = value; } }
        public int BitCount { get { return m_nCardNumberBitCount; } internal set { m_nCardNumberBitCount = value; } }
        public int VertXId { get { return m_nVertXId; } internal set { m_nVertXId = value; } }
        public int InterfaceId { get { return m_nInterfaceId; } internal set { m_nInterfaceId = value; } }
        public int ReaderPosition { get { return m_nReaderPosition; } internal set { m_nReaderPosition = value; } }
        public string MacAddress { get { return m_strMacAddress; } internal set { m_strMacAddress = value; } }
        public DateTime LookupTime { get { return m_dtLookup; } internal set { m_dtLookup = value; } }
        public object Key { get { return MacAddress; } }

        // Members
        private string m_strCardNumber = string.Empty;
        private int m_nCardNumberBitCount = -1;
        /// <summary>
        /// A value of -1 means the field was never parsed. RawData prints it as is, for example
        /// "-0001" under the d4 format.
        /// </summary>
        private int m_nVertXId = -1;
        private int m_nInterfaceId = -1;
        private int m_nReaderPosition = -1;
        private string m_strMacAddress = string.Empty;

        // Useful if we need access to the protected methods and members.
        internal HostLookupResponse() { }

        /// <summary>
        /// When Message is null, null is passed to the base class instead of a prefixed string.
        /// </summary>
        public HostLookupResponse(SmallStringMessage oMsg)
            :base(oMsg.Message != null ? (-1).ToString() + ";0;" + System.Text.Encoding.ASCII.GetString(oMsg.Message) : null)
        {
        }

        /// <summary>
        /// With VertXId 7, interface 3 and a time of 14:05:09, the middle of the output reads
        /// "0007;03;" and the time part reads "14;05;09;". The year is written without padding.
        /// </summary>
        public char[] RawData()
        {
            return string.Format(
                        "{0};{1};{2:d4};{3:d2};{4};{5};{6:d2};{7:d2};{8:d2};{9:d2};{10:d2};{11}",
	                    CredentialConversion.SwitchBytesSynergisToVertX(m_strCardNumber, m_nCardNumberBitCount) ?? string.Empty,
	                    m_nCardNumberBitCount,
	                    m_nVertXId,
	                    m_nInterfaceId,
	                    m_nReaderPosition,
	                    m_strMacAddress,
	                    m_dtLookup.Hour,
	                    m_dtLookup.Minute,
	                    m_dtLookup.Second,
	                    m_dtLookup.Month,
	                    m_dtLookup.Day,
	                    m_dtLookup.Year).ToCharArray();
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool fIsOK = false;

            // Only the first twelve tokens are read, and any extra tokens are ignored.
            if(arrTokens.Length >= 12)
            {
                try
                {
                    m_strCardNumber = arrTokens[0];
                    m_nCardNumberBitCount = Int32.Parse(arrTokens[1]);
                    // The conversion depends on the bit count, so token 1 must be parsed before
                    // the card number is converted.
                    m_strCardNumber = CredentialConversion.SwitchBytesVertXToSynergis(m_strCardNumber, m_nCardNumberBitCount);
                    m_nVertXId = Int32.Parse(arrTokens[2]);
                    m_nInterfaceId = Int32.Parse(arrTokens[3]);
                    m_nReaderPosition = Int32.Parse(arrTokens[4]);
                    m_strMacAddress = arrTokens[5];

                    // The time tokens come in the order hour, minute, second, month, day, year. An
                    // impossible date throws, and the empty catch handles it.
                    m_dtLookup = new DateTime(Int32.Parse(arrTokens[11]), Int32.Parse(arrTokens[9]), Int32.Parse(arrTokens[10]), Int32.Parse(arrTokens[6]), Int32.Parse(arrTokens[7]), Int32.Parse(arrTokens[8]));

                    // If a step fails earlier, the fields already assigned keep their new values
                    // while the method returns false.
                    fIsOK = true;
                }
                catch
                {
                }
            }

            return fIsOK;
        }
    }
}
