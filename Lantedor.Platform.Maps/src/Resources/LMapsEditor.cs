namespace Lantedor.Platform.Maps.Resources
{
    /// <summary>
    /// The named text ids of the map editor's tools (read with <c>TLanguage.GetString</c>).
    /// </summary>
    public enum LMapsEditor
    {
        LMapsEditor_DrawPolygonTool_DrawPolygon,
        LMapsEditor_ExportKmlToolTitle_ExportKml,
        LMapsEditor_ImportKmlToolTitle_ImportKml,
    }
}
