// Stand-in for the host platform's list of the well-known features a user sees. The product's list is not here: no feature is well known.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Config
{
    public static class FeatureGuidsHelper
    {
        /// <summary>The well-known visible features by id, each with the text id of its name.</summary>
        public static IReadOnlyDictionary<Guid, FeatureDescriptor> WellKnownVisibleFeatures { get; } = new Dictionary<Guid, FeatureDescriptor>();
    }
}
