using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The area tree that the Config Tool shows for areas: areas with the doors and cameras placed in them.
    /// </summary>
    public class EntityBrowserActionPlanView : EntityBrowserLogicalView
    {
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                // A new collection on each get, as in the logical view, so callers may change it.
                return new EntityTypeCollectionData(new[] { EntityType.Area, EntityType.Door, EntityType.Camera });
            }
        }
    }
}
