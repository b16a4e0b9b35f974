using Lantedor.Platform.Windows.Controls.Filters;

namespace Lantedor.Platform.Windows.Controls.Search.Filters
{
    /// <summary>
    /// Default implementation of a search filter.
    /// </summary>
    public class DefaultSearchFilter : SearchFilterBase
    {
    }
}
