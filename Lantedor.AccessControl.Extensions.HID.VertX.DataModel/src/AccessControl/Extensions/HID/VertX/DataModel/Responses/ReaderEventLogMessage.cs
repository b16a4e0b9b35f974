using System;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Credentials;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Represents an event message that concerns an event reader.
    /// </summary>
    public class ReaderEventLogMessage : EventLogMessage
    {
        private IReader?[]? m_arrReaders;
        private readonly uint m_nInterfaceId;
        private readonly uint m_nReaderId;

        /// <summary>
        /// Interface id
        /// </summary>
        public uint InterfaceId
        {
            get { return m_nInterfaceId; }
        }

        /// <summary>
        /// Reader id
        /// </summary>
        public uint ReaderId
        {
            get { return m_nReaderId; }
        }

        public virtual bool IsEventReaderMessage
        {
            get { return true; }
        }

        /// <summary>
        /// Initializes a new instance of the ReaderEventLogMessage class.
        /// </summary>
        /// <param name="sData">The data.</param>
        /// <param name="arrReaders">All readers available.</param>
        public ReaderEventLogMessage(string sData, IReader[]? arrReaders) : base(sData)
        {
            // Both ids must parse; otherwise the message is invalid and the reader array is not
            // kept, so GetReader finds nothing.
            if (IsValid && m_arrTokens is not null && m_arrTokens.Length >= 10 &&
                uint.TryParse(m_arrTokens[8], out m_nInterfaceId) && uint.TryParse(m_arrTokens[9], out m_nReaderId))
            {
                m_arrReaders = arrReaders;
            }
            else
            {
                IsValid = false;
            }
        }

        /// <summary>
        /// Gets the credential.
        /// </summary>
        /// <param name="sRawCredential">Raw bytes in hexadecimal string form.</param>
        /// <param name="nBitLength">Bit length as length of cardholder field.</param>
        /// <returns>Constructed credential or null if sRawCredential is not valid or bit length is zero.</returns>
        protected ICredential? GetCredential(string? sRawCredential, uint nBitLength)
        {
            // A zero bit length yields null without looking at the raw string.
            if (nBitLength > 0)
            {
                // A keypad PIN takes precedence over Wiegand decoding when the configuration
                // enables offline PINs.
                TKeypad? keypad = MaybeBuildAccessPinFromString(sRawCredential, nBitLength);

                if (keypad != null)
                {
                    return keypad;
                }

                var rawBytes = CredentialConversion.SwitchBytesVertXToSynergis(sRawCredential, (int)nBitLength);
                if (rawBytes != null)
                {
                    return TCredentialUtils.BuildFromRawHexWiegand(rawBytes, nBitLength, VertXConfiguration.Config.PinFacilityCode);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the Reader
        /// </summary>
        /// <returns>The IReader</returns>
        protected IReader? GetReader()
        {
            var sb = new StringBuilder();
            if (m_arrReaders is not null)
            {
                foreach (var reader in m_arrReaders)
                {
                    sb.AppendFormat("{0}, ", reader);
                    // Every entry is cast to ReaderDescriptor, so a null entry or any other
                    // IReader type throws here. Matching needs both the interface id and the
                    // reader position.
                    if (((ReaderDescriptor)reader!).InterfaceID == InterfaceId && ((ReaderDescriptor)reader).ReaderPosition == this.ReaderId)
                    {
                        return reader;
                    }
                }
            }
            // The list of the readers searched goes into the trace to help diagnose a missing
            // match.
            Trace($"ERROR: Could not find reader [{ReaderId}] from interface id [{InterfaceId}]. Available readers are: {sb}");
            return null;
        }

        private static TKeypad? MaybeBuildAccessPinFromString(string? strRaw, uint bitLength)
        {
            return VertXConfiguration.Config.SupportOfflinePinForHidKeypad ?
                BuildAccessPinFromString(strRaw, bitLength) : null;
        }

        /// <summary>
        /// Attemps to build an instance of TKeypad from the raw byte string and the credential bit length.
        /// </summary>
        /// <param name="strRaw">Raw PIN bytes from VertX.</param>
        /// <param name="bitLength">The credential bit length.</param>
        /// <returns>TKeypad if strRaw is a plain PIN followed by F and zero padding, null if not.</returns>
        private static TKeypad? BuildAccessPinFromString(string? strRaw, uint bitLength)
        {
            if (string.IsNullOrEmpty(strRaw))
            {
                return null;
            }

            // Accepts one or more digits, then F, then only zeros, e.g. "1234F000".
            var outerReg = @"^\d{1,}F0*$";
            if (!System.Text.RegularExpressions.Regex.IsMatch(strRaw, outerReg))
            {
                return null;
            }

            var innerReg = @"F0*$";
            var pin = System.Text.RegularExpressions.Regex.Replace(strRaw, innerReg, string.Empty);
            // Each digit and the F take 4 bits each, with zero padding excluded: "1234F000" gives
            // pin "1234", so (4+1)*4 = 20 bits are required.
            if ((pin.Length + 1) * 4 != bitLength)
            {
                return null;
            }

            return new TKeypad(pin);
        }

        public void SetReaders(IReader[]? arrReaders)
        {
            m_arrReaders = arrReaders;
        }
    }
}
