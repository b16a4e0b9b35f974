using System;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Carries only a fixed extension id and has no instance state.
    /// </summary>
    public class ZeroconfExtension
    {
        /// <summary>
        /// The unique id of the extension
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        private static readonly Guid ExtensionGuid = new Guid("{41AF6483-C7AF-4db3-BFE9-0B4172E469B5}");
    }
}
