using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Interaction logic for IntrusionOutputInfo.xaml
    /// </summary>
    public partial class IntrusionOutputInfo
    {
        #region Dependency Properties

        /// <summary>
        /// IsAnyOutputBehaviour Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsAnyOutputBehaviourProperty =
            DependencyProperty.Register(nameof(IsAnyOutputBehaviour), typeof(bool), typeof(IntrusionOutputInfo));

        /// <summary>
        /// Gets or sets the IsAnyOutputBehaviour property.
        /// </summary>
        public bool IsAnyOutputBehaviour
        {
            get => (bool)GetValue(IsAnyOutputBehaviourProperty);
            set => SetValue(IsAnyOutputBehaviourProperty, value);
        }

        /// <summary>
        /// OutputName Dependency Property
        /// </summary>
        public static readonly DependencyProperty OutputNameProperty =
            DependencyProperty.Register(nameof(OutputName), typeof(string), typeof(IntrusionOutputInfo),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the OutputName property.  This dependency property
        /// indicates name of the Output.
        /// </summary>
        public string OutputName
        {
            get => (string)GetValue(OutputNameProperty);
            set => SetValue(OutputNameProperty, value);
        }

        /// <summary>
        /// OutputTriggerList Dependency Property
        /// </summary>
        public static readonly DependencyProperty OutputTriggerListProperty =
            DependencyProperty.Register(nameof(OutputTriggerList), typeof(OutputTriggerList), typeof(IntrusionOutputInfo));

        /// <summary>
        /// Gets or sets the OutputTriggerList property.  This dependency property
        /// indicates all triggers.
        /// </summary>
        public OutputTriggerList OutputTriggerList
        {
            get => (OutputTriggerList)GetValue(OutputTriggerListProperty);
            set => SetValue(OutputTriggerListProperty, value);
        }

        /// <summary>
        /// Status Dependency Property
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(nameof(Status), typeof(string), typeof(IntrusionOutputInfo),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the Status property.  This dependency property
        /// indicates the device output state change.
        /// </summary>
        public string Status
        {
            get => (string)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// StatusColor Dependency Property
        /// </summary>
        public static readonly DependencyProperty StatusLabelForegroundProperty =
            DependencyProperty.Register(nameof(StatusLabelForeground), typeof(System.Windows.Media.Brush),
                typeof(IntrusionOutputInfo),
                new UIPropertyMetadata(System.Windows.Media.Brushes.Black));

        /// <summary>
        /// Gets or sets the StatusLabelForeground property.  This dependency property
        /// indicates the text color for output name and status.
        /// </summary>
        public System.Windows.Media.Brush StatusLabelForeground
        {
            get => (System.Windows.Media.Brush)GetValue(StatusLabelForegroundProperty);
            set => SetValue(StatusLabelForegroundProperty, value);
        }

        #endregion

        /// <summary>
        /// The workspace
        /// </summary>
        private readonly IWorkspace m_workspace;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionOutputInfo"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="mapDevice">The map device.</param>
        /// <param name="workspace">The workspace</param>
        public IntrusionOutputInfo(IWorkspace workspace, IBODevice device, Device mapDevice)
        {
            // The XAML bindings resolve against this control's own dependency properties. Setting
            // the context before InitializeComponent means they find it as soon as they are
            // created.
            DataContext = this;

            // mapDevice must not be null and must have a non-null OutputBehaviors. With no
            // behaviours, OutputTriggerList stays null.
            if (mapDevice.OutputBehaviors.Any())
            {
                // Assigned before InitializeComponent so the trigger list is already in place when
                // the XAML bindings are first evaluated.
                OutputTriggerList = new OutputTriggerList(workspace, mapDevice);
                IsAnyOutputBehaviour = true;
            }

            InitializeComponent();

            // UpdateState never reads m_workspace, so running it before the assignment below gives
            // the same result.
            UpdateState(device);
            m_workspace = workspace;
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        public void UpdateState(IBODevice device)
        {
            // The text colour is set to white even for a null device. A null device then keeps the
            // previous name and status, drawn in white.
            StatusLabelForeground = System.Windows.Media.Brushes.White;
            if (null == device)
                return;

            // Shows the output state as the converter's text for the enum value, not as the raw
            // enum name.
            Status = EnumToTextConverter.ConvertEnumToText(device.OutputState);
            OutputName = device.Name;
        }
    }
}
