/*
 * Builds a plain EntityPageQuery through the generic base. After the base setup, the Enabled valid
 * flag is added when any queried entity type supports running.
 */
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Search.Providers
{
    /// <summary>
    ///   <para>Class that can be used as a default search provider.</para>
    /// </summary>
    public sealed class DefaultSearchProvider : SearchProvider<EntityPageQuery>
    {
        protected override void InitializeQueryParameters(EntityPageQuery query)
        {
            base.InitializeQueryParameters(query);

            foreach (var entityType in query.EntityTypes)
            {
                // The flag is OR-ed in, so several running types set it once and other flags stay.
                if (GlobalTypes.DoesSupportRunning(entityType))
                    query.ValidFlag |= ValidFlags.Enabled;
            }
        }
    }
}
