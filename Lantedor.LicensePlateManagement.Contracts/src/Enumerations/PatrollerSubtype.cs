using System;
using System.Runtime.Serialization;



namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    /// <summary>
    /// Determines the valid behavior of a patroller for patroller backend purpose.
    /// </summary>
    /// <remarks>
    /// WARNING: Use of this flag for anything else patroller backend is prohibited.
    /// Especially, this flag is MEANINGLESS for the Live LPR and the Context "Role" window.
    /// </remarks>
    [Flags]
    [DataContract(Name = "PatrollerSubtype", Namespace = "http://schemas.datacontract.org/2004/07/" + "Lantedor.Sentinel.Common.Config.Enumerations")]
    public enum PatrollerSubtype : byte
    {
        /// <summary>
        /// None has no EnumMember, so it cannot be serialized as a named value.
        /// </summary>
        None = 0,

        /// <summary>
        /// If the patroller is not supporting mapinfo
        /// </summary>
        [EnumMember]
        Legacy = 1 << 0,

        /// <summary>
        /// Supports street segment.
        /// </summary>
        [EnumMember]
        SupportsMapInfo = 1 << 1,

        /// <summary>
        /// Patroller in Law enforcement mode.
        /// Flag is exclusive from Parkig Enforcement and Motoscan.
        /// </summary>
        [EnumMember]
        LawEnforcement = 1 << 2,

        /// <summary>
        /// Patroller in Standard Parking Enforcement mode.
        /// Flag is exclusive from Law Enforcement and Motoscan.
        /// </summary>
        [EnumMember]
        CityParkingEnforcement = 1 << 3,

        /// <summary>
        /// Bit 4, value 16; also part of ParkingEnforcementLight.
        /// </summary>
        [EnumMember]
        UniversityParkingEnforcement = 1 << 4,
        /// <summary>
        /// Determines if this is fantome patroller or ghost patroller that does not show up in main list
        /// </summary>
        [EnumMember]
        Ghost = 1 << 5,

        /// <summary>
        /// Bit 6, value 64; also part of Motoscan.
        /// </summary>
        [EnumMember]
        MobileLicensePlateInventory = 1 << 6,

        /// <summary>
        /// Bit 7, value 128, the last bit the byte base type allows, so no further single flag
        /// fits.
        /// </summary>
        [EnumMember]
        Simulator = 1 << 7,

        /// <summary>
        /// Patroller in MotoScan mode.
        /// Flag is exclusive from Law Enforcement and Standard Parking Enforcement.
        /// </summary>
        [EnumMember]
        Motoscan = MobileLicensePlateInventory | Ghost,

        /// <summary>
        /// Patroller in Parking Enforcement Light mode.
        /// Flag is exclusive from Law Enforcement and Motoscan.
        /// </summary>
        [EnumMember]
        ParkingEnforcementLight = UniversityParkingEnforcement | Ghost
    }
}
