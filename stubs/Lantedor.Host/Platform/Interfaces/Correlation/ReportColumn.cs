// Stand-in for the host's report column of a correlation data source.
namespace Lantedor.Platform.Interfaces.Correlation
{
    public class ReportColumn
    {
        public ReportColumn(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }
}
