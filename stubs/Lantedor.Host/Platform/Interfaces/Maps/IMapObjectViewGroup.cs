// Stand-in for the host platform's map object view made of child views (Lantedor.Platform.Interfaces.Maps.IMapObjectViewGroup).
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectViewGroup
    {
        IList<IMapObjectViewChild> GetChildren();
    }
}
