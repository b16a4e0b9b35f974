using System.Xml.Serialization;


namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Represents the base class for all AutoVu's filters.
    /// </summary>
    [XmlRoot]
    public abstract partial class AutoVuReportFilter : ProxyReportFilter
    {
    }
}
