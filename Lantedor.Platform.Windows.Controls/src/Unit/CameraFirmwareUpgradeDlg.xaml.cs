/*
 * Prepares a firmware upgrade for a list of video units and warns when the Unit Assistant role it
 * depends on is not running. Initialize stores the units, takes the manufacturer icon from the
 * first unit, and loads the recommended firmware for that unit's manufacturer, model and version
 * through the base class. When the role must be online, its id is read from the system
 * configuration and its running state sets NeedUnitAssistantButItsOffline. The EntityInvalidated
 * handler, attached in SubscribeProxy and detached in UnsubscribeProxy, refreshes that state when
 * a remote update changes the role's state.
 */
using Lantedor.Directory.Proxy;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Windows.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Interaction logic for VideoFirmwareUpgradeDlg.xaml
    /// </summary>
    public partial class VideoFirmwareUpgradeDlg : FirmwareUpgradeDialogBase
    {
        /// <summary>
        /// NeedUnitAssistantButItsOffline Dependency property
        /// </summary>
        public static readonly DependencyProperty NeedUnitAssistantButItsOfflineProperty =
        DependencyProperty.Register("NeedUnitAssistantButItsOffline", typeof(bool), typeof(VideoFirmwareUpgradeDlg), new PropertyMetadata(false));

        /// <summary>
        /// Get/set the Unit Assistant Role running state.
        /// </summary>
        public bool NeedUnitAssistantButItsOffline
        {
            get { return (bool)GetValue(NeedUnitAssistantButItsOfflineProperty); }
            set { SetValue(NeedUnitAssistantButItsOfflineProperty, value); }
        }

        #region Fields

        /// <summary>Whether the Unit Assistant Role is needed for this firmware upgrade.</summary>
        private bool m_needUnitAssistant;

        /// <summary>Id of the Unit Assistant Role.</summary>
        private Guid m_unitAssistantId;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public VideoFirmwareUpgradeDlg()
        {
            InitializeComponent();
        }

        #endregion

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the invalidation handler so the entity manager no longer calls into a
                // disposed dialog.
                UnsubscribeProxy();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when EntityInvalidated event is raised.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // The flag is set in Initialize, so invalidations are ignored unless the role was
            // required there.
            if (m_needUnitAssistant)
            {
                if (CheckIfUnitAssistantRunningStateInvalidated(e))
                {
                    UpdateUnitAssistantRoleRunningState();
                }
            }
        }

        /// <summary>
        /// Units to upgrade.
        /// </summary>
        public IList<VideoUnitToUpgradeItem> Units
        {
            // UnitsProperty is registered as the non-generic IList, so any value stored through
            // the dependency property must also implement IList<VideoUnitToUpgradeItem> or this
            // cast throws.
            get { return (IList<VideoUnitToUpgradeItem>)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }

        /// <summary>
        /// UnitsProperty DependencyProperty definition
        /// </summary>
        public static readonly DependencyProperty UnitsProperty =
            DependencyProperty.Register(nameof(Units), typeof(IList), typeof(VideoFirmwareUpgradeDlg),
                new PropertyMetadata(new List<VideoUnitToUpgradeItem>()));

        /// <summary>
        /// Initializes the firmware upgrade dialog.
        /// </summary>
        public void Initialize(IWorkspace workspace, List<VideoUnitToUpgradeItem> units, bool unitAssistantRoleMustBeOnline)
        {
            Initialize(workspace);
            // Must precede LoadRecommendedFirmware, which reads the first entry of Units.
            Units = units;
            // Set before the role state is fetched so later invalidations of the role are acted
            // on.
            m_needUnitAssistant = unitAssistantRoleMustBeOnline;
            IUnitExtensionService unitExtensionService = Workspace.Services.Get<IUnitExtensionService>();
            if (unitExtensionService != null)
            {
                // Indexes the first unit directly, so units needs at least one entry here, and
                // only that unit's manufacturer supplies the icon.
                ManufacturerIcon = unitExtensionService.GetIcon(units[0].Manufacturer);
            }
            LoadRecommendedFirmware();
            if (unitAssistantRoleMustBeOnline)
            {
                InitializeUnitAssistantRoleFetching();
            }
            else
            {
                // Without the role requirement the offline warning stays off whatever the role's
                // state.
                NeedUnitAssistantButItsOffline = false;
            }
        }

        #region Proxy

        /// <inheritdoc />
        protected override void SubscribeProxy()
        {
            // Lets the base class attach its own handlers before this dialog adds the invalidation
            // handler.
            base.SubscribeProxy();
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        /// <inheritdoc />
        protected override void UnsubscribeProxy()
        {
            base.UnsubscribeProxy();
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        #endregion

        #region Unit Assistant

        /// <summary>
        /// Check if the specified EntityUpdate contain state change for this unit assistant role.
        /// </summary>
        private bool CheckIfUnitAssistantRunningStateInvalidated(EntityInvalidatedEventArgs e)
        {
            // Local and rollback updates are skipped, so only other updates can trigger a refresh.
            if (!e.IsLocalUpdate && !e.IsRollbackUpdate)
            {
                foreach (Lantedor.Synergis.Routables.Events.EventUpdateData update in e.Updates)
                {
                    // Returns on the first update that both targets the role's id and carries the
                    // State flag; an update for another entity, or one without State, is passed
                    // over.
                    if (m_unitAssistantId == update.EntityGuid && update.ValidFlag.HasFlag(ValidFlags.State))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void InitializeUnitAssistantRoleFetching()
        {
            // With no proxy the id stays Guid.Empty and the warning keeps its current value.
            if (Proxy == null) return;
            m_unitAssistantId = Proxy.EntityManager.SystemConfiguration.UnitAssistantId;
            UpdateUnitAssistantRoleRunningState();
        }

        #endregion

        #region Recommendations

        /// <summary>
        /// Uses only the first unit as the reference for recommendations; an empty list loads
        /// nothing.
        /// </summary>
        private void LoadRecommendedFirmware()
        {
            VideoUnitToUpgradeItem firstUnit = Units.FirstOrDefault();
            if (firstUnit != null)
            {
                LoadRecommendedFirmware(EntityType.Camera, firstUnit.Manufacturer, firstUnit.Model, firstUnit.FirmwareVersion);
            }
        }

        private void UpdateUnitAssistantRoleRunningState()
        {
            // Prefetches State for every role so the role fetched next reflects its current
            // running state.
            List<Guid> roleGuids = Proxy.EntityManager.GetEntityList(EntityType.Role).ToList();
            PrefetchHelper.PrefetchEntitiesStandard(Proxy, roleGuids, ValidFlags.State);
            IBORole unitAssistantRole = Proxy.EntityManager.GetEntity<IBORole>(m_unitAssistantId);
            // If the role is not found, the warning keeps its previous value.
            if (unitAssistantRole != null)
            {
                NeedUnitAssistantButItsOffline = unitAssistantRole.Running == false;
            }
        }

        #endregion
    }
}
