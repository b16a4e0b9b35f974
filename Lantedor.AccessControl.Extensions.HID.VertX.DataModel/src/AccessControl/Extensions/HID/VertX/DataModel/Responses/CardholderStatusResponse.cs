using System;
using System.Globalization;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Reply to a cardholder status query, response code 1076.
    /// </summary>
    public class CardholderStatusResponse : VertXResponse
    {
        // The response is in the form of a flag denoting the presence of, or possible
        // errors in the control panelʼs response, followed by the cardholderʼs 
        // status record within the control panel.
        // status record:
        // - The date last on the control panelʼs clock during this userʼs transaction record
        // - The time last on the control panelʼs clock during this userʼs transaction record
        // - The areaID that the cardholder is in
        // - Cardholder status
        // - Violation type
        // - Violation area
        // - Violation action
        // - ControllerID performing the last readerʼs on-line functions
        // - InterfaceID last to host a successful host communication
        // - Device ID on (InterfaceID) last to have the opportunity to detemine 
        //   the valid card, pin or PIN functions associated with this user
        // this is the return string:
        // 0;02-25-10 19:11:52;0;1;0;0;0;1;0;0
        protected int m_nUniqueID;
        protected DateTime m_dtDeviceDateTime;
        protected int m_nCurrentArea;

        protected CardHolderStatus m_eCardHolderStatus;
        protected ViolationType m_eViolationType;
        protected int m_nViolationArea;
        protected ViolationAction m_eViolationAction;
        protected int m_nLastReaderController;
        protected int m_nLastReaderInterface;
        protected int m_nLastReaderAddress;

        public enum CardHolderStatus
        {
            Unknown = 0x00,
            Set,
            Exempt
        }

        public enum ViolationType
        {
            None = 0x00,
            TimedApb,
            RealApb,
            Area
        }

        public enum ViolationAction
        {
            None,
            LogMsgOnly,
            LogMsgAndDenyEntry,
            LogMsgAllowEntryAndDenyExit
        }

        public CardholderStatusResponse(string sData)
            : base(sData)
        {
            Code = 1076;
        }

        /// <summary>
        /// Builds a reply locally from the given values, rendering them as the same semicolon text
        /// the panel sends and parsing it back. The date and time are joined with '-' because
        /// parsing swaps '-' for a space.
        /// </summary>
        public CardholderStatusResponse(int nUniqueID, string szLastDate, string szLastTime, int nCurrentArea, int nCardHolderStatus,
            int nViolationType, int nViolationArea, int nViolationAction,
            int nLastReaderController, int nLastReaderInterface, int nLastReaderAddress) : base(null)
        {
            m_nUniqueID = nUniqueID;
            Code = 1076;
            // Build message
            String[] szCmd = new String[10];
            szCmd[0] = "0";
            szCmd[1] = string.Format("{0}-{1}", szLastDate, szLastTime);
            szCmd[2] = nCurrentArea.ToString();
            szCmd[3] = nCardHolderStatus.ToString();
            szCmd[4] = nViolationType.ToString();
            szCmd[5] = nViolationArea.ToString();
            szCmd[6] = nViolationAction.ToString();
            szCmd[7] = nLastReaderController.ToString();
            szCmd[8] = nLastReaderInterface.ToString();
            szCmd[9] = nLastReaderAddress.ToString();

            m_sRawMessage = String.Join(";", szCmd);

            // Validity comes from re-parsing the built tokens, so badly formed date or number
            // arguments give an invalid object.
            this.m_fIsValid = this.Parse(szCmd);
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool fRetValue = false;

            // Any token that fails int.Parse throws; the catch turns that into false, possibly
            // with some fields already set.
            if (arrTokens.Length >= 10)
            {
                try
                {
                    if (ParseResult(arrTokens))
                    {
                        m_dtDeviceDateTime = new DateTime();
                        // A "0" date, or one that fails to parse, leaves DateTime.MinValue. The
                        // fr-CA culture fixes how the date is read, e.g. "02-25-10 19:11:52".
                        if (arrTokens[1] != "0")
                            DateTime.TryParse(arrTokens[1].Replace('-', ' '), new CultureInfo("fr-CA", true), DateTimeStyles.None, out m_dtDeviceDateTime);
                        m_nCurrentArea = int.Parse(arrTokens[2]);
                        // Enum casts are unchecked, so values outside the defined members are kept
                        // as raw numbers.
                        m_eCardHolderStatus = (CardHolderStatus)int.Parse(arrTokens[3]);
                        m_eViolationType = (ViolationType)int.Parse(arrTokens[4]);
                        m_nViolationArea = int.Parse(arrTokens[5]);
                        m_eViolationAction = (ViolationAction)int.Parse(arrTokens[6]);
                        m_nLastReaderController = int.Parse(arrTokens[7]);
                        m_nLastReaderInterface = int.Parse(arrTokens[8]);
                        m_nLastReaderAddress = int.Parse(arrTokens[9]);

                        fRetValue = true;
                    }
                }
                catch
                {
                }
            }

            return fRetValue;
        }

        public int Result
        {
            get { return m_nResult; }
        }

        public int UniqueID
        {
            get { return m_nUniqueID; }
        }

        public DateTime DeviceDateTime
        {
            get { return m_dtDeviceDateTime; }
        }

        public int CurrentArea
        {
            get { return m_nCurrentArea; }
        }

        public CardHolderStatus CardholderStatus
        {
            get { return m_eCardHolderStatus; }
        }

        public ViolationType Violation
        {
            get { return m_eViolationType; }
        }

        public int ViolationArea
        {
            get { return m_nViolationArea; }
        }

        public ViolationAction ActionTakenOnViolation
        {
            get { return m_eViolationAction; }
        }

        public int LastReaderController
        {
            get { return m_nLastReaderController; }
        }

        public int LastReaderInterface
        {
            get { return m_nLastReaderInterface; }
        }

        public int LastReaderAddress
        {
            get { return m_nLastReaderAddress; }
        }
    }
}
