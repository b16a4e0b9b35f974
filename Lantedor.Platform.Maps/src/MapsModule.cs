using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Platform.Maps
{
    /// <summary>
    /// The workspace module of the maps: the workspace loads this plug-in's extensions through it.
    /// </summary>
    public sealed class MapsModule : ModuleBase
    {
    }
}
