namespace Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces
{
    /// <summary>
    /// A surface editor tool that draws on a map: the map surface editor tells it when an edition of
    /// the map starts and ends, so it can set up and restore the surface (cursor, background, pending shape).
    /// </summary>
    public interface IMapSurfaceEditorTool
    {
        void BeginMapEdition();

        void EndMapEdition();
    }
}
