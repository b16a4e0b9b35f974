// Stand-in for the host platform's search options saved with a user (how names are matched, how many results a page holds).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public class UserSearchOptions
    {
        public StringSearchMode SearchMode { get; set; }

        public int PageSize { get; set; }
    }
}
