namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// EEPROM address definitions
    /// </summary>
    public class EEPROM
    {
        /// <summary>
        /// Virtual address of the EEPROM version
        /// </summary>
        public const ushort EEPROMVersion = 0x7FE8;

        /// <summary>
        /// Virtual address of the interface ID
        /// </summary>
        public const ushort InterfaceID = 0x7FEC;
    }
}
