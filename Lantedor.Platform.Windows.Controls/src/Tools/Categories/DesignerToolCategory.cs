namespace Lantedor.Platform.Windows.Controls.Tools.Categories
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    /// <summary>
    /// Represents a category of tools for the design surface providing similar tools.
    /// </summary>
    [ContentProperty("Tools")]
    public class DesignerToolCategory : ContentControl
    {
        /// <summary>
        /// Created once and only exposed through a getter, so the constructor's subscription covers
        /// every change for the life of the instance.
        /// </summary>
        private readonly ObservableCollection<DesignerTool> m_tools = new ObservableCollection<DesignerTool>();
        private readonly List<object> m_logicalTools = new List<object>();

        /// <summary>
        /// No default value is registered, so Title is null until set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(String), typeof(DesignerToolCategory));

        /// <value>The title.</value>
        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets the tool items.
        /// </summary>
        /// <value>The tool items.</value>
        public ObservableCollection<DesignerTool> Tools
        {
            get { return m_tools; }
        }

        /// <summary>
        /// Initializes the static members of the <see cref="DesignerToolCategory"/> class.
        /// </summary>
        static DesignerToolCategory()
        {
            // Without this override the category would use the ContentControl style instead of the
            // theme style keyed to DesignerToolCategory.
            DesignerToolCategory.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DesignerToolCategory), new FrameworkPropertyMetadata(typeof(DesignerToolCategory)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerToolCategory"/> class.
        /// </summary>
        public DesignerToolCategory()
        {
            // Subscribing here means tools added from markup (Tools is the content property)
            // become logical children, so they resolve resources and inherited property values
            // through this category.
            Tools.CollectionChanged += OnToolsCollectionChanged;
        }

        /// <summary>
        /// Gets the designer.
        /// Always null before initialization.
        /// </summary>
        /// <value>The designer.</value>
        protected Designer Designer { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// Always null before initialization.
        /// </summary>
        /// <value>The workspace.</value>
        protected Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Called just before this instance is purged from memory.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Called when [tools collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // One Add notification can carry several items, and each becomes a logical child.
                foreach (object newItem in e.NewItems)
                {
                    AddLogicalChild(newItem);
                    m_logicalTools.Add(newItem);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object newItem in e.OldItems)
                {
                    RemoveLogicalChild(newItem);
                    m_logicalTools.Remove(newItem);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no OldItems, and LogicalChildren of a ContentControl yields only
                // its Content, so the tools taken in above are released from m_logicalTools.
                foreach (object tool in m_logicalTools)
                    RemoveLogicalChild(tool);
                m_logicalTools.Clear();
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Designer designer)
        {
            // Both values are stored as given, without null checks; until this is called,
            // Workspace and Designer stay null.
            Workspace = workspace;
            Designer = designer;
        }
    }
}
