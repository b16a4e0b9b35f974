// Stand-in for the host platform's mark of a tile plug-in shown on its own (not with the tile's other plug-ins).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class StandaloneAttribute : Attribute
    {
    }
}
