// Stand-in for the host platform's drill-down of an entity.
using System;

namespace Lantedor.Platform.Interfaces.DrillDown
{
    public interface IDrillDown
    {
    }
}
