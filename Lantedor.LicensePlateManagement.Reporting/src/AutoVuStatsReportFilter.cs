using System.Xml.Serialization;


namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Represents the base class of all AutoVu statistics report filter.
    /// </summary>
    [XmlRoot]
    public abstract class AutoVuStatsReportFilter : AutoVuReportFilter
    {
    }
}
