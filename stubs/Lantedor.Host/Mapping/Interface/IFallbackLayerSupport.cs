// Stand-in for the host platform's contract of a map object with a layer to fall back to (Lantedor.Mapping.Interface.IFallbackLayerSupport).
using System;

namespace Lantedor.Mapping.Interface
{
    public interface IFallbackLayerSupport
    {
        Guid LayerFallbackId { get; }
    }
}
