namespace Lantedor.Synergis.Tiles.Plugins.Dashboard
{
    /// <summary>
    /// Base of the tile plug-ins shown as a dashboard widget's view (the root of TileWidget.xaml):
    /// a tile plug-in whose data, state and workspace come from <see cref="TilePluginBase"/>.
    /// </summary>
    public class TileWidgetViewPlugin : TilePluginBase
    {
    }
}
