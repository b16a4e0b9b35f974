namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Items that go into the upgrade unit list view.
    /// </summary>
    public class VideoUnitToUpgradeItem
    {
        /// <summary>
        /// Gets the firmware version of the unit.
        /// </summary>
        public string FirmwareVersion { get; }

        /// <summary>
        /// Gets the manufacturer of the unit.
        /// </summary>
        public string Manufacturer { get; }

        /// <summary>
        /// Gets the model of the unit.
        /// </summary>
        public string Model { get; }

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the physical address of the unit.
        /// </summary>
        public string PhysicalAddress { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoUnitToUpgradeItem"/> class.
        /// </summary>
        /// <param name="name">Name of the unit being upgraded.</param>
        /// <param name="physicalAddress">ip addresss of the unit.</param>
        /// <param name="firmwareVersion">Firmware version of the unit.</param>
        /// <param name="manufacturer">Manufacturer of the unit.</param>
        /// <param name="model">Model of the unit.</param>
        public VideoUnitToUpgradeItem(string name, string physicalAddress, string firmwareVersion, string manufacturer, string model)
        {
            Name = name;
            // An empty address is stored as null, so bindings see a single "no address" value. A
            // null argument stays null.
            PhysicalAddress = physicalAddress == string.Empty ? null : physicalAddress;
            FirmwareVersion = firmwareVersion;
            Manufacturer = manufacturer;
            Model = model;
        }
    }
}
