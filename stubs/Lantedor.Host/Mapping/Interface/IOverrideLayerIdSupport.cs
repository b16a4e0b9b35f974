// Stand-in for the host platform's contract of a map object that can be moved to another layer (Lantedor.Mapping.Interface.IOverrideLayerIdSupport).
using System;

namespace Lantedor.Mapping.Interface
{
    public interface IOverrideLayerIdSupport
    {
        Guid OverrideLayerId { get; set; }
    }
}
