// Stand-in for the host platform's search condition of a correlation query: a field and its value as text.
namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    public class CorrelationSearchParameter
    {
        public string FieldName { get; set; }
        public string Value { get; set; }
    }
}
