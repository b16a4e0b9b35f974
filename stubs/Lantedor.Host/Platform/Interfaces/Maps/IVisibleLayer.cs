// Stand-in for the host platform's layer shown on a map (Lantedor.Platform.Interfaces.Maps.IVisibleLayer): its id and
// the id of the specific (custom) layer it shows.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IVisibleLayer
    {
        Guid Id { get; }

        string SpecificLayerId { get; }
    }
}
