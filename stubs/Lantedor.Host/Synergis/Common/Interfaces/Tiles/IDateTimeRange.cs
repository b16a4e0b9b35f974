// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IDateTimeRange (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IDateTimeRange
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }
    }
}
