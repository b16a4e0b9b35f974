// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Services.ISearchCriteria: one field name and value a search matches.
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ISearchCriteria
    {
        string FieldName { get; }

        object Value { get; }
    }
}
