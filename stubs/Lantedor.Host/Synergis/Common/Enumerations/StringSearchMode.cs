// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.StringSearchMode (how a query matches a name or text field).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum StringSearchMode
    {
        Equals,
        Contains,
        Partial,
        Start,
        StartBy,
        STARTING_WITH,
        DifferentOf
    }
}
