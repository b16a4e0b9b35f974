/*
 * Shows a device entity in the browser tree and names it with the full device name whenever the
 * presenter's provider is not hierarchical.
 */
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.EntityBrowser;
using Lantedor.Platform.Common.Core;

namespace Lantedor.Platform.Windows.Controls
{
    [EntityBrowserItem(EntityType.Device)]
    public class DeviceBrowserItem : BrowserItem
    {
        /// <summary>
        /// The entity is passed on as IBODevice, so an entity that is not a device reaches the base
        /// as null. Empty is the initial child.
        /// </summary>
        public DeviceBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity) :
            base(workspace, presenter, entity as IBODevice)
        {
            Children.Add(Empty);
        }

        /// <summary>
        /// Falls back to the base name when there is no presenter, when the entity is not a device,
        /// or when the provider is hierarchical.
        /// </summary>
        protected override string RetrieveName()
        {
            if (Presenter != null &&
                m_boEntity is IBODevice device &&
                !Presenter.Provider.IsHierarchical)
            {
                return EntityHelper.GetDeviceFullName(Proxy, device);
            }

            return base.RetrieveName();
        }
    }
}
