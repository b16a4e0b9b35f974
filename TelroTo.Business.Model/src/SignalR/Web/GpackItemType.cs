using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Sum of all GPack items supported by the web service.
    /// </summary>
    public enum GpackItemType
    {
        /// <summary>
        /// Default value to build unit tests.
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SecurityCenter = 0,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        WindowsUpdate = 1,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        Driver = 2,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SecurityCenterSr = 3,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SecurityCenterCu = 4,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        Talrorix = 5,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        Axis = 6,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        Patroller = 7,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        UpdaterService = 8,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SelfUpdater = 9,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SystemAvailabilityMonitorAgent = 10,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SecurityCenterSdk = 11,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        SecurityCenterMobile = 12,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        Plugin = 13,

        /// <summary>
        /// Follows the same principal as service GpackItemType enum.
        /// </summary>
        [EnumMember]
        Microsoft = 14,

        /// <summary>
        /// Microsoft firmware
        /// </summary>
        [EnumMember]
        Firmware = 15,

        /// <summary>
        /// Streamvault
        /// </summary>
        [EnumMember]
        Streamvault = 16,
        Gus = 17,
        Gsu = 18,
        Sam = 19,
        GMobile = 20,
        GWeb = 21,
        Update = 22,
        Windows = 23,
        StreamvaultControlPanel = 24,
        Miscellaneous = 25,
        Unknown = 26,
        SecurityCenterPatch = 27,
        SecurityCenterServicePack = 28
    }
}
