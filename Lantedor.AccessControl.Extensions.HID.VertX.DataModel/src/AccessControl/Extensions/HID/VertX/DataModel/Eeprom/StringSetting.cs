/*
 * Holds a fixed-length, zero-terminated ASCII text setting at an address in a device memory area.
 * Read fetches the bytes as a hex string through the extension's VertX manager and stops at the
 * first zero byte. Clone and Equals let a copy be made and matched on value, memory type and
 * address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    internal class StringSetting : RomSettingBase
    {
        #region private members

        /// <summary>
        /// Null until Read succeeds, so HasValue is false and Value returns null until then.
        /// </summary>
        private string m_strValue;

        /// <summary>
        /// Number of bytes requested from memory, and the upper bound on the decoded string length.
        /// </summary>
        private readonly int m_nExpectedLen;

        #endregion

        #region public properties

        public string Value
        {
            get { return m_strValue; }
        }

        /// <summary>
        /// A null argument casts to a null string, so it matches only while no value has been read;
        /// a non-string argument fails the cast and gives false.
        /// </summary>
        public override bool ValueEquals(object value)
        {
            try
            {
                return ((string) value) == Value;
            }
            catch (InvalidCastException)
            {
            }
            return false;
        }

        public override bool HasValue
        {
            get { return m_strValue != null; }
        }
        
        #endregion

        public StringSetting(MemoryType eMemoryType, ushort usAddress, string strDesc, int nExpectedLen)
            : base(eMemoryType, usAddress, strDesc)
        {
            m_nExpectedLen = nExpectedLen;
        }

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("[{2}] {0}: {1}", Description, m_strValue, m_usAddress.ToString("X4"));
        }

        #endregion

        #region Overrides of RomSettingBase

        internal override void Read(ExtensionBase extension, int nInterfaceID)
        {
            string memoryHex = extension.ConfigManager.VertXManager.QueryInterfaceMemory(nInterfaceID, m_eMemoryType,
                Address, m_nExpectedLen);
            // An empty or null reply counts as a failed read and leaves the previous value in
            // place.
            if (string.IsNullOrEmpty(memoryHex))
            {
                throw new Exception("EEPROM read failed");
            }

            List<byte> readBytes = new List<byte>();
            // Each byte is two hex characters, so byte i starts at offset i*2; the reply must hold
            // enough characters for every byte before the first zero.
            for (int i = 0; i < m_nExpectedLen; i++)
            {
                var readByte = byte.Parse(memoryHex.Substring(i*2, 2), System.Globalization.NumberStyles.HexNumber);
                // A zero byte ends the text: "414200FF" with length 4 gives "AB", and the bytes
                // after the zero are ignored.
                if (readByte == 0)
                {
                    break;
                }
                readBytes.Add(readByte);
            }

            m_strValue = Encoding.ASCII.GetString(readBytes.ToArray());
        }

        internal override RomSettingBase Clone()
        {
            var oClone = new StringSetting(m_eMemoryType, Address, Description, m_nExpectedLen);
            if (m_strValue != null)
            {
                oClone.m_strValue = m_strValue.Clone() as String;
            }

            return oClone;
        }

        /// <summary>
        /// Description and expected length take no part in the match.
        /// </summary>
        internal override bool Equals(RomSettingBase oThat)
        {
            StringSetting oEqualsThat = oThat as StringSetting;
            return (oEqualsThat != null
                    && oEqualsThat.HasValue == HasValue
                    && (string.Equals(oEqualsThat.Value, Value)
                        && oEqualsThat.m_eMemoryType == m_eMemoryType
                        && oEqualsThat.Address == Address));
        }

        internal override void Write(ExtensionBase extension, int nInterfaceID, bool lastWrite)
        {
        }

        #endregion
    }
}
