// No file of the tree holds these addresses apart from the few 022's EEPROMConstants gives: the
// rest are the tree's own, laid out one after another in the order first listed, sized as read and
// written, so no two settings share a byte. They are not a real unit's: the drivers talk to the unit stand-in only.
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    /// <summary>
    /// Reader settings of the Eagle board, one byte each; the second reader's block sits 6 bytes after the first (DeviceDescriptors).
    /// </summary>
    public enum HID_Vertx_Eagle_Settings_Address : ushort
    {
        Card_Reader_I_m_Alive_Time_Address = 311,
        Card_Reader_I_m_Alive_Enable_Address = 312,
        Card_Reader_I_m_Alive_Report_Enable_Address = 313,
    }
}
