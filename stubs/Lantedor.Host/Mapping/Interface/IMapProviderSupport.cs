// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a map engine whose tile provider can be chosen.
using System;

namespace Lantedor.Mapping.Interface
{
    public interface IMapProviderSupport
    {
        void SetProvider(Guid providerId);

        void SetProvider(IMapProvider provider);

        /// <summary>Raised with the time, in milliseconds, a tile request took when it was too slow.</summary>
        event EventHandler<int> LatencyDetected;
    }
}
