using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Base class for EEPROM settings.
    /// </summary>
    public abstract class RomSettingBase
    {
        #region Variables
        /// <summary>
        /// Checks if the setting has a value (non-null) or not.
        /// </summary>
        public abstract bool HasValue { get; }

        /// <summary>
        /// Checks if the current value in datastore is the same as the one provided.
        /// </summary>
        /// <param name="value">Value which is being compared.</param>
        /// <returns>A <see cref="bool"/> value indicating whether the value is the same as the value in datastore.</returns>
        public abstract bool ValueEquals(object value);
        #endregion

        #region Properties
        /// <summary>
        /// Address, description and memory type come only from the constructor; derived classes may
        /// still change the protected fields.
        /// </summary>
        public ushort Address => m_usAddress;

        public string Description => m_strDesc;

        public MemoryType MemType => m_eMemoryType;

        /// <summary>
        /// Represents the number of times this RomValue instance has been written to any board. Each RomValue instance
        /// will likely be present on multiple boards, and might be written to many or all of those boards.
        /// Generally used as a marker to identify RomValue instances that include an address with a duplicate that was
        /// later removed on a newly discovered board.
        /// </summary>
        public uint TimesWritten { get; set; }

        #endregion

        #region Protected members
        protected string m_strDesc;
        protected ushort m_usAddress;
        protected MemoryType m_eMemoryType;

        #endregion

        #region C'Tor
        /// <summary>
        /// Arguments are stored as given with no checks, so a null description stays null.
        /// </summary>
        public RomSettingBase(MemoryType eMemoryType, UInt16 usAddress, String strDesc)
        {
            m_usAddress = usAddress;
            m_strDesc = strDesc;
            m_eMemoryType = eMemoryType;
        }
        #endregion

        #region Serialization implementation

        internal abstract void Read(ExtensionBase extension, int nInterfaceID);

        internal abstract RomSettingBase Clone();

        internal abstract void Write(ExtensionBase extension, int nInterfaceID, bool lastWrite);

        internal abstract bool Equals(RomSettingBase oThat);

        /// <summary>
        /// Checks if an exception should be thrown when failing to write a byte of information in the given address.
        /// </summary>
        /// <param name="boardType"></param>
        /// <param name="interfaceType"></param>
        /// <param name="nInterfaceId"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        protected static bool ShouldIgnoreReadOrWriteFail(BoardType boardType, BoardType interfaceType, int nInterfaceId, ushort address)
        {
            // Only IntelliV200 boards have ignored addresses; every other board type always gets
            // false, so every failure on those boards counts.
            if (boardType == BoardType.IntelliV200)
            {
                // These ten fixed addresses are always ignored on IntelliV200, whatever the
                // interface type or ID.
                if ((address == 30466) ||
                    (address == 30472) ||
                    (address == 30467) ||
                    (address == 30470) ||
                    (address == 30469) ||
                    (address == 30468) ||
                    (address == 30473) ||
                    (address == 30476) ||
                    (address == 30475) ||
                    (address == 30474))
                {
                    // Do not write these EEPROM addresses.
                    return true;
                }
                else
                {

                    // On Intelli interfaces 0 and 4 of an IntelliV200, every address except 42 is
                    // ignored, so only a failure at address 42 is reported there.
                    if (interfaceType == BoardType.Intelli && (nInterfaceId == 0 || nInterfaceId == 4))
                    {
                        if (address != 42)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
