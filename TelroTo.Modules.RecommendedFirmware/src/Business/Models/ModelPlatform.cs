using System.Diagnostics.CodeAnalysis;
using TelroTo.Common;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents a SC entity and its firmware version
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ModelPlatform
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
        /// The platform platform version.
        /// </summary>
        public string PlatformVersion { get; set; }
    }
}
