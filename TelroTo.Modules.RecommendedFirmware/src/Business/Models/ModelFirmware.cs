using System;
using System.Diagnostics.CodeAnalysis;
using TelroTo.Common;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents a SC entity and its firmware version
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ModelFirmware
    {
        /// <summary>
        /// The <see cref="EntityType"/> of the entity.
        /// </summary>
        public EntityType EntityType { get; set; }

        /// <summary>
        /// The entity manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// The entity model name.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// The entity firmware version.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// The driver name.
        /// </summary>
        public string DriverName { get; set; }

        /// <summary>
        /// The driver guid.
        /// </summary>
        public Guid? DriverGuid { get; set; }

        /// <summary>
        /// The host driver guid.
        /// </summary>
        public Guid? HostedDriverGuid { get; set; }
    }
}
