namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Message carried in the OnHereIAm event that the underlying, COM wrapping DLL communicates to the C# framework upon receiving a HereIAm packet from a VertX device.
    /// </summary>
    [Obfuscation(StripAfterObfuscation = true, ApplyToMembers = true, Exclude = true)]
    public struct HereIAmMessage
    {
        /// <summary>
        /// Byte 0 = Location of MAC Address (Start index of 6 bytes MAC address)
        /// Byte 1 = Location of Model Number (Index of the middle of a 0-terminated ASCII String
        /// Byte 2 = Location of Serial Number (Index of the middle of a 0-terminated ASCII String
        /// Byte 3 = Location of Board Type (Uint 16 integer)
        /// Byte 4 = Location of Hardware Version (Int 16 integer)
        /// Byte 5 = Location of Firmware Version (Int 16 integer)
        /// Byte 6 = Location of Boot Firmware Version (Int 16 integer)
        /// Byte 7 = Location of current IP Address (From address struct)
        /// Byte 8 = Location of Port Number at which the device receives commands. (From Address struct)
        /// Byte 9 = Location of Configuration Unique ID (4 bytes as array of uint8_t)
        /// Here are the locations (Indexes) of the destination message payload:
        /// 0: 0: MAC Address	           26
        /// 1: 1: Model	                   32
        /// 2: 2: Serial Number	           0
        /// 3: 3: Board Type (uint16_t)	   6
        /// 4: 4: Hardware Version         8
        /// 5: 5: Firmware Version         10
        /// 6: 6: Bootloader Ver uint16_t  12
        /// 7: 7: IP Address (Start)       14
        /// 8: 8: Port Number              18
        /// 9: 9: Cfg UniqueID - 4 bytes   135
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 140)]
        public byte[] Message;
    }
}
