#pragma warning disable 1591 // Xml comment is missing
namespace Lantedor.StreamManagement
{
    /// <summary>
    /// Contains the commonly used stream commands (e.g. KeepAlive).
    /// </summary>
    public static class StreamSessionParameters
    {
        /// <summary>
        /// These strings are compared as exact names, so renaming one breaks any peer that still
        /// sends or expects the old text.
        /// </summary>
        public const string KeepAlive = "KeepAlive";
        public const string KeyFrameRequest = "KeyFrameRequest";
        public const string PtzCoordinates = "PtzCoordinates";
        public const string ViewLevelRefresh = "ViewLevelRefresh";
    }
}
#pragma warning restore 1591 // Xml comment is missing
