using System.Diagnostics.CodeAnalysis;
using TelroTo.Common;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents a platform for an entity that specify the compatable platform this units can accept for the specified original version
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecommendedPlatform
    {
        /// <summary>
        /// The <see cref="EntityType"/> of the entity.
        /// </summary>
        public EntityType EntityType { get; set; }

        /// <summary>
        /// The platform manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// The platform model name.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// The platform original firmware version.
        /// </summary>
        public string OriginalPlatformVersion { get; set; }

        /// <summary>
        /// The platform recommended firmware version, for the specified <see cref="OriginalPlatformVersion"/>.
        /// </summary>
        public string PlatformVersion { get; set; }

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
    }
}
