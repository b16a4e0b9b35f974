/*
 * Carries the unit connection info for an extension connection; the nested subclass adds a unit
 * Guid and a certificate-managed flag for an existing entity.
 */
using System;
using Lantedor.AccessControl.Common;
using Lantedor.Platform.Common.Define;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class ExtensionConnectionParameters
    {
        public IUnitConnectionInfo Info { get; set; }

        /// <summary>
        /// Throws if Info is still null.
        /// </summary>
        public override string ToString() => Info.ToString();

        public class WithExistingEntity : ExtensionConnectionParameters
        {
            public Guid UnitGuid { get; set; }
            public bool CertificateManaged { get; set; }
        }
    }
}
