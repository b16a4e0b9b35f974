using System;
using System.Diagnostics.CodeAnalysis;
using TelroTo.Common;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents a SC entity and its recommended firmware version
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecommendedFirmware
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
        /// The entity original firmware version.
        /// </summary>
        public string OriginalFirmwareVersion { get; set; }

        /// <summary>
        /// The entity recommended firmware version, for the specified <see cref="OriginalFirmwareVersion"/>.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Recommended status.
        /// </summary>
        public RecFirmwareStatus Status { get; set; }

        /// <summary>
        /// Additional status text.
        /// </summary>
        public string StatusText { get; set; }

        /// <summary>
        /// Fallback status text.
        /// </summary>
        public string FallbackText { get; set; }

        /// <summary>
        /// The associated GpackId.
        /// </summary>
        public int? GpackId { get; set; }

        /// <summary>
        /// The update flags.
        /// </summary>
        public int UpdateFlags { get; set; }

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
