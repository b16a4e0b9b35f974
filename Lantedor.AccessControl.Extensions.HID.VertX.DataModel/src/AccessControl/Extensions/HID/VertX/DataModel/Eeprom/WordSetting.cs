/*
 * Holds a 16-bit setting at an address in a device memory area, read and written through the
 * extension's VertX manager. Read decodes a two-byte hex reply with its bytes swapped. Write sends
 * the value to EEPROM and, when validation is enabled in the configuration, reads it back and
 * rewrites up to three times until the read-back matches.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    public class WordSetting : RomSettingBase
    {
        #region private members

        /// <summary>
        /// Null means never read or set; Value then returns 0, so HasValue is needed to tell an
        /// unset word from a stored zero.
        /// </summary>
        private UInt16? m_usValue;

        #endregion

        #region public properties

        public UInt16 Value
        {
            get { return m_usValue != null ? (UInt16) m_usValue : (UInt16)0; }
            set { m_usValue = value; }
        }

        /// <summary>
        /// Unboxing succeeds only for a boxed UInt16; a boxed int or another type throws
        /// InvalidCastException, which is caught and gives false.
        /// </summary>
        public override bool ValueEquals(object value)
        {
            try
            {
                return ((UInt16) value) == Value;
            }
            catch (InvalidCastException)
            {
            }
            return false;
        }

        public override bool HasValue
        {
            get { return m_usValue != null; }
        }

        #endregion

        public WordSetting(MemoryType eMemoryType, UInt16 usAddress, String strDesc)
            : base(eMemoryType, usAddress, strDesc)
        {
            
        }

        #region Overrides of Object

        public override string ToString()
        {
            // Example: description "Mode", value 0x0102 at address 0x0010 gives "[0x0010] Mode:
            // 0x0102"; an unset value prints 0000.
            return string.Format("[0x{2}] {0}: 0x{1}", Description, m_usValue.HasValue ? m_usValue.Value.ToString("X4") : "0000", m_usAddress.ToString("X4"));
        }

        #endregion

        #region Overrides of RomSettingBase

        internal override void Read(ExtensionBase extension, int nInterfaceID)
        {
            // Requests two bytes, which the reply gives as four hex characters.
            string memoryHex = extension.ConfigManager.VertXManager.QueryInterfaceMemory(nInterfaceID, m_eMemoryType, Address, 2);

            if (string.IsNullOrEmpty(memoryHex))
            {
                throw new Exception("EEPROM read failed");
            }

            // Swaps the two bytes: reply "3412" parses to 0x3412, the low byte 0x12 moves up and
            // the high byte 0x34 moves down, giving 0x1234.
            ushort readWord = ushort.Parse(memoryHex, System.Globalization.NumberStyles.HexNumber);
            m_usValue = (ushort) (readWord & 0xFF);
            m_usValue <<= 8;
            m_usValue |= (ushort) ((readWord >> 8) & 0xFF);
        }

        internal override RomSettingBase Clone()
        {
            WordSetting oClone = new WordSetting(m_eMemoryType, Address, Description);
            oClone.m_usValue = m_usValue;

            return oClone;
        }

        internal override bool Equals(RomSettingBase oThat)
        {
            WordSetting oEqualsThat = oThat as WordSetting;
            return (oEqualsThat != null
                    && oEqualsThat.HasValue == HasValue
                    && (oEqualsThat.Value == Value
                        && oEqualsThat.m_eMemoryType == m_eMemoryType
                        && oEqualsThat.Address == Address));
        }

        internal override void Write(ExtensionBase extension, int nInterfaceID, bool lastWrite)
        {
            // Only EEPROM is writable; other memory types are refused before any device call.
            if (m_eMemoryType != MemoryType.EEPROM)
            {
                throw new InvalidOperationException("Illegal attempt to write to a read-only memory type");
            }

            // Keeps the intended value, because each Read below overwrites m_usValue with what the
            // device returns.
            ushort oldValue = Value;
            BoardType boardType = extension.GetBoardTypeFromAddress((byte)nInterfaceID);
            // For some controller, board, interface and address combinations, both a non-zero
            // write result and the read-back check are skipped.
            bool shouldIgnoreReadOrWriteFail = ShouldIgnoreReadOrWriteFail(extension.ConfigManager.ControllerType, boardType, nInterfaceID, Address);

            int result = extension.ConfigManager.VertXManager.WriteEEPROMData(nInterfaceID, Address, Value, lastWrite);
            if (result != 0 && !shouldIgnoreReadOrWriteFail)
            {
                throw new Exception($"EEPROM write operation failed [IF={nInterfaceID}, Addr=0x{Address:X4}, Value=0x{Value:X4}] lastWrite={lastWrite}");
            }

            if (VertXConfiguration.Config.EnableValidateEEPROMWrite && !shouldIgnoreReadOrWriteFail)
            {
                int retryCounter;
                Read(extension, nInterfaceID);
                // While the read-back differs, rewrites the intended value and reads again, at
                // most three times; a failing rewrite throws at once.
                for (retryCounter = 0; (oldValue != Value) && (retryCounter < 3); retryCounter++)
                {
                    if (extension.ConfigManager.VertXManager.WriteEEPROMData(nInterfaceID, Address, oldValue, lastWrite) != 0)
                    {
                        throw new Exception($"EEPROM write operation failed [IF={nInterfaceID}, Addr=0x{Address:X4}, Value=0x{oldValue:X4}]");
                    }
                    Read(extension, nInterfaceID);
                }

                // A mismatch remains here only after all three retries; on success Value again
                // equals the intended value.
                if ((oldValue != Value) && (retryCounter >= 3))
                {
                    throw new Exception($"EEPROM write operation failed after 3 retry [IF={nInterfaceID}, Addr=0x{Address:X4}, Value=0x{Value:X4}]");
                }
            }
        }

        #endregion
    }
}
