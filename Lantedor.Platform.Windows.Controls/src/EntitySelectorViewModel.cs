/*
 * Entity selector whose search dialog is filtered by a caller-supplied set of entity types, copied
 * into a new EntityTypeCollection; listing, adding, removing and visibility all come from the base
 * class.
 */
using Lantedor.Synergis.Common.Config;
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntitySelectorViewModel : EntitiesSelectorViewModelBase
    {
        public EntitySelectorViewModel(IWorkspace workspace, IList<Guid> excludedEntities, IEntityTypeCollection entityTypes)
            : base(workspace, excludedEntities)
        {
            EntityTypes = new EntityTypeCollection(entityTypes);
        }
    }
}
