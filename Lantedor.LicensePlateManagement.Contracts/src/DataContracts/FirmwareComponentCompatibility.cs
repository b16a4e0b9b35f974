using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Firmware version of one Composant and its compatilibity with Security Center.
    /// </summary>
    [DataContract]
    public class FirmwareComponentCompatibility
    {
        /// <summary>
        /// The firmware component id.
        /// </summary>
        [DataMember]
        public string ComponentId { get; set; }

        /// <summary>
        /// The firmware component type.
        /// </summary>
        [DataMember]
        public string ComponentType { get; set; }

        /// <summary>
        /// True if the Firmware Component is known by Security Center.
        /// </summary>
        [DataMember]
        public bool IsKnownComponent { get; set; }

        /// <summary>
        /// True if the version is equal or superior to the <see cref="MinimumVersion"/> for the component.
        /// False if the version of the component is too old.
        /// </summary>
        [DataMember]
        public bool IsVersionAcceptable { get; set; }

        /// <summary>
        /// The minimum firmware version.
        /// </summary>
        [DataMember]
        public string MinimumVersion { get; set; }

        /// <summary>
        /// The firmware version.
        /// </summary>
        [DataMember]
        public string Version { get; set; }
    }
}
