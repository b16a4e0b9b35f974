namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Platform.Interfaces.Home;

    /// <summary>
    /// Interaction logic for SubTaskButton.xaml
    /// </summary>
    public partial class SubTaskButton
    {
        /// <summary>
        /// The <see cref="DependencyProperty"/> for the <see cref="SubTask"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubTaskProperty = DependencyProperty.Register(
            nameof(SubTask),
            typeof(IHomeSubItem),
            typeof(SubTaskButton),
            new PropertyMetadata(null));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the <see cref="Technology"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TechnologyProperty = DependencyProperty.Register(
            nameof(Technology),
            typeof(TechnologyType),
            typeof(SubTaskButton),
            new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="SubTaskButton"/> class.
        /// </summary>
        public SubTaskButton()
        {
            // Both dependency properties default to null; a Technology read before it is set casts
            // null to TechnologyType.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the <see cref="IHomeSubItem"/> to bind to.
        /// </summary>
        public IHomeSubItem SubTask
        {
            // The property wrapper only forwards to the dependency property; bindings and styles
            // set the value through SubTaskProperty without calling this setter.
            get { return (IHomeSubItem)GetValue(SubTaskProperty); }

            set { SetValue(SubTaskProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="TechnologyType"/> to bind to.
        /// </summary>
        public TechnologyType Technology
        {
            // Same rule as SubTask: logic placed in this wrapper would be bypassed by bindings.
            get { return (TechnologyType)GetValue(TechnologyProperty); }

            set { SetValue(TechnologyProperty, value); }
        }
    }
}
