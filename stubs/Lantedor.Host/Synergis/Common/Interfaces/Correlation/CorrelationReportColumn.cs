// Stand-in for the host platform's column of a correlation report.
using Lantedor.Platform.Common.Enumerations.Correlation;

namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    public class CorrelationReportColumn
    {
        public string FieldName { get; set; }
        public string DisplayName { get; set; }
        public FieldType RenderType { get; set; }
        public UnderlyingType ValueType { get; set; }
        public bool IsDisplayed { get; set; }
    }
}
