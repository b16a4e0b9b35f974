/*
 * Narrows the logical browser to areas that carry the FederationArea state and whose owners'
 * master role type is Federation. The page query filters on the state on the server side, and
 * IsSelectable checks both the state and the owner role for each item, so an item can come back
 * from the query and still not be selectable. The tree is rooted at the system configuration, and
 * expansion always adds the system configuration and area types so that the containers can be
 * built.
 */
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserFederationAreaView : EntityBrowserLogicalView
    {
        #region Default Types

        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                // Only the system configuration and area types are offered by default, instead of
                // the base view's hierarchical set with its IPDevicePoint subtype.
                var entityTypes = new EntityTypeCollectionData {
                    { EntityType.SystemConfiguration },
                    { EntityType.Area },
                };
                return entityTypes;
            }
        }

        #endregion Default Types

        #region Overrides

        public override bool IsSelectable(BrowserItem item)
        {
            // All three checks must pass; because && short-circuits, the base check runs only for
            // items that pass both federation checks.
            return item.Entity.HasState(States.FederationArea) && item.Entity.Owners.MasterRoleType == ExternalSystemType.Federation && base.IsSelectable(item);
        }

        protected override EntityPageQuery CreatePageQuery()
        {
            EntityPageQuery query = base.CreatePageQuery();

            // Only the state is filtered at query time; the owner role type is not part of the
            // query, which is why IsSelectable tests it as well.
            query.State.StateMustBeOn(States.FederationArea);

            return query;
        }

        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            IEntityTypeCollectionData expandedTypes = base.ExpandEntityTypes(entityTypes);

            // The logical tree needs to be able to see its containers since it constructs the tree.
            expandedTypes.AddRange(new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration },
                { EntityType.Area }
            });
            return expandedTypes;
        }

        protected override List<BrowserItem> CreateRootItems()
        {
            // The tree has a single root, the system configuration, or no roots at all when the
            // entity manager has none loaded.
            var items = new List<BrowserItem>();

            if (Proxy.EntityManager.SystemConfiguration != null)
            {
                items.Add(new SystemConfigurationBrowserItem(Workspace, Presenter, Proxy.EntityManager.SystemConfiguration));
            }

            return items;
        }
        #endregion Overrides
    }
}
