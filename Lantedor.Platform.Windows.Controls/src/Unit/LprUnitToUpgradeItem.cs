using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// An entry holds information about a specific LPR unit to upgrade.
    /// </summary>
    public class LprUnitToUpgradeItem : INotifyPropertyChanged
    {
        #region Private Fields

        private string m_recommendedFirmwareVersion;
        #endregion

        /// <summary>
        /// Guid of LPR unit to upgrade.
        /// </summary>
        public string EntityGuid
        {
            // These values are set only in the constructor and never change, so they raise no
            // change notification.
            get;
        }

        /// <summary>
        /// Firmware version of the LPR unit.
        /// </summary>
        public string FirmwareVersion
        {
            get;
        }

        /// <summary>
        /// Manufacturer of the unit.
        /// </summary>
        public string Manufacturer
        {
            get;
        }

        /// <summary>
        /// The manufacturer icon.
        /// </summary>
        public System.Windows.Media.ImageSource ManufacturerIcon
        {
            get;
        }

        /// <summary>
        /// Model of the unit.
        /// </summary>
        public string Model
        {
            get;
        }

        /// <summary>
        /// Name of the unit.
        /// </summary>
        public string Name
        {
            get;
        }

        /// <summary>
        /// Physical address of the unit.
        /// </summary>
        public string PhysicalAddress
        {
            get;
        }

        /// <summary>
        /// Gets or sets the recommended firmware version.
        /// </summary>
        public string RecommendedFirmwareVersion
        {
            get => m_recommendedFirmwareVersion;
            set
            {
                m_recommendedFirmwareVersion = value;
                // Raises PropertyChanged with "RecommendedFirmwareVersion" from CallerMemberName,
                // even when the new value equals the old one.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The GPack Id of the firmware.
        /// </summary>
        public int RecommendedGpackId { get; set; }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="LprUnitToUpgradeItem"/> class.
        /// </summary>
        public LprUnitToUpgradeItem(string entityGuid, string name, string physicalAddress,
            string firmwareVersion, string manufacturer, System.Windows.Media.ImageSource manufacturerIcon, string model)
        {
            EntityGuid = entityGuid;
            Name = name;
            // An empty address is stored as null, so consumers only need to test for null. Any
            // other value, including null, is kept as given.
            PhysicalAddress = physicalAddress == string.Empty ? null : physicalAddress;
            FirmwareVersion = firmwareVersion;
            Manufacturer = manufacturer;
            ManufacturerIcon = manufacturerIcon;
            Model = model;
        }
        #region Implementation

        /// <summary>
        /// Implementation of the INotifyPropertyChanged interface.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
