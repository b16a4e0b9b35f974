/*
 * Hosts the editor for one event filter attached to an entity, identified by its FilterPosition
 * among that entity's filters. Initialize loads the matching filter configuration from the
 * datastore proxy, or falls back to defaults, and copies it into dependency properties that the
 * view binds to. Changes to those properties flow through OnViewPropertyChange into OnViewChanged,
 * which marks the control dirty unless a SkipDirty block is running. Save writes the view back
 * into a new or existing filter entity and commits it, while a two-second DispatcherTimer
 * refreshes the duration end time and the status label. Initialize must run before any method that
 * reaches Proxy, since Proxy reads through the Workspace it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Collections.Generic;
using Lantedor.Diagnostics.Logging;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Resources;
using Lantedor.Platform.EventFiltering;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for EntityEventsFilterCtl.xaml
    /// </summary>
    public partial class EntityEventsFilterCtl : IDisposable
    {
        #region Properties and Fields

        #region TypeProperties

        /// <summary>
        /// Plain view flag with no change callback, so setting it never marks the filter dirty.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false));

        /// <summary>
        /// Border brush that CheckFilterCurrentStatus switches between orange while the filter is
        /// active and gray otherwise.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty =
            DependencyProperty.Register(nameof(BorderColor), typeof(SolidColorBrush), typeof(EntityEventsFilterCtl), new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// Flipped by the change-schedule link to show or hide the schedule picker; it has no
        /// callback, so it does not affect the dirty state.
        /// </summary>
        public static readonly DependencyProperty IsEditingScheduleProperty =
            DependencyProperty.Register(nameof(IsEditingSchedule), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false));

        #endregion

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }


        public SolidColorBrush BorderColor
        {
            get => (SolidColorBrush)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public bool IsEditingSchedule
        {
            get => (bool)GetValue(IsEditingScheduleProperty);
            set => SetValue(IsEditingScheduleProperty, value);
        }

        #region Properties
        /// <summary>
        /// Raised on name edits, after a reload following invalidation, and whenever FilterName
        /// changes, so owners can refresh a tab or list caption.
        /// </summary>
        public event EventHandler OnFilterNameChanged;
        /// <summary>
        /// Raised from the IsDirty setter only.
        /// </summary>
        public event EventHandler OnDirtyStateChanged;
        /// <summary>
        /// Raised when IsCurrentlyActive changes, which the timer's status check drives.
        /// </summary>
        public event EventHandler OnActiveStateChanged;

        public static readonly DependencyProperty IsDirtyProperty =
            DependencyProperty.Register(nameof(IsDirty), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false));
        /// <summary>
        /// The setter raises OnDirtyStateChanged on every assignment, even when the value does not
        /// change; a WPF binding that writes through SetValue directly skips this wrapper and the
        /// event.
        /// </summary>
        public bool IsDirty
        {
            get => (bool)GetValue(IsDirtyProperty);
            set
            {
                SetValue(IsDirtyProperty, value);
                OnDirtyStateChanged?.Raise(this);
            }
        }

        /// <summary>
        /// Like every property registered with OnViewPropertyChange, a change here is routed by its
        /// registered name into OnViewChanged.
        /// </summary>
        public static readonly DependencyProperty FilterNameProperty =
            DependencyProperty.Register(nameof(FilterName), typeof(string), typeof(EntityEventsFilterCtl), new PropertyMetadata(null, OnViewPropertyChange));
        public string FilterName
        {
            get => (string)GetValue(FilterNameProperty);
            set => SetValue(FilterNameProperty, value);
        }

        public static readonly DependencyProperty FilterDescriptionProperty =
            DependencyProperty.Register(nameof(FilterDescription), typeof(string), typeof(EntityEventsFilterCtl), new PropertyMetadata(null, OnViewPropertyChange));
        public string FilterDescription
        {
            get => (string)GetValue(FilterDescriptionProperty);
            set => SetValue(FilterDescriptionProperty, value);
        }

        /// <summary>
        /// Its change only refreshes ToggleText and never marks dirty, because ToggleButton_Click
        /// saves straight away.
        /// </summary>
        public static readonly DependencyProperty IsFilterEnabledProperty =
            DependencyProperty.Register(nameof(IsFilterEnabled), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false, OnViewPropertyChange));
        public bool IsFilterEnabled
        {
            get => (bool)GetValue(IsFilterEnabledProperty);
            set => SetValue(IsFilterEnabledProperty, value);
        }

        /// <summary>
        /// No change callback on purpose: the timer recomputes this value every tick, and a
        /// callback would mark the control dirty every two seconds.
        /// </summary>
        public static readonly DependencyProperty DurationEndProperty =
            DependencyProperty.Register(nameof(DurationEnd), typeof(DateTime), typeof(EntityEventsFilterCtl), new PropertyMetadata(new DateTime()));
        public DateTime DurationEnd
        {
            get => (DateTime)GetValue(DurationEndProperty);
            set => SetValue(DurationEndProperty, value);
        }

        /// <summary>
        /// Paired with DurationUnit; either changing recomputes DurationEnd and marks dirty, for
        /// example 3 with Hour gives an end three hours from now.
        /// </summary>
        public static readonly DependencyProperty DurationValueProperty =
            DependencyProperty.Register(nameof(DurationValue), typeof(int), typeof(EntityEventsFilterCtl), new PropertyMetadata(1, OnViewPropertyChange));
        public int DurationValue
        {
            get => (int)GetValue(DurationValueProperty);
            set => SetValue(DurationValueProperty, value);
        }

        public static readonly DependencyProperty DurationUnitProperty =
            DependencyProperty.Register(nameof(DurationUnit), typeof(DurationUnitSmall), typeof(EntityEventsFilterCtl), new PropertyMetadata(DurationUnitSmall.Day, OnViewPropertyChange));
        public DurationUnitSmall DurationUnit
        {
            get => (DurationUnitSmall)GetValue(DurationUnitProperty);
            set => SetValue(DurationUnitProperty, value);
        }

        public static readonly DependencyProperty IsScheduleActiveProperty =
            DependencyProperty.Register(nameof(IsScheduleChecked), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false, OnViewPropertyChange));
        public bool IsDurationChecked
        {
            get => (bool)GetValue(IsDurationActiveProperty);
            set => SetValue(IsDurationActiveProperty, value);
        }

        public static readonly DependencyProperty IsDurationActiveProperty =
            DependencyProperty.Register(nameof(IsDurationChecked), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false, OnViewPropertyChange));
        public bool IsScheduleChecked
        {
            get => (bool)GetValue(IsScheduleActiveProperty);
            set => SetValue(IsScheduleActiveProperty, value);
        }
        public static readonly DependencyProperty IsCurrentlyActiveProperty =
            DependencyProperty.Register(nameof(IsCurrentlyActive), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false, OnViewPropertyChange));
        public bool IsSpecificTimeChecked
        {
            get => (bool)GetValue(IsSpecificTimeActiveProperty);
            set => SetValue(IsSpecificTimeActiveProperty, value);
        }

        public static readonly DependencyProperty IsSpecificTimeActiveProperty =
            DependencyProperty.Register(nameof(IsSpecificTimeChecked), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false, OnViewPropertyChange));
        public bool IsCurrentlyActive
        {
            get => (bool)GetValue(IsCurrentlyActiveProperty);
            set => SetValue(IsCurrentlyActiveProperty, value);
        }

        /// <summary>
        /// The default DateTime.Now is evaluated once, when the type's static fields are
        /// initialized, so every instance shares that moment as its default until a value is set.
        /// </summary>
        public static readonly DependencyProperty SpecificStartTimeProperty =
            DependencyProperty.Register(nameof(SpecificStartTime), typeof(DateTime), typeof(EntityEventsFilterCtl), new PropertyMetadata(DateTime.Now, OnViewPropertyChange));
        public DateTime SpecificStartTime
        {
            get => (DateTime)GetValue(SpecificStartTimeProperty);
            set => SetValue(SpecificStartTimeProperty, value);
        }

        /// <summary>
        /// Like the start default, this is captured once at type initialization as that moment plus
        /// seven days.
        /// </summary>
        public static readonly DependencyProperty SpecificEndTimeProperty =
            DependencyProperty.Register(nameof(SpecificEndTime), typeof(DateTime), typeof(EntityEventsFilterCtl), new PropertyMetadata(DateTime.Now + TimeSpan.FromDays(7), OnViewPropertyChange));
        public DateTime SpecificEndTime
        {
            get => (DateTime)GetValue(SpecificEndTimeProperty);
            set => SetValue(SpecificEndTimeProperty, value);
        }

        public static readonly DependencyProperty IsSpecificEndTimeSetProperty =
            DependencyProperty.Register(nameof(IsSpecificEndTimeSet), typeof(bool), typeof(EntityEventsFilterCtl), new PropertyMetadata(false, OnViewPropertyChange));
        public bool IsSpecificEndTimeSet
        {
            get => (bool)GetValue(IsSpecificEndTimeSetProperty);
            set => SetValue(IsSpecificEndTimeSetProperty, value);
        }

        public static readonly DependencyProperty ToggleTextProperty =
            DependencyProperty.Register(nameof(ToggleText), typeof(string), typeof(EntityEventsFilterCtl), new PropertyMetadata(null));
        public string ToggleText
        {
            get => (string)GetValue(ToggleTextProperty);
            set => SetValue(ToggleTextProperty, value);
        }

        /// <summary>
        /// Schedule entity guid; a change updates the change-schedule link text through
        /// OnScheduleChanged and marks dirty.
        /// </summary>
        public static readonly DependencyProperty ScheduleProperty =
            DependencyProperty.Register(nameof(Schedule), typeof(Guid), typeof(EntityEventsFilterCtl), new PropertyMetadata(Guid.Empty, OnViewPropertyChange));
        public Guid Schedule
        {
            get => (Guid)GetValue(ScheduleProperty);
            set => SetValue(ScheduleProperty, value);
        }

        public static readonly DependencyProperty AssociatedEntityTextProperty =
            DependencyProperty.Register(nameof(AssociatedEntityText), typeof(string), typeof(EntityEventsFilterCtl), new PropertyMetadata(null));
        public string AssociatedEntityText
        {
            get => (string)GetValue(AssociatedEntityTextProperty);
            set => SetValue(AssociatedEntityTextProperty, value);
        }
        #endregion Properties

        #region Members
        /// <summary>
        /// Static, so one flag is shared by every instance of this control; SkipDirty sets it while
        /// view properties are loaded from data, and SetDirty ignores changes while it is true.
        /// </summary>
        static bool m_skipDirty;
        DispatcherTimer m_dispatcherTimer;
        /// <summary>
        /// Tick interval for the status refresh; the duration end and status label can lag real
        /// time by up to two seconds.
        /// </summary>
        static readonly TimeSpan RefreshRate = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Owns the event-type tree shown in m_eventsCtl and tracks which event types are selected
        /// for the filter.
        /// </summary>
        readonly FilterableEventEnumerator m_eventEnumerator = new();
        /// <summary>
        /// Guards the one-time setup in Initialize so repeated calls only reload data.
        /// </summary>
        bool m_initialized;
        /// <summary>
        /// True only inside Save, so the timer's status check does not read the entity during a
        /// save.
        /// </summary>
        bool m_isSaving;
        IBOEntity m_associatedEntity;
        #endregion Members

        #region Workspace related
        IWorkspace Workspace { get; set; }
        /// <summary>
        /// Every datastore access goes through this, so it requires Initialize to have stored a
        /// workspace first.
        /// </summary>
        IDatastoreProxy Proxy => Workspace.Proxy;
        #endregion Workspace related

        #region Public members

        #region filter properties
        /// <summary>
        /// Must be set before Initialize, because GetExistingFilter and CreateFilter both use it to
        /// pick or stamp the filter slot.
        /// </summary>
        public int FilterPosition { get; set; }
        /// <summary>
        /// Null until a filter exists for this slot; Save assigns it only after the first
        /// successful commit of a newly created filter.
        /// </summary>
        public IBOEventFilterConfiguration FilterEntity { get; set; }
        #endregion filter properties

        #endregion Public members

        #endregion Properties and Fields

        #region Ctor
        public EntityEventsFilterCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first call stores the workspace and entity, looks up the existing filter, builds the
        /// event tree and schedule picker and starts the timer; every call, including the first,
        /// then reloads the view data and clears the dirty flag. A null associatedEntity is
        /// rejected by the guard before anything changes.
        /// </summary>
        public void Initialize(IWorkspace workspace, IBOEntity associatedEntity)
        {
            Guard.ArgumentNotNull(associatedEntity, nameof(associatedEntity));

            if (!m_initialized)
            {
                Workspace = workspace;
                m_associatedEntity = associatedEntity;

                // Fills a localized format resource with the entity's name for the header text.
                AssociatedEntityText = string.Format(TLanguage.GetString(17967), m_associatedEntity.Name);

                FilterEntity = GetExistingFilter();

                InitializeControls();
                StartTimer();
                m_initialized = true;
            }

            InitializeData();
        }

        /// <summary>
        /// Walks the entity's filter guids in order and returns the first filter whose
        /// ConfigurationPosition equals FilterPosition; guids that resolve to no entity are skipped
        /// by the null-conditional comparison, and null is returned when nothing matches or the
        /// list is empty.
        /// </summary>
        IBOEventFilterConfiguration GetExistingFilter()
        {
            foreach (Guid filterGuid in m_associatedEntity.EventFilters)
            {
                var filter = Proxy.EntityManager.GetEntity<IBOEventFilterConfiguration>(filterGuid, true);

                if (filter?.ConfigurationPosition == FilterPosition)
                {
                    return filter;
                }
            }

            return null;
        }

        /// <summary>
        /// Order matters: loading the data first, then clearing dirty, then recomputing derived
        /// text ensures the reload itself never leaves the control dirty.
        /// </summary>
        public void InitializeData()
        {
            UpdateViewData();
            SetPristine();
            UpdateView();
        }

        void InitializeControls()
        {
            InitializeEventTree();
            InitializeScheduleDropdown();
        }

        /// <summary>
        /// The tree offers events of the entity's own type plus its related types, and the
        /// enumerator's nodes are handed to the events control as its item source.
        /// </summary>
        void InitializeEventTree()
        {
            IEnumerable<EntityType> associatedEntityTypes = GetAssociatedEntityTypesForEventFiltering();
            m_eventEnumerator.SetEntityEventTypes(Proxy, associatedEntityTypes.ToList(), null, true);

            m_eventsCtl.Events = m_eventEnumerator.Nodes;
        }

        /// <summary>
        /// Runs inside SkipDirty so the initial selection of the always schedule cannot mark the
        /// control dirty, and the selection handler is attached last so that initial SelectEntity
        /// does not reach it.
        /// </summary>
        void InitializeScheduleDropdown()
        {
            SkipDirty(() =>
            {
                m_scheduleEntityBrowser.Initialize(Workspace);
                m_scheduleEntityBrowser.ViewType = typeof(EntityBrowserFlatView);
                m_scheduleEntityBrowser.EntityTypes.Clear();
                m_scheduleEntityBrowser.SelectableEntityTypes.Clear();
                m_scheduleEntityBrowser.EntityTypes.Add(EntityType.Schedule);
                m_scheduleEntityBrowser.SelectableEntityTypes.Add(EntityType.Schedule);
                m_scheduleEntityBrowser.Refresh();
                m_scheduleEntityBrowser.SelectEntity(Guids.AlwaysSchedule);
                m_scheduleEntityBrowser.SelectionChanged += OnSchedculeBrowserSelectionChanged;
            });
        }

        #endregion Ctor

        #region IDisposable Members
        /// <summary>
        /// Stops and detaches the timer so ticks no longer touch the view, then disposes the
        /// schedule browser once and clears the reference so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            StopTimer();

            if (m_scheduleEntityBrowser != null)
            {
                m_scheduleEntityBrowser.Dispose();
                m_scheduleEntityBrowser = null;
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Shared static callback for the registered view properties; it forwards the registered
        /// property name to the owning instance.
        /// </summary>
        static void OnViewPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not EntityEventsFilterCtl ctl)
            {
                return;
            }

            ctl.OnViewChanged(e.Property.Name);
        }

        /// <summary>
        /// Properties that are driven by the timer or that save immediately skip the dirty mark;
        /// all others, including ones without a case here, fall through and call SetDirty, which
        /// still does nothing inside a SkipDirty block.
        /// </summary>
        void OnViewChanged(string propertyName)
        {
            var updateDirty = true;

            switch (propertyName)
            {
                case nameof(IsCurrentlyActive):
                    OnActiveStateChanged?.Raise(this);
                    updateDirty = false;
                    break;

                case nameof(IsFilterEnabled):
                    UpdateToggleText();
                    updateDirty = false;
                    break;

                case nameof(DurationValue):
                case nameof(DurationUnit):
                    // Keeps the displayed end time in step with the edited duration before the
                    // control is marked dirty.
                    UpdateDurationEnd();
                    break;

                case nameof(Schedule):
                    OnScheduleChanged();
                    break;

                case nameof(FilterName):
                    OnFilterNameChanged?.Raise(this);
                    break;
            }

            if (updateDirty)
            {
                SetDirty();

            }
        }

        void OnLinkChangeScheduleClicked(object sender, RoutedEventArgs e)
        {
            IsEditingSchedule = !IsEditingSchedule;
        }

        /// <summary>
        /// Shows the chosen schedule's name on the change link; when the guid resolves to no
        /// schedule the link keeps its previous text.
        /// </summary>
        void OnScheduleChanged()
        {
            if (Proxy is null)
            {
                return;
            }

            var schedule = GetSchedule(Schedule);

            if (schedule is not null)
            {
                m_changeScheduleLink.Text = schedule.Name;
            }
        }

        /// <summary>
        /// Copies the browser's selection into Schedule only when it differs, which in turn updates
        /// the link text and marks the control dirty.
        /// </summary>
        void OnSchedculeBrowserSelectionChanged(object sender, EventArgs e)
        {
            if (m_scheduleEntityBrowser is not null && Schedule != m_scheduleEntityBrowser.SelectedEntity)
            {
                Schedule = m_scheduleEntityBrowser.SelectedEntity;
            }
        }

        void OnEventsChanged(object sender, EventArgs e)
        {
            SetDirty();
        }

        /// <summary>
        /// Select-all and unselect-all change the enumerator's selection directly and then mark
        /// dirty, because these go through the enumerator rather than the tree's change event.
        /// </summary>
        void OnAllEventsChecked(object sender, EventArgs e)
        {
            m_eventEnumerator.SelectAllItems();
            SetDirty();
        }

        void OnAllEventsUnchecked(object sender, EventArgs e)
        {
            m_eventEnumerator.UnselectAllItems();
            SetDirty();
        }

        /// <summary>
        /// The TextChangedEventArgs are passed on to listeners of OnFilterNameChanged.
        /// </summary>
        void OnTextBoxNameChanged(object sender, TextChangedEventArgs e)
        {
            SetDirty();
            OnFilterNameChanged?.Raise(this, e);
        }

        void OnTextBoxDescriptionChanged(object sender, TextChangedEventArgs e)
        {
            SetDirty();
        }

        /// <summary>
        /// The enable toggle commits immediately rather than waiting for an explicit save.
        /// </summary>
        void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }
        #endregion events

        #region Handle View

        void UpdateView()
        {
            UpdateToggleText();
            UpdateDurationEnd();
        }

        /// <summary>
        /// Only sets the flag when no SkipDirty block is active; the IsDirty setter then raises
        /// OnDirtyStateChanged.
        /// </summary>
        void SetDirty()
        {
            if (m_skipDirty)
            {
                return;
            }

            IsDirty = true;
        }

        void SetPristine()
        {
            IsDirty = false;
        }

        #endregion Handle View

        #region Handle Timer
        /// <summary>
        /// Each tick recomputes DurationEnd from the current time and refreshes the filter's active
        /// state, border and status text.
        /// </summary>
        void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            UpdateDurationEnd();
            CheckFilterCurrentStatus();
        }

        /// <summary>
        /// Checks run in a fixed order and the first match sets the label: no filter, disabled,
        /// schedule-based, active with its end time, or not active with a future start or a past
        /// end. When none applies, such as a start already passed with no end time while inactive,
        /// the label keeps its previous text.
        /// </summary>
        void CheckFilterCurrentStatus()
        {
            string GetEndTimeString() => FilterEntity.EndTime.HasValue
                ? string.Format("{1} {0:MMM d} {2} {0:hh:mm tt}", FilterEntity.EndTime.Value.ToLocalTime(), TLanguage.GetString(6785), TLanguage.GetString(884))  // Ends on <Mar. 26> at <09:44 pm>
                : TLanguage.GetString(5941); // No end time set

            // Only reached from the branch that has already checked that StartTime is not null, so
            // reading Value there does not throw.
            string GetStartTimeString() => string.Format("{1} {0:MMM d} {2} {0:hh:mm tt}", FilterEntity.StartTime.Value.ToLocalTime(), TLanguage.GetString(12642), TLanguage.GetString(884)); // Starts on <Mar. 26> at <09:44 pm>

            if (m_isSaving)
            {// Reading the entity while saving, might cause problems.
                return;
            }

            if (FilterEntity is null)
            {
                IsCurrentlyActive = false;
                m_labelActualTimesInfo.Content = TLanguage.GetString(2473);
                BorderColor = Brushes.Gray;
                return;
            }

            // IsCurrentlyActive is set before the enabled check, so OnActiveStateChanged fires for
            // disabled filters too.
            IsCurrentlyActive = FilterEntity.IsCurrentlyActive;
            BorderColor = IsCurrentlyActive ? Brushes.Orange : Brushes.Gray;

            if (!FilterEntity.IsEnabled)
            {
                m_labelActualTimesInfo.Content = TLanguage.GetString(2473); // Disabled
                return;
            }

            if (FilterEntity.ActivationType == EventFilterActivationType.Schedule)
            {
                // The coverage guid of a schedule-based filter is resolved to a schedule for its
                // name; a guid that resolves to nothing leaves only the prefix and separator.
                var coverage = (FilterEntity.ActivationDefinition as Directory.Proxy.BO.EventFilterConfiguration.CoverageActivationDefinition).Coverage;
                m_labelActualTimesInfo.Content = TLanguage.GetString(1658) + ": " + GetSchedule(coverage)?.Name; //  Schedule: XXXX
                return;
            }

            if (IsCurrentlyActive)
            {
                BorderColor = Brushes.Orange;
                m_labelActualTimesInfo.Content = GetEndTimeString();
                return;
            }

            if (FilterEntity.StartTime is not null)
            {
                var now = DateTime.Now;

                var startTimeInLocal = FilterEntity.StartTime?.ToLocalTime();
                var endTimeInLocal = FilterEntity.EndTime?.ToLocalTime();

                if (startTimeInLocal > now)
                {
                    m_labelActualTimesInfo.Content = GetStartTimeString();
                }
                else if (endTimeInLocal is not null && endTimeInLocal <= now)
                {
                    m_labelActualTimesInfo.Content = TLanguage.GetString(17970); // Already passed
                }
            }
        }
        #endregion Handle Timer
        #region Handle entity invalidated
        /// <summary>
        /// Called after the filter entity was changed elsewhere; unsaved edits are discarded by a
        /// rollback after a warning, otherwise the view reloads from the filter. The reload branch
        /// requires FilterEntity, because UpdateViewFromFilter throws when it is null.
        /// </summary>
        public void ReevaluateAfterEntityInvalidated()
        {
            if (IsDirty)
            {
                EmoMessageBox.Show(TLanguage.GetString(322), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);

                Rollback();
            }
            else
            {
                UpdateViewFromFilter();

                OnFilterNameChanged?.Raise(this);
            }
        }

        #endregion Handle entity invalidated

        #region Update DS
        /// <summary>
        /// Returns true only when the datastore commit succeeds; a failed commit returns false with
        /// the view still dirty, and any exception is shown, logged and also returns false. For a
        /// new filter, FilterEntity stays null after a failure, so the next Save creates another
        /// entity.
        /// </summary>
        public bool Save()
        {
            try
            {
                // Set before touching the entity and cleared in finally, so the timer check is
                // blocked for the whole save even when it throws.
                m_isSaving = true;

                var filter = FilterEntity ?? CreateFilter();

                UpdateFilterWithViewData(filter);

                if (UpdateDS())
                {
                    SetPristine();

                    // Important to do this last, because this is what is being observed and evaluated when something change.
                    // If we do this before updating the DS, everything is considered saved and pristine
                    if (FilterEntity is null)
                    {
                        FilterEntity = filter;
                    }

                    // Reloading from the saved entity inside SkipDirty shows normalized values,
                    // such as times converted to local, without marking the view dirty again.
                    UpdateViewFromFilter();

                    return true;
                }
            }
            catch (Exception ex)
            {
                EmoMessageBox.Show(ex.Message, string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                GlobalLogManager.GetClassLogger(GetType()).TraceError(ex);
            }
            finally
            {
                m_isSaving = false;
            }

            return false;
        }

        /// <summary>
        /// Commits pending proxy changes; on failure with an error it shows the error's message,
        /// with the faulting entity's name appended in parentheses when the error carries a
        /// non-empty guid that resolves to an entity.
        /// </summary>
        bool UpdateDS()
        {
            var result = Proxy.EntityManager.SafeUpdateDS(out var systemError);

            if (!result && systemError is not null)
            {
                var faultingEntity = systemError.GuidParam != Guid.Empty ? Proxy.EntityManager.GetEntity<IBOEntity>(systemError.GuidParam) : null;

                if (faultingEntity is null)
                {
                    EmoMessageBox.Show(systemError.GetResourceMessage(), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Error);
                }
                else
                {
                    var msg = $"{systemError.GetResourceMessage()} ({faultingEntity.Name})";
                    EmoMessageBox.Show(msg, string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Discards uncommitted proxy changes; only a successful rollback reloads the view and
        /// clears dirty, so a failed one leaves the edited values and the dirty flag in place.
        /// </summary>
        void Rollback()
        {
            var result = true;

            // Because the linked IEntityBrowser might create DS write transactions during an UpdateDS which would fail,
            // the rollback and DS update procedure have to be done on the Data Proxy thread
            if (Proxy.EntityManager.IsProxyThread())
            {
                result = Proxy.EntityManager.Rollback();
            }
            else
            {
                Proxy.EntityManager.QueueAndWaitUpdateWorkItem(() => { result = Proxy.EntityManager.Rollback(); } );
            }
            
            if (result)
            {
                UpdateViewData();
                SetPristine();
            }
        }
        #endregion Update DS

        #region Handle Data
        /// <summary>
        /// Copies the editable view state onto the filter without committing; activation is chosen
        /// by the first checked option in the order specific time, duration, schedule, and when
        /// none is checked the filter keeps its previous activation.
        /// </summary>
        void UpdateFilterWithViewData(IBOEventFilterConfiguration filter)
        {
            filter.IsEnabled = IsFilterEnabled;
            filter.Name = FilterName;
            filter.Description = FilterDescription;

            // Replaces the filtered set with the event types now selected in the tree; the hash
            // set drops duplicates.
            filter.FilteredEvents = m_eventEnumerator.GetSelectedEventTypes().Select(x => x.EventType).ToHashSet();

            if (IsSpecificTimeChecked)
            {
                filter.ActivationType = EventFilterActivationType.Specific;
                filter.ActivationDefinition =
                    new Directory.Proxy.BO.EventFilterConfiguration.SpecificActivationDefinition
                    {
                        StartTime = SpecificStartTime,
                        EndTime = IsSpecificEndTimeSet ? SpecificEndTime : null
                    };
            }
            else if (IsDurationChecked)
            {
                // A duration is stored as a specific window starting now and ending at DurationEnd
                // as last computed, for example 2 Day gives an end two days after the latest
                // recompute.
                filter.ActivationType = EventFilterActivationType.Specific;
                filter.ActivationDefinition =
                    new Directory.Proxy.BO.EventFilterConfiguration.SpecificActivationDefinition
                    {
                        StartTime = DateTime.Now,
                        EndTime = DurationEnd
                    };
            }
            else if (IsScheduleChecked)
            {
                filter.ActivationType = EventFilterActivationType.Schedule;
                filter.ActivationDefinition =
                    new Directory.Proxy.BO.EventFilterConfiguration.CoverageActivationDefinition
                    {
                        Coverage = Schedule
                    };
            }
        }

        /// <summary>
        /// With no filter for this slot the view gets defaults; otherwise it loads the filter and
        /// refreshes the status label right away instead of waiting for the next tick.
        /// </summary>
        void UpdateViewData()
        {
            if (FilterEntity == null)
            {
                UpdateViewWithDefaultValues();
                return;
            }

            UpdateViewFromFilter();
            CheckFilterCurrentStatus();
        }

        void UpdateViewWithDefaultValues()
        {
            SkipDirty(() =>
            {
                m_eventEnumerator.UnselectAllItems();

                IsFilterEnabled = false;
                // Positions start at zero in code but are shown from one, so position 0 becomes
                // "Filter #1".
                FilterName = $"Filter #{FilterPosition + 1}";
                FilterDescription = string.Empty;
                IsSpecificTimeChecked = true;
                IsSpecificEndTimeSet = false;
                Schedule = Guids.AlwaysSchedule;
                // Assigned directly because the browser does not follow Schedule by itself.
                m_scheduleEntityBrowser.SelectedEntity = Schedule;
            });
        }

        /// <summary>
        /// Runs in SkipDirty so loading never marks dirty, and throws when no filter is loaded; the
        /// activation type sets exactly one of the three mode flags when it is schedule, specific
        /// or duration, and the matching definition is cast to its concrete type.
        /// </summary>
        void UpdateViewFromFilter()
        {
            SkipDirty(() =>
            {
                if (FilterEntity is null)
                {
                    throw new InvalidOperationException("Filter entity is null");
                }

                IsFilterEnabled = FilterEntity.IsEnabled;
                FilterName = FilterEntity.Name;
                FilterDescription = FilterEntity.Description;

                IsScheduleChecked = FilterEntity.ActivationType == EventFilterActivationType.Schedule;
                IsSpecificTimeChecked = FilterEntity.ActivationType == EventFilterActivationType.Specific;
                IsDurationChecked = FilterEntity.ActivationType == EventFilterActivationType.Duration;

                if (IsScheduleChecked)
                {
                    var def = (Directory.Proxy.BO.EventFilterConfiguration.CoverageActivationDefinition)FilterEntity.ActivationDefinition;
                    Schedule = def.Coverage;
                    m_scheduleEntityBrowser.SelectedEntity = Schedule;
                }
                else if (IsSpecificTimeChecked)
                {
                    var def = (Directory.Proxy.BO.EventFilterConfiguration.SpecificActivationDefinition)FilterEntity.ActivationDefinition;
                    var start = def.StartTime;
                    var end = def.EndTime;
                    // Stored times are converted to local for display; a missing start becomes now
                    // and a missing end becomes one day after the start, with IsSpecificEndTimeSet
                    // recording whether an end was stored.
                    SpecificStartTime = start is not null ? start.Value.ToLocalTime() : DateTime.Now;
                    SpecificEndTime = end is not null ? end.Value.ToLocalTime() : SpecificStartTime.AddDays(1);
                    IsSpecificEndTimeSet = end is not null;

                }
                else if (IsDurationChecked)
                {
                    var def = (Directory.Proxy.BO.EventFilterConfiguration.DurationActivationDefinition)FilterEntity.ActivationDefinition;
                    DurationUnit = def.DurationUnit;
                    DurationValue = def.Duration;
                    UpdateDurationEnd();
                }

                // Restores the tree selection from the filter's event types, converted to their
                // integer values.
                m_eventEnumerator.SetSelectedItems(FilterEntity.FilteredEvents.Select(x => (int)x).ToList());
            });
        }

        /// <summary>
        /// Runs the action with dirty tracking off and restores it afterwards, even when the action
        /// throws; a nested call sees the flag already set and runs directly, so only the outermost
        /// call clears it, for example UpdateViewData inside Rollback keeps the flag set until the
        /// outer block ends.
        /// </summary>
        void SkipDirty(Action action)
        {
            var replace = m_skipDirty;

            if (replace)
            {
                action();
                return;
            }

            m_skipDirty = true;

            try
            {
                action();
            }
            finally
            {
                m_skipDirty = false;
            }
        }
        #endregion Handle Data

        #region Timer

        /// <summary>
        /// Does nothing when a timer already exists, so only one timer runs per control.
        /// </summary>
        void StartTimer()
        {
            if (m_dispatcherTimer is not null)
            {
                return;
            }

            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += DispatcherTimer_Tick;
            m_dispatcherTimer.Interval = RefreshRate;
            m_dispatcherTimer.Start();
        }

        void StopTimer()
        {
            if (m_dispatcherTimer is not null)
            {
                m_dispatcherTimer.Tick -= DispatcherTimer_Tick;
                m_dispatcherTimer.Stop();
                m_dispatcherTimer = null;
            }
        }
        #endregion Timer

        #region Handle View Prop
        void UpdateToggleText()
        {
            ToggleText = IsFilterEnabled ? TLanguage.GetString(12564) : TLanguage.GetString(12563);
        }

        /// <summary>
        /// Adds DurationValue in the chosen unit to the current time; a unit outside day, hour and
        /// minute leaves DurationEnd unchanged.
        /// </summary>
        void UpdateDurationEnd()
        {
            switch (DurationUnit)
            {
                case DurationUnitSmall.Day:
                    DurationEnd = DateTime.Now.AddDays(DurationValue);
                    break;

                case DurationUnitSmall.Hour:
                    DurationEnd = DateTime.Now.AddHours(DurationValue);
                    break;

                case DurationUnitSmall.Minute:
                    DurationEnd = DateTime.Now.AddMinutes(DurationValue);
                    break;
            }
        }
        #endregion Handle View Prop

        #region Helper method
        /// <summary>
        /// Starts with the entity's own type and adds its related types when there are any; the
        /// hash set keeps each type once.
        /// </summary>
        IEnumerable<EntityType> GetAssociatedEntityTypesForEventFiltering()
        {
            var associatedTypes = new HashSet<EntityType> { m_associatedEntity.Type }; // Default, we can only filter events about this entity type..

            var associatedRelatedEntityTypes = RelatedEntityTypes.Get(m_associatedEntity.Type);

            // Do we have more related entity type to consider when filtering events ?
            if (associatedRelatedEntityTypes is not null && associatedRelatedEntityTypes.Count() > 0)
            {
                associatedTypes.AddRange(associatedRelatedEntityTypes);
            }

            return associatedTypes;
        }

        /// <summary>
        /// Creates the entity in the proxy, stamped with this control's slot position and the
        /// associated entity's guid; it is only persisted by a later successful UpdateDS.
        /// </summary>
        IBOEventFilterConfiguration CreateFilter()
        {
            var filter = Proxy.EntityManager.CreateEntity<IBOEventFilterConfiguration>(EntityType.EventFilterConfiguration);
            filter.ConfigurationType = EventFilterConfigurationType.Simple;
            filter.ConfigurationPosition = FilterPosition;
            filter.AssociatedEntity = m_associatedEntity.EntityGuid;
            return filter;
        }

        /// <summary>
        /// Looks the guid up in the proxy's entity manager as a schedule.
        /// </summary>
        IBOSchedule GetSchedule(Guid schedule)
        {
            return Proxy.EntityManager.GetEntity<IBOSchedule>(schedule);
        }
        #endregion Helper method
    }
}
