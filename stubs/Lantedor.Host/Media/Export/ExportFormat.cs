// Stand-in for the host media stack's export formats (Lantedor.Media.Export.ExportFormat).

namespace Lantedor.Media.Export
{
    public enum ExportFormat
    {
        SDK,
        Native,
        Asf,
        Mp4
    }
}
