/*
 * Shows a role in the browser tree and tracks whether it is disabled and whether it is in service
 * mode. IsActive is read from the role's Disabled flag at construction, on Update and on Config
 * invalidations. IsInServiceMode is a dependency property whose change callback refreshes the
 * icon, and OnInvalidated also refreshes the icon on Maintenance invalidations. Maintenance and
 * Connectivity are added to the monitored flags.
 */
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

#pragma warning disable 649

namespace Lantedor.Platform.Windows.Controls
{
    [EntityBrowserItem(EntityType.Role)]
    public class RoleBrowserItem : BrowserItem
    {
        protected override string UniqueIdentifier
        {
            get
            {
                // The flat view keeps the base identifier; other views prefix it with " 02 ".
                if (Presenter.ViewType == typeof(EntityBrowserFlatView))
                {
                    return base.UniqueIdentifier;
                }

                var baseString = base.UniqueIdentifier;
                return " 02 " + baseString;
            }
        }

        public bool IsInServiceMode
        {
            get { return (bool)GetValue(IsInServiceModeProperty); }
            set { SetValue(IsInServiceModeProperty, value); }
        }

        public override ValidFlags MonitoredValidFlags => base.MonitoredValidFlags | ValidFlags.Maintenance | ValidFlags.Connectivity;

        /// <summary>
        /// No Empty child is added here, and IsInServiceMode stays false until a Config
        /// invalidation sets it.
        /// </summary>
        public RoleBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity) :
            base(workspace, presenter, entity as IBORole)
        {
            if (entity is IBORole role)
            {
                IsActive = !role.Disabled;
            }
        }

        private static void OnPropertyIsInServiceModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RoleBrowserItem roleCollectionItem)
                roleCollectionItem.OnIsInServiceModeChanged();
        }

        protected override void OnInvalidated(ValidFlags flags)
        {
            base.OnInvalidated(flags);

            if (m_boEntity is IBORole role && flags.HasFlag(ValidFlags.Config))
            {
                IsActive = !role.Disabled;
                // Setting a new value fires OnPropertyIsInServiceModeChanged, which updates the
                // icon.
                IsInServiceMode = role.Maintenance.IsEnabled;
            }

            if (flags.HasFlag(ValidFlags.Maintenance))
            {
                UpdateIcon();
            }
        }
        
        private void OnIsInServiceModeChanged()
        {
            UpdateIcon();
        }

        public override void Update()
        {
            base.Update();
            if (m_boEntity is IBORole role)
            {
                IsActive = !role.Disabled;
            }
        }

        /// <summary>
        /// Defaults to false. The callback ignores objects that are not RoleBrowserItem.
        /// </summary>
        public static readonly DependencyProperty IsInServiceModeProperty =
            DependencyProperty.Register("IsInServiceMode", typeof(bool), typeof(RoleBrowserItem), new PropertyMetadata(false, OnPropertyIsInServiceModeChanged));
    }
}
