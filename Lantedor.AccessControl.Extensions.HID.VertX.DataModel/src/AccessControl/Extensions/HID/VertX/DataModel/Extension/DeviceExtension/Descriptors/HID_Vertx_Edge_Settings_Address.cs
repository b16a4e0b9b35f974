// The addresses are those 022's EEPROMConstants.EdgeEEPROM gives the first reader's settings under their other names
// (Reader1AliveTime, Reader1AliveEnable, Reader1ReportEnabled; the second reader's are 6 bytes on).
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    /// <summary>
    /// Reader settings of the Edge board, one byte each; the second reader's block sits 6 bytes after the first (DeviceDescriptors).
    /// </summary>
    public enum HID_Vertx_Edge_Settings_Address : ushort
    {
        Card_Reader_I_m_Alive_Time_Address = 30469,
        Card_Reader_I_m_Alive_Enabled_Address = 30467,
        Card_Reader_I_m_Alive_Report_Enabled_Address = 30468,
    }
}
