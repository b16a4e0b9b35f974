namespace Lantedor.Platform.Windows.Controls.Diagnostics
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for EntityLabelFlowDocument.xaml
    /// </summary>
    public partial class EntityLabelFlowDocument
    {
        /// <summary>
        /// The Text DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EntityLabelFlowDocument), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// The Workspace DependencyProperty
        /// </summary>
        public static readonly DependencyProperty WorkspaceProperty =
            DependencyProperty.Register("Workspace", typeof(Epsilon.Common.Interfaces.Workspace.IWorkspace), typeof(EntityLabelFlowDocument), new UIPropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityLabelFlowDocument"/> class.
        /// </summary>
        public EntityLabelFlowDocument(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // Workspace is assigned before InitializeComponent, so its value is already in place
            // when the markup loads. A null workspace is accepted and matches the default.
            this.Workspace = workspace;
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public string Text
        {
            // Text defaults to an empty string, so reading it before any assignment never returns
            // null.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Workspace.
        /// </summary>
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace
        {
            get { return (Epsilon.Common.Interfaces.Workspace.IWorkspace)GetValue(WorkspaceProperty); }
            set { SetValue(WorkspaceProperty, value); }
        }
    }
}
