// Stand-in for the host platform's Lantedor.Sentinel.Common.DataSet.IncidentQuery.StringSearchMode (how a text field is matched).

namespace Lantedor.Sentinel.Common.DataSet.IncidentQuery
{
    public enum StringSearchMode
    {
        Equals,
        Contains,
        StartsWith,
        EndsWith
    }
}
