// Stand-in for the platform SDK's export formats (Lantedor.Sdk.Media.Export.ExportFormat).

namespace Lantedor.Sdk.Media.Export
{
    public enum ExportFormat
    {
        SDK,
        Native,
        Asf,
        Mp4
    }
}
