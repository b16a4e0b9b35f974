/*
 * Shows a reduced logical tree of system configuration, areas and cameras, and reuses the base
 * logical view's event handling, item checking and prefetching. Expansion and the root list repeat
 * what the base logical view already does.
 */
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserSimpleLogicalView : EntityBrowserLogicalView
    {
        #region Default Types

        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                // Ensure that the detail types are removed because we don't need them and some gets added by packaging.
                var entityTypes = new EntityTypeCollectionData();
                // Each type is added without a subtype argument, unlike the base view's
                // IPDevicePoint entry.
                entityTypes.Add(EntityType.SystemConfiguration);
                entityTypes.Add(EntityType.Area);
                entityTypes.Add(EntityType.Camera);
                return entityTypes;
            }
        }

        #endregion Default Types

        #region Overrides

        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            // The base call already adds the system configuration and area; the same two types are
            // added again below.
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
            // This is the same root list as the base view: the system configuration when present,
            // or empty otherwise.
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
