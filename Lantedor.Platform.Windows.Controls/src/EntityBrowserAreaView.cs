namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Displays the entire tree of Areas
/// </summary>
public sealed class EntityBrowserAreaView : EntityBrowserMapView
{
    public EntityBrowserAreaView()
    {
        ShowEnitiesWithoutMaps = true;
    }
}
