using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Editor.Tools.EditorDesignerTools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lantedor.Platform.Maps.Editor.ToolCategories
{
    /// <summary>
    ///     Represents a set of tools.
    ///     <seealso cref="Lantedor.Platform.Maps.Editor.Tools.EditorDesignerTools.EditorDesignerTool" />
    /// </summary>
    [ContentProperty("Tools")]
    public class EditorDesignerToolCategory : ContentControl
    {
        #region Properties

        /// <summary>
        ///     Identifies the <see cref="Title" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title),
            typeof(string),
            typeof(EditorDesignerToolCategory));

        private readonly ObservableCollection<EditorDesignerTool> m_tools = new ObservableCollection<EditorDesignerTool>();
        private readonly List<object> m_logicalTools = new List<object>();

        /// <summary>
        ///     Gets or sets the name of the tool category.
        /// </summary>
        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        ///     Gets the tools contained in this item.
        /// </summary>
        public ObservableCollection<EditorDesignerTool> Tools
        {
            get { return this.m_tools; }
        }

        /// <summary>
        ///     Gets the designer within which this widget resides.
        /// </summary>
        protected Designer.EditorDesigner Designer { get; private set; }

        /// <summary>
        ///     Gets a workspace to give to the widget on initialize.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        ///     Static constructor.
        /// </summary>
        static EditorDesignerToolCategory()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
               typeof(EditorDesignerToolCategory),
               new FrameworkPropertyMetadata(typeof(EditorDesignerToolCategory)));
        }

        /// <summary>
        ///     Default constructor
        /// </summary>
        public EditorDesignerToolCategory()
            : base()
        {
            // Starts collapsed because Tools is empty at construction. UpdateVisibility shows the
            // category once a tool is added.
            Visibility = Visibility.Collapsed;
            // Subscribed in the constructor so tools added as XAML content, through the
            // ContentProperty on Tools, are tracked from the first one.
            Tools.CollectionChanged += OnToolsCollectionChanged;
            // Hides the focus rectangle and keeps Tab navigation from stopping on the category
            // itself.
            FocusVisualStyle = null;
            IsTabStop = false;
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Releases the resources used by the tool category.
        /// </summary>
        public void Dispose()
        {
        }

        private void OnToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var tool in e.NewItems)
                {
                    // Tools become logical children so resource lookup and inherited property
                    // values flow from the category into them.
                    this.AddLogicalChild(tool);
                    m_logicalTools.Add(tool);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var tool in e.OldItems)
                {
                    this.RemoveLogicalChild(tool);
                    m_logicalTools.Remove(tool);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no OldItems, and LogicalChildren of a ContentControl yields only
                // its Content, so the tools taken in above are released from m_logicalTools.
                foreach (var tool in m_logicalTools)
                {
                    this.RemoveLogicalChild(tool);
                }

                m_logicalTools.Clear();
            }

            // Runs after every kind of collection change, including Reset, so visibility always
            // follows the current tool count.
            this.UpdateVisibility();
        }

        /// <summary>
        ///     Initialize the designer widget.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="designer">The designer.</param>
        public void Initialize(IWorkspace workspace, Designer.EditorDesigner designer)
        {
            // Only stores the references. Unlike the widget, no initialization hook runs
            // afterwards.
            Workspace = workspace;
            this.Designer = designer;
        }

        /// <summary>
        ///     Updates visibility of the tool category.
        /// </summary>
        private void UpdateVisibility()
        {
            // A category with 0 tools is collapsed. One or more tools make it visible.
            if (Tools.Count == 0)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            this.Visibility = Visibility.Visible;
        }


        #endregion
    }
}
