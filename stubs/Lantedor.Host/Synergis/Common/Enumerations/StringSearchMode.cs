// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.StringSearchMode (how a text field is matched).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum StringSearchMode
    {
        Equals,
        Contains,
        StartsWith,
        EndsWith,
        Partial,
        Start,
        StartBy,
        STARTING_WITH,
        DifferentOf
    }
}
