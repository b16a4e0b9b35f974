using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// The workspace module of the tiles: the workspace loads this plug-in's content builders, shared components and actions through it.
    /// </summary>
    public sealed class TilesModule : ModuleBase
    {
    }
}
