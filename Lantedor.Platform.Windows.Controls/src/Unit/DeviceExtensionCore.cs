namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// The core values of a unit's extension descriptor.
    /// </summary>
    public sealed class DeviceExtensionCore
    {
        public DeviceExtensionCore(byte extensionSubType)
        {
            ExtensionSubType = extensionSubType;
        }

        /// <summary>The model variant within the extension type.</summary>
        public byte ExtensionSubType { get; }
    }
}
