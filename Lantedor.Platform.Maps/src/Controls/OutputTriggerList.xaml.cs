/*
 * A WPF control that lists a device's output behaviors and triggers one when its button is
 * clicked. The constructor creates the list, loads the markup, then fills the list from the
 * device's behaviors, keeping only those whose entity the workspace proxy can resolve. The click
 * handler sends the behavior behind the clicked button to the device that was stored at
 * construction.
 */
namespace Lantedor.Platform.Maps.Controls
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OutputTriggerList.xaml
    /// </summary>
    public partial class OutputTriggerList : UserControl
    {
        #region Public Properties

        /// <summary>
        /// The output behaviors property
        /// </summary>
        public static readonly DependencyProperty OutputBehaviorsProperty = DependencyProperty.Register(nameof(OutputBehaviors), typeof(ObservableCollection<OutputBehaviorItem>), typeof(OutputTriggerList));

        /// <summary>
        /// Gets or sets the output behaviors.
        /// </summary>
        /// <value>The output behaviors.</value>
        public ObservableCollection<OutputBehaviorItem> OutputBehaviors
        {
            get { return (ObservableCollection<OutputBehaviorItem>)GetValue(OutputBehaviorsProperty); }
            set { SetValue(OutputBehaviorsProperty, value); }
        }

        #endregion Public Properties

        #region Private Fields

        /// <summary>
        /// Kept so the click handler can reach the device after construction; the list itself is
        /// filled only once, from the constructor argument.
        /// </summary>
        private readonly Device m_device;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputTriggerList"/> class.
        /// </summary>
        public OutputTriggerList(IWorkspace workspace, Device device)
        {
            // Assigned before InitializeComponent and the fill step, so the property is never null
            // when items are added; later additions reach bindings through the collection's change
            // notifications.
            OutputBehaviors = new ObservableCollection<OutputBehaviorItem>();

            m_device = device;
            InitializeComponent();

            UpdateOutputBehaviors(workspace, device);
        }

        #endregion Constructors

        #region Private Methods

        private void UpdateOutputBehaviors(IWorkspace workspace, Device device)
        {
            // With no workspace or no proxy the list stays empty.
            if (workspace?.Proxy != null)
            {
                foreach (var behavior in device.OutputBehaviors)
                {
                    // A behavior whose id does not resolve to an IBOEntity is left out; a behavior
                    // listed twice on the device is added twice.
                    var behaviorEntity = workspace.Proxy.EntityManager.GetEntity<IBOEntity>(behavior.OutputBehaviorId);

                    if (behaviorEntity != null)
                    {
                        OutputBehaviors.Add(behavior);
                    }
                }
            }
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            var senderButton = sender as Button;
            if (senderButton != null)
            {
                // If the button's DataContext is not an OutputBehaviorItem, this is null and null
                // is passed to Trigger.
                var selectedOutputTrigger = senderButton.DataContext as OutputBehaviorItem;

                // Trigger the output
                if (m_device != null)
                {
                    m_device.Trigger(selectedOutputTrigger);
                }
            }
        }

        #endregion Private Methods
    }
}
