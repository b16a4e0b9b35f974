// Stand-in for the host platform's map item that stands for one entity (Lantedor.Platform.Interfaces.Maps.IIdentityItem).
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IIdentityItem
    {
        Guid EntityId { get; }
    }
}
