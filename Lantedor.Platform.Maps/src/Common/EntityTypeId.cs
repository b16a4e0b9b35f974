namespace Lantedor.Platform.Maps.Common;

using System;

/// <summary>
/// Entity Types.
/// </summary>
public static class EntityTypeId
{
    /// <summary>
    /// Area entity string.
    /// </summary>
    public const string AreaString = "5361E622-411B-4101-8A07-9AF19279EADD";

    /// <summary>
    /// Camera entity string.
    /// </summary>
    public const string CameraString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6";

    /// <summary>
    /// Door entity string.
    /// </summary>
    public const string DoorString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E9";

    /// <summary>
    /// Alarm entity string.
    /// </summary>
    public const string AlarmString = "29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6";

    /// <summary>
    /// IDS Device entity string.
    /// </summary>
    public const string DeviceString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE113";

    /// <summary>
    /// IDS Area entity string.
    /// </summary>
    public const string IntrusionAreaString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE112";

    /// <summary>
    /// IDS Zone entity string.
    /// </summary>
    public const string ZoneString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE111";

    /// <summary>
    /// LPR Unit entity string.
    /// </summary>
    public const string LPRUnitString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE114";

    /// <summary>
    /// LPR entity string.
    /// </summary>
    public const string LPRDeviceString = "38DA933C-2B98-4B99-ADA4-A7DD2EF87CD2";

    /// <summary>
    /// Ellipse entity string.
    /// </summary>
    public const string EllipseString = "79112DA3-3D3F-443E-8109-F2EA29D85035";

    /// <summary>
    /// Rectangle entity string.
    /// </summary>
    public const string RectangleString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE119";

    /// <summary>
    /// Line entity string.
    /// </summary>
    public const string LineString = "DC2D9DD8-4C27-4E9B-B62F-63D04CFC1019";

    /// <summary>
    /// Image entity string.
    /// </summary>
    public const string ImageString = "0907310E-CA60-40AD-98C1-C4B6E5D1359C";

    /// <summary>
    /// Macro entity string.
    /// </summary>
    public const string MacroString = "57537B1D-81AA-42F9-8E27-1B9E689B37E4";

    /// <summary>
    /// Map entity string.
    /// </summary>
    public const string MapString = "B23BD887-1EFF-41AA-8152-9EF204A365C5";

    /// <summary>
    /// MobileUser entity string.
    /// </summary>
    public const string MobileUserString = "C3331B66-011A-4AEE-A13D-121D8602DA60";

    /// <summary>
    /// Reader entity string.
    /// </summary>
    public const string ReaderString = "71A9A544-8400-429B-84DA-4E7E21C6A661";

    /// <summary>
    /// Sequence entity string.
    /// </summary>
    public const string SequenceString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E7";

    /// <summary>
    /// Text entity string.
    /// </summary>
    public const string TextString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118";

    /// <summary>
    /// Tile Plugin entity string.
    /// </summary>
    public const string TilePluginString = "4C127AAB-04CC-4C7C-9898-2808708DDF58";

    /// <summary>
    /// Custom Entity entity string.
    /// </summary>
    public const string CustomEntityString = "B815E823-F5A1-4D87-8045-9DF2FB07BCF7";

    /// <summary>
    /// Polygon entity string.
    /// </summary>
    public const string PolygonString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE120";

    /// <summary>
    /// Cluster entity string.
    /// </summary>
    public const string ClusterString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE121";

    /// <summary>
    /// AccessControlUnit entity string.
    /// </summary>
    public const string AccessControlUnitString = "8F9D6059-AA93-435C-8438-2D1355AF336D";

    /// <summary>
    /// Parking Zone entity string.
    /// </summary>
    public const string ParkingZoneString = "F6BA1729-595B-4B13-A5A2-492430BADB6B";

    /// <summary>
    /// Tile layout entity string.
    /// </summary>
    public const string TileLayoutString = "E37FC92D-57EA-432F-8436-4A09D58D9BB0";

    /// <summary>
    /// Intercom contact entity string.
    /// </summary>
    public const string ContactIntercomString = "98994F7F-111E-47DC-8C92-FD5AB31F14BB";

    /// <summary>
    /// Action string.
    /// </summary>
    public const string ActionString = "8DA50435-2E60-4F4F-95EC-C02DB6288641";

    /// <summary>
    /// ActionPlan string.
    /// </summary>
    public const string ActionPlanString = "A6A1167C-1FB3-4728-9CD6-DD1CF60B890D";

    /// <summary>
    /// Area entity guid.
    /// </summary>
    public static Guid Area = new Guid(AreaString);

    /// <summary>
    /// Camera entity guid.
    /// </summary>
    public static Guid Camera = new Guid(CameraString);

    /// <summary>
    /// Door entity guid.
    /// </summary>
    public static Guid Door = new Guid(DoorString);

    /// <summary>
    /// Alarm entity guid.
    /// </summary>
    public static Guid Alarm = new Guid(AlarmString);

    /// <summary>
    /// IDS Device entity guid.
    /// </summary>
    public static Guid Device = new Guid(DeviceString);

    /// <summary>
    /// IDS Area entity guid.
    /// </summary>
    public static Guid IntrusionArea = new Guid(IntrusionAreaString);

    /// <summary>
    /// IDS Zone entity guid.
    /// </summary>
    public static Guid Zone = new Guid(ZoneString);

    /// <summary>
    /// LPR Unit entity guid.
    /// </summary>
    public static Guid LPRUnit = new Guid(LPRUnitString);

    /// <summary>
    /// LPR entity guid.
    /// </summary>
    public static Guid LPRDevice = new Guid(LPRDeviceString);

    /// <summary>
    /// Ellipse entity guid.
    /// </summary>
    public static Guid Ellipse = new Guid(EllipseString);

    /// <summary>
    /// Rectangle entity guid.
    /// </summary>
    public static Guid Rectangle = new Guid(RectangleString);

    /// <summary>
    /// Line entity guid.
    /// </summary>
    public static Guid Line = new Guid(LineString);

    /// <summary>
    /// Image entity guid.
    /// </summary>
    public static Guid Image = new Guid(ImageString);

    /// <summary>
    /// Macro entity guid.
    /// </summary>
    public static Guid Macro = new Guid(MacroString);

    /// <summary>
    /// Map entity guid.
    /// </summary>
    public static Guid Map = new Guid(MapString);

    /// <summary>
    /// MobileUser entity guid.
    /// </summary>
    public static Guid MobileUser = new Guid(MobileUserString);

    /// <summary>
    /// Reader entity guid.
    /// </summary>
    public static Guid Reader = new Guid(ReaderString);

    /// <summary>
    /// Sequence entity guid.
    /// </summary>
    public static Guid Sequence = new Guid(SequenceString);

    /// <summary>
    /// Text entity guid.
    /// </summary>
    public static Guid Text = new Guid(TextString);

    /// <summary>
    /// Tile Plugin entity guid.
    /// </summary>
    public static Guid TilePlugin = new Guid(TilePluginString);

    /// <summary>
    /// Custom Entity entity guid.
    /// </summary>
    public static Guid CustomEntity = new Guid(CustomEntityString);

    /// <summary>
    /// Polygon entity guid.
    /// </summary>
    public static Guid Polygon = new Guid(PolygonString);

    /// <summary>
    /// Cluster entity guid.
    /// </summary>
    public static Guid Cluster = new Guid(ClusterString);

    /// <summary>
    /// AccessControlUnit entity guid.
    /// </summary>
    public static Guid AccessControlUnit = new Guid(AccessControlUnitString);

    /// <summary>
    /// Parking Zone entity guid.
    /// </summary>
    public static Guid ParkingZone = new Guid(ParkingZoneString);

    /// <summary>
    /// TileLayout entity guid.
    /// </summary>
    public static Guid TileLayout = new Guid(TileLayoutString);

    /// <summary>
    /// Intercom contact entity guid.
    /// </summary>
    public static Guid ContactIntercom = new Guid(ContactIntercomString);

    /// <summary>
    /// Action entity guid.
    /// </summary>
    public static Guid Action = new Guid(ActionString);

    /// <summary>
    /// ActionPlan entity guid.
    /// </summary>
    public static Guid ActionPlan = new Guid(ActionPlanString);

    /// <summary>
    /// Init all entity types.
    /// </summary>
    public static Guid[] EntityTypes = { Reader, Camera, Door, Alarm, Device, IntrusionArea, Zone, LPRUnit, Image, Macro, Map, MobileUser, Sequence, Text, Polygon, Cluster, AccessControlUnit, ParkingZone, TileLayout, ContactIntercom, Action, ActionPlan };
}
