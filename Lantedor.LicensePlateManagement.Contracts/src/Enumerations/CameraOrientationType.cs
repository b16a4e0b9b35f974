/*
 * Camera orientations numbered 0 to 6 in order, each marked as an enum member so the serializer
 * writes the names on the wire. PatrollerLprUnitInfo maps camera keys to these values.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    [Flags]
    [Obfuscation(Exclude = true)]
    [DataContract(Name = "CameraOrientationType", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Utilities.EnumUtility")]
    public enum CameraOrientationType
    {
        [EnumMember]
        Right = 0,
        [EnumMember]
        Left = 1,
        [EnumMember]
        None = 2,
        [EnumMember]
        FrontCenter = 3,
        [EnumMember]
        RearLeft = 4,
        [EnumMember]
        RearRight = 5,
        [EnumMember]
        RearCenter = 6
    }
}
