using System;
using System.Collections.Generic;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Equality for ModelPlatform on entity type, manufacturer, model name and platform version,
    /// all case-sensitive.
    /// </summary>
    public class ModelPlatformComparer : IEqualityComparer<ModelPlatform>
    {
        public bool Equals(ModelPlatform x, ModelPlatform y)
        {
            // There is no null check here, so a null argument or a null string field throws.
            return x.EntityType.Equals(y.EntityType)
                   && x.Manufacturer.Equals(y.Manufacturer)
                   && x.ModelName.Equals(y.ModelName)
                   && x.PlatformVersion.Equals(y.PlatformVersion);
        }

        public int GetHashCode(ModelPlatform obj)
        {
            if (obj == null)
            {
                return 0;
            }

            unchecked
            {
                // Same 397 multiply-xor scheme as the other comparers; unchecked lets the multiply
                // wrap.
                var hash = obj.EntityType.GetHashCode();
                hash = (hash * 397) ^ (obj.Manufacturer?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.ModelName?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.PlatformVersion?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
