using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations
{
    /// <summary>
    /// The platform's interface module type of a VertX board: the V100, V200 and V300 interface
    /// modules are the platform's V_100, V_200 and V_300; any other board is Unknown to it.
    /// </summary>
    public static class BoardTypeExtensions
    {
        public static AccessControlInterfaceType GetAccessControlInterfaceType(this BoardType boardType)
        {
            switch (boardType)
            {
                case BoardType.V100:
                    return AccessControlInterfaceType.V_100;
                case BoardType.V200:
                    return AccessControlInterfaceType.V_200;
                case BoardType.V300:
                    return AccessControlInterfaceType.V_300;
                default:
                    return AccessControlInterfaceType.Unknown;
            }
        }
    }
}
