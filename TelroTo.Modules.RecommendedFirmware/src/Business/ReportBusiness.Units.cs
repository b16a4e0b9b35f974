using System.Collections.Generic;
using System.Linq;
using TelroTo.Common;
using TelroTo.Modules.RecommendedFirmware.Business.Models;
using SCModels = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;

namespace TelroTo.Modules.RecommendedFirmware.Business
{
    /// <summary>
    /// The other half of <see cref="ReportBusiness"/>: turns the units read from Security Center
    /// into the model/firmware and model/platform entries of a firmware report. Each entry is
    /// stamped with the entity type of the list it came from. A null or empty unit list gives an
    /// empty collection, never null.
    /// </summary>
    public partial class ReportBusiness
    {
        internal IReadOnlyCollection<ModelFirmware> GetAccessControlUnitFirmwares(IEnumerable<SCModels.AccessControlUnit> accessControlUnits)
        {
            return ToModelFirmwares(accessControlUnits, EntityType.Platform_AccessControlUnit);
        }

        internal IReadOnlyCollection<ModelFirmware> GetLPRUnitFirmwares(IEnumerable<SCModels.LPRUnit> lprUnits)
        {
            return ToModelFirmwares(lprUnits, EntityType.Platform_LPR);
        }

        /// <summary>
        /// Video units also carry their driver (name, guid, hosted driver guid) from their
        /// specific configuration, through the VideoUnit map.
        /// </summary>
        internal IReadOnlyCollection<ModelFirmware> GetVideoUnitFirmwares(IEnumerable<SCModels.VideoUnit> videoUnits)
        {
            if (videoUnits == null)
            {
                return new List<ModelFirmware>();
            }

            return videoUnits.Where(unit => unit != null).Select(unit =>
            {
                var modelFirmware = _mappingHelper.Map<SCModels.VideoUnit, ModelFirmware>(unit);
                modelFirmware.EntityType = EntityType.Platform_Camera;
                return modelFirmware;
            }).ToList();
        }

        internal IReadOnlyCollection<ModelFirmware> GetInterfaceModuleFirmwares(IEnumerable<SCModels.InterfaceModule> interfaceModules)
        {
            return ToModelFirmwares(interfaceModules, EntityType.Platform_IO);
        }

        internal IReadOnlyCollection<ModelPlatform> GetAccessControlUnitPlatforms(IEnumerable<SCModels.AccessControlUnit> accessControlUnits)
        {
            return ToModelPlatforms(accessControlUnits, EntityType.Platform_AccessControlUnit);
        }

        internal IReadOnlyCollection<ModelPlatform> GetLPRUnitPlatforms(IEnumerable<SCModels.LPRUnit> lprUnits)
        {
            return ToModelPlatforms(lprUnits, EntityType.Platform_LPR);
        }

        internal IReadOnlyCollection<ModelPlatform> GetVideoUnitPlatforms(IEnumerable<SCModels.VideoUnit> videoUnits)
        {
            return ToModelPlatforms(videoUnits, EntityType.Platform_Camera);
        }

        private IReadOnlyCollection<ModelFirmware> ToModelFirmwares(IEnumerable<SCModels.Unit> units, EntityType entityType)
        {
            if (units == null)
            {
                return new List<ModelFirmware>();
            }

            return units.Where(unit => unit != null).Select(unit =>
            {
                var modelFirmware = _mappingHelper.Map<SCModels.Unit, ModelFirmware>(unit);
                modelFirmware.EntityType = entityType;
                return modelFirmware;
            }).ToList();
        }

        private IReadOnlyCollection<ModelPlatform> ToModelPlatforms(IEnumerable<SCModels.Unit> units, EntityType entityType)
        {
            if (units == null)
            {
                return new List<ModelPlatform>();
            }

            return units.Where(unit => unit != null).Select(unit =>
            {
                var modelPlatform = _mappingHelper.Map<SCModels.Unit, ModelPlatform>(unit);
                modelPlatform.EntityType = entityType;
                return modelPlatform;
            }).ToList();
        }
    }
}
