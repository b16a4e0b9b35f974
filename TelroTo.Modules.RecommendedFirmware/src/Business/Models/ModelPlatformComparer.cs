/*
 * Equality comparer for ModelPlatform that matches on entity type, manufacturer, model name and
 * platform version. Its hash is built from the same four fields, so equal items always hash alike.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    public class ModelPlatformComparer : IEqualityComparer<ModelPlatform>
    {
        public bool Equals(ModelPlatform x, ModelPlatform y)
        {
            // Null arguments and null string fields compare equal only to null.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Strings compare ordinally and case-sensitively, so "ModelA" and "modela" differ.
            return x.EntityType.Equals(y.EntityType)
                   && object.Equals(x.Manufacturer, y.Manufacturer)
                   && object.Equals(x.ModelName, y.ModelName)
                   && object.Equals(x.PlatformVersion, y.PlatformVersion);
        }

        public int GetHashCode(ModelPlatform obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Multiply-by-397 and XOR over the fields, with null contributing 0; overflow wraps
            // under unchecked.
            unchecked
            {
                var hash = obj.EntityType.GetHashCode();
                hash = (hash * 397) ^ (obj.Manufacturer?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.ModelName?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ (obj.PlatformVersion?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
