/*
 * Shows and edits the maintenance state of a set of selected entities, and writes the user's
 * choice back to them. The static entry points ApplyMaintenance and ApplyCameraMaintenance first
 * check with IsActionAvailable that every selected entity supports maintenance and shares one
 * state. They then open the dialog, call Initialize before ShowDialog, and read GetEndTime, Reason
 * and ReasonId once it closes. Finally they enable or disable maintenance on each entity and call
 * Save. While the dialog is open, a two-second timer keeps DurationEnd moving with the clock. An
 * EntityInvalidated subscription reloads the baseline snapshot that the Save button compares
 * against.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Collections.Generic;
using Lantedor.Platform.Windows.Controls.Maintenance;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.DSProxy.Helpers.DomainEntity;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Windows.Data;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for MaintenanceModeDlg.xaml.
    /// </summary>
    public partial class MaintenanceModeDlg : WorkspaceWindow
    {
        #region Constructor(s)

        public MaintenanceModeDlg()
        {
            // ReasonsContainer is a get-only property, so it can only be assigned here. It exists
            // before the markup loads, but stays empty until InitializeData fills it.
            ReasonsContainer = new();

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether we can select maintenance reasons
        /// </summary>
        public bool CanSelectMaintenanceReasons
        {
            get => (bool)GetValue(CanSelectMaintenanceReasonsProperty);
            set => SetValue(CanSelectMaintenanceReasonsProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the user can modify the maintenance mode
        /// </summary>
        public bool CanModify
        {
            get => (bool)GetValue(CanModifyProperty);
            set => SetValue(CanModifyProperty, value);
        }

        /// <summary>
        /// Gets the maintenance mode duration end.
        /// </summary>
        public DateTime DurationEnd
        {
            get => (DateTime)GetValue(DurationEndProperty);
            set => SetValue(DurationEndProperty, value);
        }

        /// <summary>
        /// Gets the maintenance mode duration
        /// </summary>
        public int DurationTime
        {
            get => (int)GetValue(DurationTimeProperty);
            set => SetValue(DurationTimeProperty, value);
        }

        /// <summary>
        /// Gets the maintenance mode duration unit.
        /// </summary>
        public DurationUnit DurationUnit
        {
            get => (DurationUnit)GetValue(DurationUnitProperty);
            set => SetValue(DurationUnitProperty, value);
        }

        /// <summary>
        /// Gets whether the entity has a infinite preset time.
        /// </summary>
        public bool HasInfinitePresetTime
        {
            get => (bool)GetValue(HasInfinitePresetTimeProperty);
            set => SetValue(HasInfinitePresetTimeProperty, value);
        }

        /// <summary>
        /// Gets whether multiple entities are selected.
        /// </summary>
        public bool HasMultipleEntities
        {
            get => (bool)GetValue(HasMultipleEntitiesProperty);
            set => SetValue(HasMultipleEntitiesProperty, value);
        }

        /// <summary>
        /// Gets whether the entity has a preset time.
        /// </summary>
        public bool HasPresetTime
        {
            get => (bool)GetValue(HasPresetTimeProperty);
            set => SetValue(HasPresetTimeProperty, value);
        }

        /// <summary>
        /// Gets whether the second part of the dialog is shown.
        /// </summary>
        public bool IsBodyVisible
        {
            get => (bool)GetValue(IsBodyVisibleProperty);
            set => SetValue(IsBodyVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the duration is active.
        /// </summary>
        public bool IsDurationActive
        {
            get => (bool)GetValue(IsDurationActiveProperty);
            set => SetValue(IsDurationActiveProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the infinite time is active.
        /// </summary>
        public bool IsInfiniteTimeActive
        {
            get => (bool)GetValue(IsInfiniteTimeActiveProperty);
            set => SetValue(IsInfiniteTimeActiveProperty, value);
        }

        /// <summary>
        /// Gets whether the maintenance mode is enabled.
        /// </summary>
        public bool IsInMaintenanceMode
        {
            get => (bool)GetValue(IsInMaintenanceModeProperty);
            set => SetValue(IsInMaintenanceModeProperty, value);
        }

        /// <summary>
        /// Gets or sets whether a specific time is active.
        /// </summary>
        public bool IsSpecificTimeActive
        {
            get => (bool)GetValue(IsSpecificTimeActiveProperty);
            set => SetValue(IsSpecificTimeActiveProperty, value);
        }

        /// <summary>
        /// Gets whether the dialog input is valid.
        /// </summary>
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Gets the minimum date to use for setting the maintenance mode end date.
        /// </summary>
        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        /// <summary>
        /// Gets the preset end time.
        /// </summary>
        public DateTime PresetEndTime
        {
            get => (DateTime)GetValue(PresetEndTimeProperty);
            set => SetValue(PresetEndTimeProperty, value);
        }

        /// <summary>
        /// Gets the reason for the maintenance mode.
        /// </summary>
        public string Reason
        {
            get => (string)GetValue(ReasonProperty);
            set => SetValue(ReasonProperty, value);
        }

        /// <summary>
        /// Gets or sets the unique identifier of the selected reason.
        /// </summary>
        public Guid ReasonId
        {
            // The getter reads the Id of the current selection. The setter looks up the item whose
            // Id matches; an unknown id leaves the selection null.
            get => SelectedMaintenanceReason.Id;
            set => SelectMaintenanceReason(value);
        }
        /// <summary>
        /// Filled from the workspace in InitializeData, where m_defaultReason is inserted at index
        /// 0. As a result, Guid.Empty selects the "no reason" entry.
        /// </summary>
        public MaintenanceReasonsCollectionContainer ReasonsContainer { get; }

        /// <summary>
        /// The default reason chosen from the <see cref="ReasonsContainer"/> comoboBox.
        /// </summary>
        public MaintenanceReasonsItem SelectedMaintenanceReason
        {
            get => (MaintenanceReasonsItem)GetValue(SelectedMaintenanceReasonsProperty);
            set => SetValue(SelectedMaintenanceReasonsProperty, value);
        }

        /// <summary>
        /// Gets the maintenance mode end time.
        /// </summary>
        public DateTime SpecificEndTime
        {
            get => (DateTime)GetValue(SpecificEndTimeProperty);
            set => SetValue(SpecificEndTimeProperty, value);
        }

        /// <summary>
        /// Gets or sets the content of the toggle button.
        /// </summary>
        public string ToggleText
        {
            get => (string)GetValue(ToggleTextProperty);
            set => SetValue(ToggleTextProperty, value);
        }

        #endregion
        #region Fields
        /// <summary>
        /// Created in StartTimer and released in StopTimer; null before Initialize and after
        /// disposal.
        /// </summary>
        private DispatcherTimer m_dispatcherTimer;
        /// <summary>
        /// The baseline read from the entities. OnButtonSaveClick compares the dialog's values
        /// against it to decide whether anything changed. ReevaluateAfterEntityInvalidated replaces
        /// it when another client changes the entities.
        /// </summary>
        private MaintenanceDefinition m_initialData;
        /// <summary>
        /// The enabled state at load time, or after the last external change. It is compared with
        /// fresh data to detect external changes.
        /// </summary>
        private bool m_initialEnabled;
        /// <summary>
        /// The earliest end time among enabled entities at load time; null when none of them has an
        /// end time.
        /// </summary>
        private DateTime? m_initialPresetTime;
        /// <summary>
        /// The underlying entity ids that resolved to an entity in InitializeData. Ids that do not
        /// resolve are left out, so the count can be lower than the caller's selection.
        /// </summary>
        private readonly IList<Guid> m_selectedEntities = new List<Guid>();

        /// <summary>
        /// The "no reason" entry, with an empty description and Guid.Empty as its id. It is
        /// selected whenever the stored reason id matches no item in the container.
        /// </summary>
        private readonly MaintenanceReasonsItem m_defaultReason = new(TLanguage.GetString(TID.NoMaintenanceReason), string.Empty, Brushes.Orange, Guid.Empty);


        #endregion
        #region Dependency properties

        public static readonly DependencyProperty CanModifyProperty =
            DependencyProperty.Register(nameof(CanModify), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty DurationEndProperty =
            DependencyProperty.Register(nameof(DurationEnd), typeof(DateTime), typeof(MaintenanceModeDlg),
                new PropertyMetadata(default(DateTime)));

        /// <summary>
        /// With the default unit of Days, the starting duration is one day from now, as computed by
        /// UpdateDurationEnd.
        /// </summary>
        public static readonly DependencyProperty DurationTimeProperty =
            DependencyProperty.Register(nameof(DurationTime), typeof(int), typeof(MaintenanceModeDlg),
                new PropertyMetadata(1, OnPropertyDurationTimeChanged));

        public static readonly DependencyProperty DurationUnitProperty =
            DependencyProperty.Register(nameof(DurationUnit), typeof(DurationUnit), typeof(MaintenanceModeDlg),
                new PropertyMetadata(DurationUnit.Days, OnPropertyDurationUnitChanged));

        public static readonly DependencyProperty HasInfinitePresetTimeProperty =
            DependencyProperty.Register(nameof(HasInfinitePresetTime), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty HasMultipleEntitiesProperty =
            DependencyProperty.Register(nameof(HasMultipleEntities), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty HasPresetTimeProperty =
            DependencyProperty.Register(nameof(HasPresetTime), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false, OnPropertyHasPresetTimeChanged));

        public static readonly DependencyProperty IsBodyVisibleProperty =
            DependencyProperty.Register(nameof(IsBodyVisible), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(true));

        public static readonly DependencyProperty IsDurationActiveProperty =
            DependencyProperty.Register(nameof(IsDurationActive), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty IsInfiniteTimeActiveProperty =
            DependencyProperty.Register(nameof(IsInfiniteTimeActive), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty IsInMaintenanceModeProperty =
            DependencyProperty.Register(nameof(IsInMaintenanceMode), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false, OnPropertyIsIsInMaintenanceModeChanged));

        public static readonly DependencyProperty IsSpecificTimeActiveProperty =
            DependencyProperty.Register(nameof(IsSpecificTimeActive), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(nameof(IsValid), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(false));

        public static readonly DependencyProperty MinimumDateProperty =
            DependencyProperty.Register(nameof(MinimumDate), typeof(DateTime), typeof(MaintenanceModeDlg),
                new PropertyMetadata(DateTime.MinValue));

        public static readonly DependencyProperty PresetEndTimeProperty =
            DependencyProperty.Register(nameof(PresetEndTime), typeof(DateTime), typeof(MaintenanceModeDlg),
                new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty ReasonProperty =
            DependencyProperty.Register(nameof(Reason), typeof(string), typeof(MaintenanceModeDlg),
                new PropertyMetadata(null));

        /// <summary>
        /// DateTime.Now is evaluated once, when the property is registered, so this default is
        /// seven days after type load. InitializeData overwrites it for each dialog.
        /// </summary>
        public static readonly DependencyProperty SpecificEndTimeProperty =
            DependencyProperty.Register(nameof(SpecificEndTime), typeof(DateTime), typeof(MaintenanceModeDlg),
                new PropertyMetadata(DateTime.Now + TimeSpan.FromDays(7)));

        public static readonly DependencyProperty ToggleTextProperty =
            DependencyProperty.Register(nameof(ToggleText), typeof(string), typeof(MaintenanceModeDlg),
                new PropertyMetadata(null));

        #region Maintenance reason

        // Using a DependencyProperty as the backing store for SelectedMaintenanceReasons.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedMaintenanceReasonsProperty =
            DependencyProperty.Register(nameof(SelectedMaintenanceReason), typeof(MaintenanceReasonsItem), typeof(MaintenanceModeDlg),
                new PropertyMetadata(OnPropertySelectedMaintenanceChanged));

        // Using a DependencyProperty as the backing store for CanSelectMaintenanceReasons.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanSelectMaintenanceReasonsProperty =
            DependencyProperty.Register(nameof(CanSelectMaintenanceReasons), typeof(bool), typeof(MaintenanceModeDlg),
                new PropertyMetadata(null));
        #endregion
        #endregion

        #region Overrides

        /// <summary>
        /// Releases the unmanaged resources used by this instance
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// If true, this instance is currently being disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path detaches the proxy handler and stops the timer. The using
            // blocks in the Apply methods reach this once ShowDialog has returned.
            if (disposing)
            {
                UnsubscribeFromProxy();
                StopTimer();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each static change callback only forwards to an instance method on the dialog whose
        /// property changed.
        /// </summary>
        private static void OnPropertySelectedMaintenanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MaintenanceModeDlg maintenanceMode)
            {
                maintenanceMode.OnSelectedReasonChanged();
            }
        }

        private static void OnPropertyDurationTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MaintenanceModeDlg maintenanceMode)
            {
                maintenanceMode.OnDurationTimeChanged();
            }
        }

        private static void OnPropertyDurationUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MaintenanceModeDlg maintenanceMode)
            {
                maintenanceMode.OnDurationUnitChanged();
            }
        }

        private static void OnPropertyHasPresetTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MaintenanceModeDlg maintenanceMode)
            {
                maintenanceMode.OnHasPresetTimeChanged();
            }
        }

        private static void OnPropertyIsIsInMaintenanceModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MaintenanceModeDlg maintenanceMode)
            {
                maintenanceMode.OnIsInMaintenanceModeChanged();
            }
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// Fires every two seconds, so a duration such as "2 hours" is always measured from the
        /// current time rather than from when the dialog opened.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            UpdateDurationEnd();
        }

        /// <summary>
        /// Reveals the editing body, which OnHasPresetTimeChanged hides when a preset end time
        /// exists, and turns off the modify option.
        /// </summary>
        private void OnButtonModifyClicked(object sender, RoutedEventArgs e)
        {
            CanModify = false;
            IsBodyVisible = true;
        }

        /// <summary>
        /// Validates and decides DialogResult. A specific end time at or before now shows a warning
        /// and returns without closing, so the user can correct it.
        /// </summary>
        private void OnButtonSaveClick(object sender, RoutedEventArgs e)
        {
            if (IsInMaintenanceMode)
            {
                // Calculate maintenance end date (if is checked)
                var now = DateTime.Now;
                if (IsSpecificTimeActive && SpecificEndTime <= now)
                {
                    // Warn about possibility of unsaved changes for a passed date.
                    EmoMessageBox.Show(SR.MaintenanceEndDateIsPast, SR.IncorrectDate, SR.OkButton,
                        EmoMessageBoxImage.Warning, null, null);
                    return;
                }

                // Recomputes DurationEnd right before GetEndTime is read, so the timer's last tick
                // (up to two seconds old) is not used.
                if (IsDurationActive)
                {
                    UpdateDurationEnd();
                }
            }

            // To (not) mark the data context appropriately.
            if (IsInMaintenanceMode != m_initialData.IsEnabled)
            {
                // Turning maintenance on or off always counts as a change, so the Apply methods
                // write it.
                DialogResult = true;
            }
            else
            {
                // With the state unchanged, only an active maintenance mode with a different end
                // time, reason text or reason id counts as a change. For example, keeping
                // maintenance on with the same end and reason gives false, so nothing is written.
                DialogResult = IsInMaintenanceMode && (m_initialData.EndTime != GetEndTime()
                                                       || m_initialData.Reason != Reason
                                                       || m_initialData.ReasonId != ReasonId);
            }

            Close();
        }

        private void OnDurationTimeChanged()
        {
            UpdateDurationEnd();
        }

        private void OnDurationUnitChanged()
        {
            UpdateDurationEnd();
        }

        private void OnHasPresetTimeChanged()
        {
            // A preset end time switches the dialog to a summary view: the body is hidden and a
            // modify option is offered. Going to false changes nothing here.
            if (HasPresetTime)
            {
                CanModify = true;
                IsBodyVisible = false;
            }
        }

        private void OnIsInMaintenanceModeChanged()
        {
            Update();
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Nothing to compare until InitializeData has resolved at least one entity.
            if (m_selectedEntities == null || m_selectedEntities.Count == 0)
            {
                return;
            }

            foreach (EventUpdateData eventUpdateData in e.Updates)
            {
                // Only updates carrying the maintenance flag for one of the dialog's entities
                // matter. The reevaluation runs once per event, however many updates match.
                if (eventUpdateData.IsFlagSet(ValidFlags.Maintenance) && m_selectedEntities.Contains(eventUpdateData.EntityGuid))
                {
                    ReevaluateAfterEntityInvalidated();
                    return;
                }
            }
        }

        #endregion

        private void OnSelectedReasonChanged()
        {
            // A null selection, such as an unknown ReasonId, keeps the current Reason text.
            if (SelectedMaintenanceReason == null)
            {
                return;
            }

            // Choosing a reason copies its description into Reason, which is the text later
            // written to the entities.
            Reason = SelectedMaintenanceReason.Description;
        }

        #region Methods

        /// <summary>
        /// Scans the given ids in order and selects the first non-empty reason id that exists in
        /// ReasonsContainer. Later entities are not examined, and if none match the current
        /// selection is kept.
        /// </summary>
        public void PreselectMaintenanceReason(IList<Guid> selectedEntities)
        {
            if (selectedEntities is not null)
            {
                foreach (var guid in selectedEntities)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);

                    if (entity != null && entity.Maintenance.ReasonId != Guid.Empty && ReasonsContainer.MaintenanceReasonsItems.Any(item => item.Id == entity.Maintenance.ReasonId))
                    {
                        SelectMaintenanceReason(entity.Maintenance.ReasonId);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the selection to null when no item has this id; OnSelectedReasonChanged then leaves
        /// Reason untouched.
        /// </summary>
        public void SelectMaintenanceReason(Guid reasonId)
        {
            SelectedMaintenanceReason = ReasonsContainer.MaintenanceReasonsItems.FirstOrDefault(item => item.Id == reasonId);
        }
        /// <summary>
        /// Applies the maintenance mode on the selected entities.
        /// </summary>
        /// <param name="workspace">
        /// The current workspace.
        /// </param>
        /// <param name="entities">
        /// The selected entities.
        /// </param>
        public static void ApplyCameraMaintenance(IWorkspace workspace, IList<Guid> entities)
        {
            // Path for a selection of cameras only. A camera can either carry the mode alone or
            // share it with its whole video unit. IsActionAvailable returning null (mixed states,
            // unsupported or missing entities) aborts before the dialog opens.
            IDatastoreProxy proxy = workspace.Proxy;
            if (IsActionAvailable(proxy, entities) == null)
            {
                return;
            }

            DateTime? endTime = null;
            bool validate = false;
            bool confirm = false;
            string reason = string.Empty;
            Guid reasonGuid = Guid.Empty;

            using (MaintenanceModeDlg maintenanceModeDlg = new MaintenanceModeDlg())
            {
                maintenanceModeDlg.Initialize(workspace, entities);
                // Records the state before showing the dialog. If the user cancels, confirm stays
                // false and nothing is applied.
                validate = maintenanceModeDlg.IsInMaintenanceMode;
                // Only a true result (a change detected by OnButtonSaveClick) copies the chosen
                // end time, state and reason out before the dialog is disposed.
                if (maintenanceModeDlg.ShowDialog() == true)
                {
                    confirm = true;
                    endTime = maintenanceModeDlg.GetEndTime();
                    validate = maintenanceModeDlg.IsInMaintenanceMode;
                    reason = maintenanceModeDlg.Reason;
                    reasonGuid = maintenanceModeDlg.ReasonId;

                }
            }

            if (confirm)
            {
                foreach (var guid in entities)
                {
                    // Each selected id is mapped to its underlying camera. Ids that are not
                    // cameras, or whose unit cannot be found, are skipped.
                    IBOCamera camera = proxy.EntityManager.GetEntity<IBOCamera>(MaintenanceModeHelper.GetUnderlyingGuid(proxy, guid));
                    if (camera == null)
                    {
                        continue;
                    }

                    IBOVideoUnit unit = proxy.EntityManager.GetEntity<IBOVideoUnit>(camera.Unit);

                    if (unit == null)
                    {
                        continue;
                    }

                    // Decide where to apply the maintenance mode.
                    EmoMessageBoxResult result = new EmoMessageBoxResult();

                    // The unit holds other devices besides this one, so maintenance could apply
                    // either to the camera alone or to the whole unit.
                    if (unit.Cameras != null && unit.Cameras.Any(i => i != guid))
                    {
                        // The unit has more than one device.
                        if (entities.Count > 1)
                        {
                            // With several entities selected, no question is asked and each camera
                            // is handled on its own.
                            result.Input = EmoMessageBoxInput.Option1;
                        }
                        else
                        {
                            // Get the list of devices.
                            List<string> items = new()
                        {
                            unit.Name
                        };

                            // Builds the list shown to the user: the unit name first, then every
                            // other camera on the unit that exists and on which the user holds the
                            // maintenance-mode privilege.
                            foreach (var cameraGuid in unit.Cameras)
                            {
                                if (cameraGuid == guid)
                                {
                                    continue;
                                }

                                IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(cameraGuid);
                                if (entity != null && workspace.Privileges.HasPrivilege(cameraGuid, Privilege.EntityMaintenanceMode))
                                    items.Add(entity.Name);
                            }

                            // The message is a FlowDocument: a heading paragraph followed by a
                            // bulleted list of the names gathered above.
                            Paragraph heading = new();
                            heading.Inlines.Add(new Run(TLanguage.GetString((int)TID.MaintenanceModeMessagePart1)));

                            List list = new();
                            foreach (string item in items)
                            {
                                list.ListItems.Add(
                                    new ListItem(
                                        new Paragraph(new Run(item))));
                            }

                            FlowDocument message = new();

                            message.Blocks.Add(heading);
                            message.Blocks.Add(list);

                            // The returned Input selects the branch below. None applies to the
                            // whole unit, Option1 to this camera only, and any other answer stops
                            // the loop.
                            result = EmoMessageBox.Show(SR.MaintenanceModeTitle, message,
                                TLanguage.GetString(TID.VideoUnit),
                                TLanguage.GetString(TID.NameLabel),
                                TLanguage.GetString(TID.CancelButton),
                                EmoMessageBoxImage.Exclamation);
                        }
                    }
                    else
                    {
                        // A unit with no other device is always handled as a whole unit.
                        result.Input = EmoMessageBoxInput.None;
                    }

                    // Confirm
                    if (result.Input == EmoMessageBoxInput.None)
                    {
                        // Writes the unit entity and every camera of the unit with the same state,
                        // end time and reason.
                        SetMaintenanceOnUnit(workspace, unit, validate, endTime, reason, reasonGuid);
                    }
                    else if (result.Input == EmoMessageBoxInput.Option1)
                    {
                        SetMaintenanceOnEntity(workspace, guid, validate, endTime, reason, reasonGuid);
                    }
                    else
                    {
                        // Ends processing of the remaining entities. Changes already made in this
                        // loop are still saved below.
                        break;
                    }
                }
            }

            // Runs whether or not the dialog was confirmed. Without confirmation no entity was
            // changed before it.
            Save(workspace.Proxy);
        }

        /// <summary>
        /// Applies the maintenance mode on the selected entities.
        /// </summary>
        /// <param name="workspace">
        /// The current workspace.
        /// </param>
        /// <param name="entities">
        /// The selected entities.
        /// </param>
        public static void ApplyMaintenance(IWorkspace workspace, IList<Guid> entities)
        {
            // General entry point. A selection made only of cameras goes to
            // ApplyCameraMaintenance. Anything else, including a mix of cameras and other
            // entities, is handled here entity by entity.
            IDatastoreProxy proxy = workspace?.Proxy;
            if (proxy == null)
            {
                return;
            }

            // Ids that resolve to no entity land in neither list. An empty selection therefore
            // falls through to IsActionAvailable, which returns null for it.
            var cameras = new List<IBOCamera>();
            var others = new List<IBOEntity>();
            foreach (var i in entities)
            {
                var entity = proxy.EntityManager.GetEntity<IBOEntity>(i);
                if (entity is IBOCamera camera)
                {
                    cameras.Add(camera);
                }
                else if (entity != null)
                {
                    others.Add(entity);
                }
            }

            bool hasOnlyCameras = cameras.Count > 0 && others.Count == 0;
            if (hasOnlyCameras)
            {
                ApplyCameraMaintenance(workspace, entities);
                return;
            }

            // Only a defined common state (true or false) lets the dialog open.
            var isMaintenanceModeAvailable = IsActionAvailable(proxy, entities);
            if (isMaintenanceModeAvailable == null)
            {
                return;
            }

            DateTime? endTime = null;
            bool validate = false;
            bool confirm = false;
            string reason = string.Empty;
            Guid reasonGuid = Guid.Empty;

            using (MaintenanceModeDlg maintenanceModeDlg = new MaintenanceModeDlg())
            {
                maintenanceModeDlg.Initialize(workspace, entities);
                validate = maintenanceModeDlg.IsInMaintenanceMode;

                if (maintenanceModeDlg.ShowDialog() == true)
                {
                    confirm = true;
                    endTime = maintenanceModeDlg.GetEndTime();
                    validate = maintenanceModeDlg.IsInMaintenanceMode;
                    reason = maintenanceModeDlg.Reason;
                    reasonGuid = maintenanceModeDlg.ReasonId;
                }
            }

            if (confirm)
            {
                // For each selected id whose underlying entity is a modifiable video unit with
                // exactly one camera, that camera's id is collected, so the camera receives the
                // same setting as its unit.
                List<Guid> guidList = new();
                // Check for cameras with single maintenance setting
                foreach (var gId in entities)
                {
                    var entity = proxy.EntityManager.GetEntity<IBOVideoUnit>(MaintenanceModeHelper.GetUnderlyingGuid(proxy, gId));
                    if (entity != null && entity.Maintenance.CanModify && entity.Cameras.Count() == 1)
                        guidList.Add(entity.Cameras.First());
                }
                // Adds the collected camera ids to the selection that the next loop walks.
                entities.AddRange(guidList);

                foreach (var guid in entities)
                {
                    IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(MaintenanceModeHelper.GetUnderlyingGuid(proxy, guid));
                    if (entity == null || !entity.Maintenance.CanModify)
                    {
                        continue;
                    }

                    // An entity open for editing has its edit ended before the change and begun
                    // again afterwards.
                    bool isEdit = entity.IsBeingEdited;

                    if (isEdit)
                    {
                        entity.EndEdit();
                    }

                    if (validate)
                    {
                        // DateTime.MaxValue from GetEndTime means no end, so maintenance is
                        // enabled without an end time. Any other value is converted to UTC before
                        // being stored.
                        if (endTime.Value == DateTime.MaxValue)
                        {
                            entity.Maintenance.Enable(reasonGuid, reason);
                        }
                        else
                        {
                            entity.Maintenance.Enable(endTime.Value.ToUniversalTime(), reasonGuid, reason);
                        }
                    }
                    else
                    {
                        entity.Maintenance.Disable();
                    }

                    if (isEdit)
                    {
                        entity.BeginEdit();
                    }
                }
            }

            // Saves whatever entities were changed; when nothing was confirmed this call still
            // runs.
            Save(proxy);
        }

        /// <summary>
        /// Returns the shared maintenance state of all selected entities. It returns null when any
        /// id resolves to no entity, any entity does not support maintenance, or the states differ.
        /// An empty selection also gives null. For example, two enabled entities give true, while
        /// one enabled and one disabled give null.
        /// </summary>
        public static bool? IsActionAvailable(IDatastoreProxy proxy, IList<Guid> selectedEntities)
        {
            bool? active = null;
            foreach (var guid in selectedEntities)
            {
                var entity = proxy.EntityManager.GetEntity<IBOEntity>(MaintenanceModeHelper.GetUnderlyingGuid(proxy, guid));
                if (entity == null)
                {
                    return null;
                }

                if (!active.HasValue)
                {
                    active = IsServiceModeAvailable(entity);

                    if (!active.HasValue)
                    {
                        return null;
                    }
                }
                else
                {
                    bool? value = IsServiceModeAvailable(entity);

                    if (!value.HasValue)
                    {
                        return null;
                    }

                    if (value.Value != active.Value)
                    {
                        return null;
                    }
                }
            }

            return active;
        }

        /// <summary>
        /// Gets an entity's status.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public static bool? IsServiceModeAvailable(IBOEntity entity)
        {
            // Null marks an entity without maintenance support; otherwise the result is whether
            // maintenance is currently on, not whether it can be turned on.
            if (!entity.Maintenance.IsSupported)
            {
                return null; // N/A
            }

            return entity.Maintenance.IsEnabled;
        }

        /// <summary>
        /// Gets the time of the end of the maintenance period, based on
        /// the current input in GUI (whichever is selected).
        /// </summary>
        public DateTime GetEndTime()
        {
            // While the body is shown, the active radio choice decides: duration, specific time,
            // or DateTime.MaxValue for no end. With the body hidden, or no choice active, the
            // preset end is returned if one exists, otherwise DateTime.MaxValue. For example, a
            // hidden body with a preset end at 18:00 returns 18:00.
            if (IsBodyVisible)
            {
                if (IsDurationActive)
                {
                    return DurationEnd;
                }
                if (IsSpecificTimeActive)
                {
                    return SpecificEndTime;
                }
                if (IsInfiniteTimeActive)
                {
                    return DateTime.MaxValue;
                }
            }

            if (!HasPresetTime)
            {
                return DateTime.MaxValue;
            }

            return PresetEndTime;
        }

        /// <summary>
        /// Initializes dialog deponding on the defined entities.
        /// </summary>
        /// <param name="workspace">
        /// The workspace.
        /// </param>
        /// <param name="selectedEntities">
        /// The selected Entities.
        /// </param>
        public void Initialize(IWorkspace workspace, IList<Guid> selectedEntities)
        {
            // Order matters: the data must be loaded before changes are watched and before the
            // timer starts updating DurationEnd. Call this before ShowDialog, since the Save
            // button reads m_initialData.
            base.Initialize(workspace);

            InitializeData(selectedEntities);
            SubscribeFromProxy();
            StartTimer();
        }

        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <param name="proxy">
        /// The proxy.
        /// </param>
        private static void Save(IDatastoreProxy proxy)
        {
            // Pushes pending entity changes to the datastore. On failure with an error, a message
            // is shown. If the error names an entity that can be found, its name is appended,
            // giving for example "message (Lobby camera)".
            bool ret = proxy.EntityManager.SafeUpdateDS(out var error);
            if (ret == false && error != null)
            {
                Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity entity = null;
                if (error.GuidParam != Guid.Empty)
                {
                    entity = proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(error.GuidParam);
                }

                if (entity == null)
                {
                    EmoMessageBox.Show(error.GetResourceMessage(), string.Empty, SR.Continue, EmoMessageBoxImage.Error);
                }
                else
                {
                    string msg = string.Format("{0} ({1})", error.GetResourceMessage(), entity.Name);
                    EmoMessageBox.Show(msg, string.Empty, SR.Continue, EmoMessageBoxImage.Error);
                }
            }
        }


        /// <summary>
        /// Sets the maintenance mode on an entity and modifies its entity status.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="entityId">The entity unique identifier.</param>
        /// <param name="maintenanceMode">Whether the maintenance mode is enabled or not.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="id">The unique identifier of the reason</param>
        private static void SetMaintenanceOnEntity(IWorkspace workspace, Guid entityId, bool maintenanceMode, DateTime? endTime, string reason, Guid id)
        {
            // Does nothing for an unknown entity or one whose maintenance cannot be modified. A
            // null end time enables maintenance with no end; any other value is stored in UTC.
            IBOEntity entity = workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity == null || !entity.Maintenance.CanModify)
            {
                return;
            }

            bool isEdit = entity.IsBeingEdited;

            if (isEdit)
            {
                entity.EndEdit();
            }

            if (maintenanceMode)
            {
                if (endTime.HasValue)
                {
                    entity.Maintenance.Enable(endTime.Value.ToUniversalTime(), id, reason);
                }
                else
                {
                    entity.Maintenance.Enable(id, reason);
                }
            }
            else
            {
                entity.Maintenance.Disable();
            }

            if (isEdit)
            {
                entity.BeginEdit();
            }
        }

        /// <summary>
        /// Sets the maintenance mode on a unit and modifies its entity status.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="maintenanceMode">Whether the maintenance mode is enabled or not.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="id">The unique identifier of the reason</param>
        private static void SetMaintenanceOnUnit(IWorkspace workspace, IBOVideoUnit unit, bool maintenanceMode, DateTime? endTime, string reason, Guid id)
        {
            // The unit entity is written first, then each of its cameras, all with the same
            // values. Each call applies its own CanModify check.
            SetMaintenanceOnEntity(workspace, unit.EntityGuid, maintenanceMode, endTime, reason, id);

            foreach (var camera in unit.Cameras)
            {
                SetMaintenanceOnEntity(workspace, camera, maintenanceMode, endTime, reason, id);
            }
        }

        /// <summary>
        /// Builds one summary from several entities. Once any entity is enabled, the state stays
        /// enabled. Each entity checked from that point supplies the reason and reason id, so the
        /// last one wins. Among those entities the earliest end time is kept, and entities with no
        /// end time do not affect it. For example, ends at 10:00 and 09:00 give 09:00.
        /// </summary>
        private MaintenanceDefinition GetInitialMaintenanceModeData(IList<Guid> entities)
        {
            bool defaultMode = false;
            DateTime? defaultEndTime = null;
            string defaultReason = string.Empty;
            Guid defaultReasonId = Guid.Empty;

            foreach (Guid entityId in entities)
            {
                var entity = Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(entityId);
                if (entity == null)
                {
                    continue;
                }

                defaultMode |= entity.Maintenance.IsEnabled;
                if (defaultMode)
                {
                    defaultReason = entity.Maintenance.Reason;
                    defaultReasonId = entity.Maintenance.ReasonId;
                    DateTime? endTime = entity.Maintenance.EndTime;
                    if (!endTime.HasValue)
                    {
                        continue;
                    }
                    else
                    {
                        // Keeps the earlier of the current and the new end time by skipping any
                        // later or equal value.
                        if(defaultEndTime.HasValue && defaultEndTime.Value <= endTime.Value)
                        {
                            continue;
                        }
                    }
                    defaultEndTime = entity.Maintenance.EndTime;
                }
            }
            return new MaintenanceDefinition { IsEnabled = defaultMode, EndTime = defaultEndTime, Reason = defaultReason, ReasonId = defaultReasonId };
        }

        /// <summary>
        /// Initializes dialog variables and display elements.
        /// </summary>
        /// <param name="selectedEntities">
        /// The selected entities.
        /// </param>
        private void InitializeData(IList<Guid> selectedEntities)
        {
            // One captured "now" is used for both the default specific time and MinimumDate, so
            // they agree.
            DateTime now = DateTime.Now;

            foreach (Guid entityId in selectedEntities)
            {
                // Ids are mapped to their underlying entity before being stored, so every later
                // lookup through m_selectedEntities uses the underlying ids.
                var entity = Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(MaintenanceModeHelper.GetUnderlyingGuid(Proxy, entityId));
                if (entity == null)
                {
                    continue;
                }

                m_selectedEntities.Add(entity.EntityGuid);
            }

            m_initialData = GetInitialMaintenanceModeData(m_selectedEntities);
            m_initialPresetTime = m_initialData.EndTime;

            IsInMaintenanceMode = m_initialEnabled = m_initialData.IsEnabled;

            if (m_initialData.EndTime != null)
            {
                HasPresetTime = true;
                // UpdatePresetTime may set HasPresetTime back to false when the stored end falls
                // on the date of DateTime.MaxValue, meaning it has no real end.
                UpdatePresetTime(m_initialData.EndTime.Value);
            }
            else
            {
                HasPresetTime = false;
            }

            HasMultipleEntities = m_selectedEntities.Count > 1;

            // Preselects the radio choice: a real preset end starts on "specific time" set to that
            // end; otherwise "infinite" is chosen with a specific time one week ahead.
            if (HasPresetTime)
            {
                IsSpecificTimeActive = true;
                SpecificEndTime = PresetEndTime;
            }
            else
            {
                IsInfiniteTimeActive = true;
                SpecificEndTime = now + TimeSpan.FromDays(7);
            }

            Update();

            // Prevents choosing an end date earlier than the moment the dialog loaded.
            MinimumDate = now;

            ReasonsContainer.Initialize(Workspace);
            // The "no reason" entry goes in only after the container is filled, so it is first in
            // the list and Guid.Empty maps to it.
            ReasonsContainer.MaintenanceReasonsItems.Insert(0, m_defaultReason);

            // The id is set before the text because selecting an item overwrites Reason with its
            // description. The stored reason text is then restored on the next line.
            ReasonId = m_initialData.ReasonId;
            Reason = m_initialData.Reason;

            if (SelectedMaintenanceReason == null)
            {
                SelectedMaintenanceReason = m_defaultReason;
            }
            // Reason selection requires the feature to be available and at least one real reason
            // besides the inserted default.
            CanSelectMaintenanceReasons = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "C26202E4-58AC-483D-BD83-D9F8708544C4" }) && ReasonsContainer.MaintenanceReasonsItems.Count > 1;
        }

        /// <summary>
        /// Rebuilds the baseline after another client changes the entities. Only a change of
        /// enabled state or end time counts; a changed reason alone is not detected here.
        /// </summary>
        private void ReevaluateAfterEntityInvalidated()
        {
            MaintenanceDefinition defaultStatus = GetInitialMaintenanceModeData(m_selectedEntities);

            if (m_initialEnabled != defaultStatus.IsEnabled || (m_initialPresetTime != (defaultStatus.EndTime)))
            {
                EmoMessageBox.Show(SR.MaintenanceExternalChanges, string.Empty, SR.Continue, EmoMessageBoxImage.Warning);
                // With several entities, the dialog closes unless all of them are now in
                // maintenance mode with a consistent state.
                if (m_selectedEntities.Count > 1)
                {
                    var instanceActive = IsActionAvailable(Proxy, m_selectedEntities);
                    if (instanceActive != true)
                    {
                        DialogResult = null;
                        Close();
                        return;
                    }
                }

                m_initialEnabled = defaultStatus.IsEnabled;
                IsInMaintenanceMode = defaultStatus.IsEnabled;

                m_initialPresetTime = defaultStatus.EndTime;
                ReasonId = defaultStatus.ReasonId;
                Reason = defaultStatus.Reason;

                if (defaultStatus.EndTime != null)
                {
                    HasPresetTime = true;
                    UpdatePresetTime(defaultStatus.EndTime.Value);
                }
                else
                {
                    HasPresetTime = false;
                }

                // Replacing the baseline means the Save button compares against the new external
                // state, not the state at opening.
                m_initialData = defaultStatus;
                Update();
            }
        }

        /// <summary>
        /// Initializes, starts and triggers dispatcher timer
        /// </summary>
        private void StartTimer()
        {
            m_dispatcherTimer = new();
            m_dispatcherTimer.Tick += DispatcherTimer_Tick;
            // Two seconds, via the (hours, minutes, seconds) TimeSpan constructor.
            m_dispatcherTimer.Interval = new(0, 0, 2);
            m_dispatcherTimer.Start();
        }

        /// <summary>
        /// Resets and cleans dispactherTimer
        /// </summary>
        private void StopTimer()
        {
            // Safe to call more than once: the first call clears the field, and later calls do
            // nothing.
            if (m_dispatcherTimer != null)
            {
                m_dispatcherTimer.Tick -= DispatcherTimer_Tick;
                m_dispatcherTimer.Stop();
                m_dispatcherTimer = null;
            }
        }

        /// <summary>
        /// Attaches to the workspace proxy's entity events; it is detached again in Dispose through
        /// UnsubscribeFromProxy.
        /// </summary>
        private void SubscribeFromProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        private void UnsubscribeFromProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Updates dialog state and content.
        /// </summary>
        private void Update()
        {
            // Update display elements.
            if (IsInMaintenanceMode)
            {
                // The toggle offers the opposite of the current state.
                ToggleText = TLanguage.GetString(TID.ModeOff);
            }
            else
            {
                ToggleText = TLanguage.GetString(TID.ModeOn);

                // Prepare new maintenance mode.
                if (HasPresetTime || IsInfiniteTimeActive)
                {
                    // When switching from on to off, a previous preset or infinite choice is
                    // cleared so the body shows again for setting up a new period. The "infinite"
                    // label is collapsed when that choice was active.
                    HasPresetTime = false;
                    IsBodyVisible = true;
                    CanModify = false;

                    if (IsInfiniteTimeActive)
                    {
                        m_infiniteLabel.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
                    }
                }
            }

            // Reset maintenance mode command.
            UpdateDurationEnd();
            // Any state reached through Update is treated as valid input.
            IsValid = true;
        }

        /// <summary>
        /// Updates the maintenance mode expiration date.
        /// </summary>
        private void UpdateDurationEnd()
        {
            // Converts DurationTime and DurationUnit to a span. For example, 3 with Hours gives
            // 3:00:00. A unit not listed leaves the span at zero, so DurationEnd becomes now.
            var diff = new TimeSpan();

            switch (DurationUnit)
            {
                case DurationUnit.Days:
                    {
                        diff = new(DurationTime, 0, 0, 0);
                        break;
                    }

                case DurationUnit.Hours:
                    {
                        diff = new(0, DurationTime, 0, 0);
                        break;
                    }

                case DurationUnit.Minutes:
                    {
                        diff = new(0, 0, DurationTime, 0);
                        break;
                    }
            }

            // Local time, matching SpecificEndTime and the values the Apply methods convert to
            // UTC.
            DurationEnd = DateTime.Now + diff;
        }

        /// <summary>
        /// Updates preset time.
        /// </summary>
        /// <param name="value">
        /// The new value.
        /// </param>
        private void UpdatePresetTime(DateTime value)
        {
            // Stored end times are converted to local time for display and comparison in the
            // dialog.
            PresetEndTime = value.ToLocalTime();

            // An end on the date of DateTime.MaxValue counts as "no end", so the preset is flagged
            // infinite and no longer treated as a preset time.
            HasInfinitePresetTime = value.Date == DateTime.MaxValue.Date;
            if (HasInfinitePresetTime)
            {
                HasPresetTime = false;
            }
        }

        #endregion
    }
}
