/*
 * Exposes a fixed GUID through ExtensionId; unlike the other extensions, it does not derive from
 * ExtensionBase, holds no settings and writes no XML.
 */
using System;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the UPNP implementation
    /// </summary>
    public class UPnPExtension
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{C39A202D-4FC5-4b79-8F4D-628022C880B0}");
        #endregion
        #region Properties

        public static Guid ExtensionId => ExtensionGuid;

        #endregion

        #region Cstor

        public UPnPExtension()
        {
        }
        #endregion
    }
}
