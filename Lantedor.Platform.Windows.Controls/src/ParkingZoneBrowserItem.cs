/*
 * Shows parking zones in the entity browser, refreshing the item's icon when an invalidation
 * covers the icon and the wrapped entity is a parking zone.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    [EntityBrowserItem(EntityType.ParkingZone)]
    public class ParkingZoneBrowserItem : BrowserItem
    {
        public ParkingZoneBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boArea) :
            base(workspace, presenter, boArea)
        {

        }

        protected override void OnInvalidated(ValidFlags flags)
        {
            // Base handling runs first, before the icon refresh below.
            base.OnInvalidated(flags);

            // Flags can combine several parts, and only the Icon bit is tested; an entity that is
            // not an IBOParkingZone gets no refresh here.
            if (Entity is IBOParkingZone && flags.HasFlag(ValidFlags.Icon))
            {
                UpdateIcon();
            }
        }
    }
}
