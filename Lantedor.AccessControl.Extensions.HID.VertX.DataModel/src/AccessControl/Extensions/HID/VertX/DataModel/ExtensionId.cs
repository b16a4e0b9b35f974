using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>The extension type under which the role stores VertX units and their devices.</summary>
    public static class ExtensionId
    {
        public const byte VertXReader = (byte)ExtensionType.VertX;
    }
}
