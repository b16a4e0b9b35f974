using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The workspace module of the platform controls: the workspace loads this plug-in's browser items, search providers, configuration pages and actions through it.
    /// </summary>
    public sealed class ControlsModule : ModuleBase
    {
    }
}
