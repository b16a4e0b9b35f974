// The addresses are those 022's EEPROMConstants.V100EEPROM gives the first reader's settings under their other names
// (Reader1Type, Reader1AliveEnable, Reader1ReportEnabled, Reader1AliveTime; the second reader's are 6 bytes on).
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    /// <summary>
    /// Reader settings of the V100 board, one byte each; the second reader's block sits 6 bytes after the first (DeviceDescriptors).
    /// </summary>
    public enum HID_Vertx_V100_Settings_Address : ushort
    {
        Card_Reader_Config_Address = 30466,
        Card_Reader_I_m_Alive_Time_Address = 30469,
        Card_Reader_I_m_Alive_Enabled_Address = 30467,
        Card_Reader_I_m_Alive_Report_Enabled_Address = 30468,
    }
}
