#region

using System;
using System.Globalization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;

#endregion

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    ///     Wrapper for an eeprom setting consisting of a byte value
    /// </summary>
    public class ByteSetting : RomSettingBase
    {
        #region Fields

        private byte? m_bValue;

        #endregion

        #region Properties

        /// <summary>
        ///     Returns whether or not the value field has been set.
        /// </summary>
        public override bool HasValue => m_bValue.HasValue;

        /// <summary>
        ///     Gets or sets the byte value contained in this object
        /// </summary>
        public byte Value
        {
            // An unread setting returns 0, so check HasValue to tell an unset value from a real 0.
            get => m_bValue.GetValueOrDefault();
            set => m_bValue = value;
        }

        #endregion

        #region Methods

        /// <returns>
        ///     Whether the value is what is expected
        /// </returns>
        public override bool ValueEquals(object value)
        {
            try
            {
                // Only a boxed byte passes this cast. A boxed int of the same number throws
                // InvalidCastException and yields false.
                return (byte)value == Value;
            }
            catch (InvalidCastException)
            {
            }
            return false;
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Constructor that sets the address, memory type and description.
        /// </summary>
        /// <param name="eMemoryType">Memory type ( EEPROM / Register / etc )</param>
        /// <param name="usAddress">Address in ROM</param>
        /// <param name="strDesc">The description of this setting</param>
        public ByteSetting(MemoryType eMemoryType, ushort usAddress, string strDesc) : base(eMemoryType, usAddress, strDesc)
        {
            // there is no local data to initialise, all is done by parent class constructor
        }

        #endregion

        public override string ToString()
        {
            // The byte is printed with four hex digits, for example 0x007F, and an unset value
            // shows as 0x0000.
            return $"[0x{m_usAddress.ToString("X4")}] {Description}: 0x{(m_bValue.HasValue ? m_bValue.Value.ToString("X4") : "0000")}";
        }

        /// <summary>
        ///     Reads the value contained at the address of this ROMSetting instance, and stores it in this object (byte-wise).
        /// </summary>
        /// <param name="extension">Extension to be used to access this ROMSetting.</param>
        /// <param name="nInterfaceID">Each ROMSetting in the same write operation should have the same interfaceID.</param>
        /// <exception cref="Exception">When no value is read from the ROM there is an exception thrown.</exception>
        internal override void Read(ExtensionBase extension, int nInterfaceID)
        {
            var strRead =
                extension.ConfigManager.VertXManager.QueryInterfaceMemory(nInterfaceID, m_eMemoryType, Address, 1);

            //If the read operation is not successful, query returns the empty string.
            if (!string.IsNullOrEmpty(strRead))
            {
                // The reply is parsed as hexadecimal, for example "7F" gives 127. A non-hex reply
                // throws FormatException.
                m_bValue = byte.Parse(strRead, NumberStyles.HexNumber);
            }
            else
            {
                // When a read fails, m_bValue keeps its previous value. If the failure is ignored
                // for this address, the call returns silently with stale or unset data.
                var boardType = extension.GetBoardTypeFromAddress((byte)nInterfaceID);
                var shouldIgnoreReadOrWriteFail = RomSettingBase.ShouldIgnoreReadOrWriteFail(extension.ConfigManager.ControllerType, boardType, nInterfaceID, Address);
                if (!shouldIgnoreReadOrWriteFail)
                {
                    throw new Exception("EEPROM read failed");
                }
            }
        }

        /// <summary>
        ///     Returns a deep copy of this byte object
        /// </summary>
        /// <returns>A deep copy of this byte object</returns>
        internal override RomSettingBase Clone()
        {
            return new ByteSetting(m_eMemoryType, Address, Description)
            {
                m_bValue = m_bValue
            };
        }

        /// <summary>
        ///     Checks whether this byte Wrapper object is Equal to the specified byte wrapper object
        /// </summary>
        /// <param name="oThat"></param>
        /// <returns>Whether or not this WB object is equal to the parameter WB object</returns>
        internal override bool Equals(RomSettingBase oThat)
        {
            // Two unset settings compare equal, because Value returns 0 for both.
            return oThat is ByteSetting thatb && thatb.HasValue == HasValue && thatb.Value == Value
                   && thatb.m_eMemoryType == m_eMemoryType
                   && thatb.Address == Address;
        }

        /// <summary>
        ///     Writes this ROMSetting to the controller through the specified interface.
        /// </summary>
        /// <param name="extension">The extension to use for communicating with the controller.</param>
        /// <param name="nInterfaceID">
        ///     The Interface on which we want to communicate.
        /// </param>
        /// <param name="lastWrite"></param>
        /// <exception cref="InvalidOperationException">Thrown if attempting to write to a memory type other than EEPROM.</exception>
        /// <exception cref="Exception">Thrown if the write operation fails.</exception>
        internal override void Write(ExtensionBase extension, int nInterfaceID, bool lastWrite)
        {
            if (m_eMemoryType != MemoryType.EEPROM)
            {
                throw new InvalidOperationException("Illegal attempt to write to a read-only memory type");
            }
            var boardType = extension.GetBoardTypeFromAddress((byte)nInterfaceID);
            if (boardType == BoardType.Unknown)
            {
                throw new InvalidOperationException($"Interface at address {nInterfaceID} is not available.");
            }
            // The intended value is kept before validation, because each Read replaces Value with
            // what the device returns.
            var value = Value;
            var shouldIgnoreReadOrWriteFail = RomSettingBase.ShouldIgnoreReadOrWriteFail(extension.ConfigManager.ControllerType, boardType, nInterfaceID, Address);

            var result = extension.ConfigManager.VertXManager.WriteEEPROMData(nInterfaceID, Address, Value, lastWrite);
            // For addresses marked as ignorable, a failed write is neither thrown nor validated.
            if (result != 0 && !shouldIgnoreReadOrWriteFail)
            {
                throw new Exception(
                    $"EEPROM write operation failed [IF={nInterfaceID}, Addr=0x{Address:X4}, Value=0x{Value:X4}]");
            }

            //--------------------------------------------------
            // Validate write operation.
            //--------------------------------------------------
            if (VertXConfiguration.Config.EnableValidateEEPROMWrite && !shouldIgnoreReadOrWriteFail)
            {
                //
                // Validate EEPROM write.  This was implemented because we
                // discovered that the Edge board will sometimes retain
                // previous settings after a write-confirmed EEPROM write.
                //
                var nTryCounter = 0;
                Read(extension, nInterfaceID);
                
                // This retries at most 3 times, so there are up to 4 writes in all. A nonzero
                // result on a retry throws at once.
                while (value != Value && nTryCounter < 3)
                {
                    result = extension.ConfigManager.VertXManager.WriteEEPROMData(nInterfaceID, Address, value, lastWrite);
                    if (result != 0)
                    {
                        throw new Exception(
                            $"EEPROM write operation failed [IF={nInterfaceID}, Addr=0x{Address:X4}, Value=0x{value:X4}]");
                    }

                    nTryCounter++;
                    Read(extension, nInterfaceID);
                }
                // After the loop, a value that still differs means all retries ran out. Value then
                // holds the last read, not the intended value.
                if (value != Value && nTryCounter >= 3)
                {
                    throw new Exception($"EEPROM write operation failed after 3 retry [IF={nInterfaceID}, Addr=0x{Address:X4}, Value=0x{value:X4}]");
                }
            }
        }
    }
}
