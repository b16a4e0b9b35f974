/*
 * Holds one card record reported by the panel, filled from semicolon-separated tokens by the Parse
 * override. Token 0 is the result, checked by ParseResult. Tokens 1 to 7 are card number, card
 * set, no-format flag, PIN, access type, unique id and deleted flag. Tokens 8 to 15 are the eight
 * access groups, 16 to 21 are flags and levels, 22 and 23 are the start and end dates, and 24 to
 * 27 are escort, elevator groups and output group mode.
 */
using System;
using System.Globalization;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class CardRecordResponse : VertXResponse
    {
        private int m_nCardSetID;
        /// <summary>
        /// True when token 3 equals 1; AssociatedToACardset exposes its negation.
        /// </summary>
        private bool m_fNoFormat;
        private string m_szCardNumber;
        private string m_szPin;
        private AccessType m_eAccessType;
        private int m_nUniqueID = 0;
        /// <summary>
        /// Always eight entries, filled from tokens 8 through 15.
        /// </summary>
        private int[] m_nAccessGroups = new int[8];
        private int m_nExtendedAccess = 0;
        private int m_nPassbackExempt = 0;
        private int m_nInputSuppressed = 0;
        private int m_nAccessDeleted = 0;
        private int m_nPinCommands = 0;
        private int m_nCardIssueLevel = 0;
        private DateTime m_dtStart;
        private DateTime m_dtEnd;
        private int m_nEscortID = 0;
        private int m_nInElevGroup = 0;
        private int m_nOutElevGroup = 0;
        private int m_nOutputGroupMode = 0;
        private bool m_fDeleted = false;

        public int Result { get { return m_nResult; } }
        public int CardSetID { get { return m_nCardSetID; } }
        public bool AssociatedToACardset { get { return !m_fNoFormat; } }
        public string CardNumber { get { return m_szCardNumber; } }
        public string Pin { get { return m_szPin; } }
        public AccessType AccessType { get { return m_eAccessType; } }
        public int UniqueID { get { return m_nUniqueID; } }
        public int[] AccessGroups { get { return m_nAccessGroups; } }
        public int ExtendedAccess { get { return m_nExtendedAccess; } }
        public int PassbackExempt { get { return m_nPassbackExempt; } }
        public int InputSuppressed { get { return m_nInputSuppressed; } }
        public int AccessDeleted { get { return m_nAccessDeleted; } }
        public int PinCommands { get { return m_nPinCommands; } }
        public int CardIssueLevel { get { return m_nCardIssueLevel; } }
        public DateTime Start { get { return m_dtStart; } }
        public DateTime End { get { return m_dtEnd; } }
        public int EscortID { get { return m_nEscortID; } }
        public int InScheduleElevGroup { get { return m_nInElevGroup; } }
        public int OutScheduleElevGroup { get { return m_nOutElevGroup; } }
        public int OutputGroupMode { get { return m_nOutputGroupMode; } }
        public bool IsDeleted { get { return m_fDeleted; } }

        public CardRecordResponse(string sData)
            : base(sData)
        {
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool ok = false;
            // Fewer than 28 tokens returns false without touching any field, so all properties
            // keep their defaults.
            if (arrTokens.Length >= 28)
            {
                if (ParseResult(arrTokens))
                {
                    m_szCardNumber = arrTokens[1];
                    // int.Parse throws FormatException on a non-numeric token; there is no catch
                    // here, so such a record makes Parse throw instead of returning false.
                    m_nCardSetID = int.Parse(arrTokens[2]);
                    m_fNoFormat = (int.Parse(arrTokens[3]) == 1);
                    m_szPin = arrTokens[4];
                    // The cast does not check that the number is a defined AccessType value.
                    m_eAccessType = (AccessType)int.Parse(arrTokens[5]);
                    m_nUniqueID = int.Parse(arrTokens[6]);
                    m_fDeleted = (int.Parse(arrTokens[7]) == 1);

                    for (int x = 0; x < 8; x++)
                    {
                        m_nAccessGroups[x] = int.Parse(arrTokens[8 + x]);
                    }

                    m_nPassbackExempt = int.Parse(arrTokens[16]);
                    m_nInputSuppressed = int.Parse(arrTokens[17]);
                    m_nExtendedAccess = int.Parse(arrTokens[18]);
                    m_nAccessDeleted = int.Parse(arrTokens[19]);
                    m_nPinCommands = int.Parse(arrTokens[20]);
                    m_nCardIssueLevel = int.Parse(arrTokens[21]);
                    // A token of "0" means no date, leaving DateTime's default value.
                    m_dtStart = new DateTime();
                    if (arrTokens[22] != "0")
                        DateTime.TryParse(arrTokens[22].Replace('-', ' '), new CultureInfo("fr-CA", true), DateTimeStyles.None, out m_dtStart);
                    m_dtEnd = new DateTime();
                    if (arrTokens[23] != "0")
                        DateTime.TryParse(arrTokens[23].Replace('-', ' '), new CultureInfo("fr-CA", true), DateTimeStyles.None, out m_dtEnd);
                    m_nEscortID = int.Parse(arrTokens[24]);
                    m_nInElevGroup = int.Parse(arrTokens[25]);
                    m_nOutElevGroup = int.Parse(arrTokens[26]);
                    m_nOutputGroupMode = int.Parse(arrTokens[27]);
                    // Reached only after every numeric token parsed.
                    ok = true;
                }
            }
            return ok;
        }
    }
}
