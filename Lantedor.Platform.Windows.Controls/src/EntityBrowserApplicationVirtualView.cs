/*
 * Defines a virtual browser view whose default entity types are only role collections and whose
 * page queries are filtered by the application types held in ApplicationTypes.
 */
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserApplicationVirtualView : EntityBrowserVirtualView
    {
        public List<ApplicationType> ApplicationTypes { get; private set; }
        /// <summary>
        /// Each read builds a new collection, so changing one result does not affect later reads.
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                return new EntityTypeCollectionData
                {
                    {EntityType.RoleCollection, new byte[] { }}
                };
            }
        }

        public EntityBrowserApplicationVirtualView()
        {
            ApplicationTypes = new List<ApplicationType>();
        }

        /// <summary>
        /// The query is built from ApplicationTypes as it stands when the page is created, so
        /// entries added earlier apply to the next page query.
        /// </summary>
        protected override EntityPageQuery CreatePageQuery()
        {
            return new ApplicationPageQuery(ApplicationTypes);
        }
    }
}
