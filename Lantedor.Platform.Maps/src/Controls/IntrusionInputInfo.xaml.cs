using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.IntrusionDetection.Common;
using Lantedor.IntrusionDetection.Common.Enumerations;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Platform.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Directory.Proxy.Helpers;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The alarm source displayed.
    /// </summary>
    public class AlarmSource
    {
        /// <summary>
        /// The alarm source's icon.
        /// </summary>
        public ImageSource Icon { get; }

        /// <summary>
        /// The alarm source's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Creates a new <see cref="AlarmSource"/>.
        /// </summary>
        /// <param name="name">The entity name.</param>
        /// <param name="icon">The entity image.</param>
        public AlarmSource(string name, ImageSource icon)
        {
            Name = name;
            Icon = icon;
        }
    }

    /// <summary>
    /// Interaction logic for IntrusionInputInfo.xaml
    /// </summary>
    public partial class IntrusionInputInfo
    {
        #region Dependency Properties

        /// <summary>
        /// AlarmStatus Dependency Property
        /// </summary>
        public static readonly DependencyProperty AlarmStatusProperty =
            DependencyProperty.Register(nameof(AlarmStatus), typeof(string), typeof(IntrusionInputInfo),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Backing collection of the alarm sources.
        /// </summary>
        private readonly ObservableCollection<AlarmSource> m_alarmSources = new ObservableCollection<AlarmSource>();

        /// <summary>
        /// The alarm sources this input alarms when tripped.
        /// </summary>
        public ReadOnlyObservableCollection<AlarmSource> AlarmSources { get; }

        /// <summary>
        /// Gets or sets the AlarmStatus property.  This dependency property
        /// indicates current Alarm Status of device.
        /// </summary>
        public string AlarmStatus
        {
            get => (string)GetValue(AlarmStatusProperty);
            set => SetValue(AlarmStatusProperty, value);
        }

        /// <summary>
        /// StatusColor Dependency Property
        /// </summary>
        public static readonly DependencyProperty AlarmStatusLabelForegroundProperty =
            DependencyProperty.Register(nameof(AlarmStatusLabelForeground), typeof(System.Windows.Media.Brush),
                typeof(IntrusionInputInfo),
                new UIPropertyMetadata(System.Windows.Media.Brushes.Black));

        /// <summary>
        /// Gets or sets the AlarmStatusLabelForeground property.  This dependency property
        /// indicates the text color for alarm status.
        /// </summary>
        public System.Windows.Media.Brush AlarmStatusLabelForeground
        {
            get => (System.Windows.Media.Brush)GetValue(AlarmStatusLabelForegroundProperty);
            set => SetValue(AlarmStatusLabelForegroundProperty, value);
        }

        /// <summary>
        /// BypassStatus Dependency Property
        /// </summary>
        public static readonly DependencyProperty BypassStatusProperty =
            DependencyProperty.Register(nameof(BypassStatus), typeof(string), typeof(IntrusionInputInfo),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the BypassStatus property.  This dependency property
        /// indicates current bypass state of device.
        /// </summary>
        public string BypassStatus
        {
            get => (string)GetValue(BypassStatusProperty);
            set => SetValue(BypassStatusProperty, value);
        }

        /// <summary>
        /// InputName Dependency Property
        /// </summary>
        public static readonly DependencyProperty InputNameProperty =
            DependencyProperty.Register(nameof(InputName), typeof(string), typeof(IntrusionInputInfo),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the InputName property.  This dependency property
        /// indicates name of the Input.
        /// </summary>
        public string InputName
        {
            get => (string)GetValue(InputNameProperty);
            set => SetValue(InputNameProperty, value);
        }

        /// <summary>
        /// InputType Dependency Property
        /// </summary>
        public static readonly DependencyProperty InputTypeProperty =
            DependencyProperty.Register(nameof(InputType), typeof(IntrusionInputType), typeof(IntrusionInputInfo),
                new PropertyMetadata(default(IntrusionInputType)));

        /// <summary>
        /// Gets or sets the InputType property.  This dependency property
        /// indicates type of the Input.
        /// </summary>
        public IntrusionInputType InputType
        {
            get => (IntrusionInputType)GetValue(InputTypeProperty);
            set => SetValue(InputTypeProperty, value);
        }

        /// <summary>
        /// ParentAreas Dependency Property
        /// </summary>
        public static readonly DependencyProperty ParentAreasProperty =
            DependencyProperty.Register(nameof(ParentAreas), typeof(string), typeof(IntrusionInputInfo),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the ParentAreas property.  This dependency property
        /// indicates list of Areas referenced by the Input.
        /// </summary>
        public string ParentAreas
        {
            get => (string)GetValue(ParentAreasProperty);
            set => SetValue(ParentAreasProperty, value);
        }        

        /// <summary>
        /// StatusColor Dependency Property
        /// </summary>
        public static readonly DependencyProperty StatusLabelForegroundProperty =
            DependencyProperty.Register(nameof(StatusLabelForeground), typeof(System.Windows.Media.Brush), typeof(IntrusionInputInfo),
                                        new UIPropertyMetadata(System.Windows.Media.Brushes.Black));

        /// <summary>
        /// Gets or sets the StatusLabelForeground property.  This dependency property
        /// indicates text color for input name and state.
        /// </summary>
        public System.Windows.Media.Brush StatusLabelForeground
        {
            get => (System.Windows.Media.Brush)GetValue(StatusLabelForegroundProperty);
            set => SetValue(StatusLabelForegroundProperty, value);
        }

        /// <summary>
        /// Status Dependency Property
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(nameof(Status), typeof(string), typeof(IntrusionInputInfo),
                                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the Status property.  This dependency property
        /// indicates the device input state change.
        /// </summary>
        public string Status
        {
            get => (string)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }
        #endregion

        /// <summary>
        /// The workspace
        /// </summary>
        private readonly IWorkspace m_workspace;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionInputInfo"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="stateColor">The color to display state.</param>
        /// <param name="workspace">The workspace.</param>
        public IntrusionInputInfo(IWorkspace workspace, IBOIntrusionInputDevice device, System.Windows.Media.Brush stateColor)
        {
            // Created before DataContext and InitializeComponent so the XAML binding to
            // AlarmSources finds the collection.
            AlarmSources = new ReadOnlyObservableCollection<AlarmSource>(m_alarmSources);
            DataContext = this;

            InitializeComponent();
            m_workspace = workspace;
            // Must come after m_workspace is set. UpdateAlarmSources and UpdateParentNames both
            // return early when there is no workspace, which would leave sources and areas empty.
            UpdateState(device, stateColor);
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        public void UpdateState(IBOIntrusionInputDevice device, System.Windows.Media.Brush stateColor)
        {
            // Cleared first so an unresolved parent cannot show stale areas. A null device still
            // keeps every other previous value.
            ParentAreas = string.Empty;
            StatusLabelForeground = stateColor;
            if (null == device)
                return;

            // Must come before UpdateAlarmSources, which reads InputType to decide whether the
            // input is virtual.
            InputType = device.InputType;
            UpdateAlarmSources(device);
            // A device that is not running reports Inactive alarm and bypass and Unknown state,
            // whatever values it holds.
            AlarmStatus = EnumToTextConverter.ConvertEnumToText(device.Running ? device.AlarmState : InputAlarmState.Inactive);
            // The colour follows AlarmState directly, without the Running check. It is red only
            // for Active.
            AlarmStatusLabelForeground = device.AlarmState == InputAlarmState.Active ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.White;
            BypassStatus = EnumToTextConverter.ConvertEnumToText(device.Running ? device.BypassedState : BypassedState.Inactive);
            Status = EnumToTextConverter.ConvertEnumToText(device.Running ? device.InputState : InputState.Unknown);
            UpdateParentNames(device);
            InputName = device.Name;
        }

        private void UpdateAlarmSources(IBOIntrusionInputDevice device)
        {
            // With the flag off the method returns before Clear, so the collection is left as it
            // was.
            if (!IntrusionDetectionFeatureFlags.VirtualInputs.Instance.IsEnabled)
                return;

            m_alarmSources.Clear();
            // Without a proxy, or for a non-virtual input, the list ends up empty.
            if (m_workspace?.Proxy == null || InputType != IntrusionInputType.Virtual)
                return;
            if (device.AlarmSources == null || !device.AlarmSources.Any())
                return; // No alarm sources

            // Fetches the names of all sources ahead of the per-guid GetEntity calls below.
            PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, device.AlarmSources, ValidFlags.Name);
            device.AlarmSources.ForEach(guid =>
            {
                IBOEntity entity = m_workspace.Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                // Guids that do not resolve are skipped. The others keep the order of
                // device.AlarmSources.
                if (entity == null)
                    return;

                ImageSource icon = EntityImage.GetSmallImage(m_workspace.Proxy, guid);
                m_alarmSources.Add(new AlarmSource(entity.Name, icon));
            });
        }

        private void UpdateParentNames(IBOIntrusionInputDevice device)
        {
            // A missing workspace, proxy or parent leaves ParentAreas as the empty string set in
            // UpdateState.
            IBOIntrusionUnit parent = m_workspace?.Proxy?.EntityManager.GetEntity<IBOIntrusionUnit>(device.PhysicalParent);
            if (parent == null)
                return;

            // Keeps only the areas of the parent unit whose Inputs list contains this input.
            var parentNames = parent.IntrusionAreas
                                    .Select(area => m_workspace.Proxy.EntityManager.GetEntity<IBOIntrusionArea>(area))
                                    .Where(area => area != null && area.Inputs.Contains(device.EntityGuid))
                                    .Select(area => area.Name)
                                    .ToList();
            // Names are shown one per line; for example, ["North", "Lobby"] becomes
            // "North\r\nLobby". With no areas the localized fallback text is used, or an empty
            // string if the lookup returns null.
            ParentAreas = parentNames.Any() ?
                          string.Join(System.Environment.NewLine, parentNames) :
                          TLanguage.GetString(570) ?? string.Empty; // No Area
        }
    }
}
