using System;

namespace Lantedor.Platform.Maps.Layers
{
    /// <summary>
    /// Class containing the definition of the static layers present on the map.
    /// </summary>
    public static class DefaultMapLayers
    {
        /// <summary>
        /// Specifies the <see cref="DefaultId"/> of the layer.
        /// </summary>
        public static readonly Guid DefaultId = new Guid("{EC25E7B7-C659-4DBF-9377-C1F3BB537742}");
        /// <summary>
        /// Specifies the <see cref="ClusterId"/> of the layer.
        /// </summary>
        public const string ClusterId = "{6ED1310F-A602-4C29-92DB-34FA69FAB725}";
        /// <summary>
        /// Specifies the <see cref="AccessControlUnitId"/> of the layer.
        /// </summary>
        public const string AccessControlUnitId = "{C8039958-3DDF-4B53-9F3E-FA527C432B98}";
        /// <summary>
        /// Specifies the <see cref="ActionPlanId"/> of the layer.
        /// </summary>
        public const string ActionPlanId = "{B2BE8FF3-A7DE-475B-A428-CC15FD88411C}";
        /// <summary>
        /// Specifies the <see cref="AlarmId"/> of the layer.
        /// </summary>
        public const string AlarmId = "{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}";
        /// <summary>
        /// Specifies the <see cref="AreaId"/> of the layer.
        /// </summary>
        public const string AreaId = "{9B870E9C-8F7C-4A11-BC65-E7EF4208C305}";
        /// <summary>
        /// Specifies the <see cref="CameraId"/> of the layer.
        /// </summary>
        public const string CameraId = "{4C3AD830-61B2-43C4-BD71-36E5AA4ED7FB}";
        /// <summary>
        /// Specifies the <see cref="DeviceId"/> of the layer.
        /// </summary>
        public const string DeviceId = "{B58EC961-8673-4E09-B86C-E61654B48DAB}";
        /// <summary>
        /// Specifies the <see cref="DoorId"/> of the layer.
        /// </summary>
        public const string DoorId = "{2B3D0068-F7E6-4472-951E-57D9C5AAACDC}";
        /// <summary>
        /// Specifies the <see cref="EntityNameId"/> of the layer.
        /// </summary>
        public static readonly Guid EntityNameId = new Guid("{89665010-444E-4C9B-82AD-B367DD312DD3}");
        /// <summary>
        /// Specifies the <see cref="FovId"/> of the layer.
        /// </summary>
        public static readonly Guid FovId = new Guid("{248DD951-3820-4CC5-98D2-CED3EF37E53B}");
        /// <summary>
        /// Specifies the <see cref="IntrusionAreaId"/> of the layer.
        /// </summary>
        public const string IntrusionAreaId = "{D73719E6-6D0C-4DDD-8007-58F2D590CC1F}";
        /// <summary>
        /// Specifies the <see cref="LprId"/> of the layer.
        /// </summary>
        public const string LprId = "{52BEB288-0162-42DE-B535-A0868C0189DA}";
        /// <summary>
        /// Specifies the <see cref="MacroId"/> of the layer.
        /// </summary>
        public const string MacroId = "{E337F8DF-9C89-4295-950C-FDBB09E38983}";
        /// <summary>
        /// Specifies the <see cref="MapId"/> of the layer.
        /// </summary>
        public const string MapId = "{6795529A-7F89-49CB-8C0D-99E7B1B1A8A6}";
        /// <summary>
        /// Specifies the <see cref="MarkerId"/> of the layer.
        /// </summary>
        public static readonly Guid MarkerId = new Guid("{8D0F3234-9917-452E-A213-6152D80408DF}");
        /// <summary>
        /// Specifies the <see cref="MobileUserId"/> of the layer.
        /// </summary>
        public const string MobileUserId = "{0CFD4CFF-06BA-4636-AD80-C90AA2E422C1}";
        /// <summary>
        /// Specifies the <see cref="ReaderId"/> of the layer.
        /// </summary>
        public const string ReaderId = "{4DA65FED-9207-4093-90ED-15FA75E9B305}";
        /// <summary>
        /// Specifies the <see cref="SequenceId"/> of the layer.
        /// </summary>
        public const string SequenceId = "{355FE85B-6377-4B39-BB2E-50D18CA01F82}";
        /// <summary>
        /// Specifies the <see cref="ZoneId"/> of the layer.
        /// </summary>
        public const string ZoneId = "{7313624E-9B3E-431F-93D1-B83194FA21E0}";
        /// <summary>
        /// Specifies the <see cref="ParkingZoneId"/> of the layer.
        /// </summary>
        public const string ParkingZoneId = "{7F338789-1CA7-42E9-98C8-D2BDA91F8390}";
        /// <summary>
        /// Specifies the <see cref="TileLayoutId"/> of the layer.
        /// </summary>
        public const string TileLayoutId = "{3C080FC5-A7A4-4B25-A742-C86CF89057BD}";
        /// <summary>
        /// Specifies the <see cref="CustomEntityId"/> of the layer.
        /// </summary>
        public const string CustomEntityId = "{2F0C2780-5310-4FC7-AB07-B326E4E499E0}";
        /// <summary>
        /// Specifies the <see cref="ContactIntercomId"/> of the layer.
        /// </summary>
        public const string ContactIntercomId = "{A2F2FB77-A7CA-4C7D-9734-1C7F68F50B32}";
    }
}
