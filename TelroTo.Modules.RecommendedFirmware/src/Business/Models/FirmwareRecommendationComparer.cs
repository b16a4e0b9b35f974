/*
 * Decides when two firmware recommendations describe the same entry: same entity type,
 * manufacturer, model, original and recommended versions, and the same driver settings. Status,
 * texts, GpackId and UpdateFlags are ignored, so entries that differ only there count as equal.
 * GetHashCode leaves out the driver fields, which keeps equal items on equal hashes while Equals
 * still separates items that differ only by driver.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    public class FirmwareRecommendationComparer : IEqualityComparer<RecommendedFirmware>
    {
        public bool Equals(RecommendedFirmware x, RecommendedFirmware y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return object.Equals(x.Manufacturer, y.Manufacturer)
                   && object.Equals(x.OriginalFirmwareVersion, y.OriginalFirmwareVersion)
                   && object.Equals(x.ModelName, y.ModelName)
                   && object.Equals(x.FirmwareVersion, y.FirmwareVersion)
                   && x.EntityType.Equals(y.EntityType)
                   && IsSpecificConfigEquals(x, y);
        }

        /// <summary>
        /// Expects non-null arguments, which Equals checks first. A null name counts as empty and a
        /// null Guid as Guid.Empty, so null and "" match; names ignore case, so "Driver" equals
        /// "DRIVER".
        /// </summary>
        public bool IsSpecificConfigEquals(RecommendedFirmware x, RecommendedFirmware y)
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

        public int GetHashCode(RecommendedFirmware obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Each step multiplies by 397 and XORs in the next field's hash, with null fields
            // adding 0; unchecked lets the product wrap instead of throwing on overflow.
            unchecked
            {
                var hash = obj.EntityType.GetHashCode();
                hash = (hash * 397) ^ (obj.Manufacturer?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.OriginalFirmwareVersion?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.ModelName?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.FirmwareVersion?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
