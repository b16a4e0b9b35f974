using Lantedor.Sentinel.Common.DataSet.EntityQuery;

namespace Lantedor.Platform.Windows.Controls.Search.Providers
{
    /// <summary>
    ///   <para>Class that can be derived to implement a search provider</para>
    /// </summary>
    public abstract class SearchProvider<TProvider> : SearchProviderBase where TProvider : EntityPageQuery, new()
    {
        /// <summary>
        /// Creates the query as a new instance of <typeparamref name="TProvider"/>.
        /// </summary>
        /// <returns>A valid query.</returns>
        protected override EntityPageQuery BuildQuery()
        {
            // Each call returns a fresh query of the concrete type, which needs a public
            // parameterless constructor.
            return new TProvider();
        }
    }
}
