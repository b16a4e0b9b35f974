// Stand-in for the host platform's lookup of a parking location of a parking facility rule by its id.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public static class MlpiLocationExtensions
    {
        /// <summary>The location of that id among the rule's locations (null and false when none has it).</summary>
        public static bool TryGetLocation(this IList<IMlpiLocation> locations, Guid uniqueId, out IMlpiLocation location)
        {
            location = null;
            if (locations == null)
            {
                return false;
            }
            foreach (var candidate in locations)
            {
                if (candidate != null && candidate.UniqueId == uniqueId)
                {
                    location = candidate;
                    return true;
                }
            }
            return false;
        }
    }
}
