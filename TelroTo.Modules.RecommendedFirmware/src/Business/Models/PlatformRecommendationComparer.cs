/*
 * Equality comparer for RecommendedPlatform, keyed on entity type, manufacturer, model name and
 * the original and recommended platform versions. The hash uses the same five fields.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    public class PlatformRecommendationComparer : IEqualityComparer<RecommendedPlatform>
    {
        public bool Equals(RecommendedPlatform x, RecommendedPlatform y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Status, texts, GpackId and UpdateFlags are not compared, so two recommendations for
            // the same version change with different statuses count as equal. Strings compare
            // case-sensitively.
            return object.Equals(x.Manufacturer, y.Manufacturer)
                   && object.Equals(x.OriginalPlatformVersion, y.OriginalPlatformVersion)
                   && object.Equals(x.ModelName, y.ModelName)
                   && object.Equals(x.PlatformVersion, y.PlatformVersion)
                   && x.EntityType.Equals(y.EntityType);
        }

        public int GetHashCode(RecommendedPlatform obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Uses the same multiply-by-397 and XOR scheme as the other comparers; null fields add
            // 0 and overflow wraps.
            unchecked
            {
                var hash = obj.EntityType.GetHashCode();
                hash = (hash * 397) ^ (obj.Manufacturer?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.OriginalPlatformVersion?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.ModelName?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.PlatformVersion?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
