/*
 * Equality comparer for ModelFirmware. Two items match on entity type, manufacturer, model name
 * and firmware version, compared case-sensitively, plus the driver name and Guids. GetHashCode
 * uses only the first four, so items that differ only by driver share a hash and Equals tells them
 * apart.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    public class ModelFirmwareComparer : IEqualityComparer<ModelFirmware>
    {
        public bool Equals(ModelFirmware x, ModelFirmware y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.EntityType.Equals(y.EntityType)
                   && string.Equals(x.Manufacturer, y.Manufacturer)
                   && string.Equals(x.ModelName, y.ModelName)
                   && string.Equals(x.FirmwareVersion, y.FirmwareVersion)
                   && IsSpecificConfigEquals(x, y);
        }

        /// <summary>
        /// Both arguments must be non-null. A null driver name or Guid compares as empty or
        /// Guid.Empty; the name ignores case, so "Driver" and "driver" match.
        /// </summary>
        public bool IsSpecificConfigEquals(ModelFirmware x, ModelFirmware y)
        {
            if (!(x.DriverName ?? string.Empty).Equals(y.DriverName ?? string.Empty, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (!(x.DriverGuid ?? Guid.Empty).Equals(y.DriverGuid ?? Guid.Empty))
            {
                return false;
            }

            if (!(x.HostedDriverGuid ?? Guid.Empty).Equals(y.HostedDriverGuid ?? Guid.Empty))
            {
                return false;
            }

            return true;
        }

        public int GetHashCode(ModelFirmware obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Combines the fields by multiplying by 397 and XORing, with null fields counting as
            // 0; unchecked lets overflow wrap silently.
            unchecked
            {
                var hash = obj.EntityType.GetHashCode();
                hash = (hash * 397) ^ (obj.Manufacturer?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.ModelName?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.FirmwareVersion?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
