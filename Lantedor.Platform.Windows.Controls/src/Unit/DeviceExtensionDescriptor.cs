namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// A unit's extension type and extension-specific XML, with the core values read from that XML.
    /// </summary>
    public sealed class DeviceExtensionDescriptor
    {
        public DeviceExtensionDescriptor(byte extensionType, string xmlData, DeviceExtensionCore core)
        {
            ExtensionType = extensionType;
            XmlData = xmlData;
            Core = core;
        }

        public byte ExtensionType { get; }

        public string XmlData { get; }

        public DeviceExtensionCore Core { get; }
    }
}
