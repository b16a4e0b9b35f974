using Lantedor.Epsilon.Common.Interfaces.Workspace;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Editor.Widgets
{
    /// <summary>
    ///     Represents an editor designer widget.
    /// </summary>
    public class EditorDesignerWidget : ContentControl, IDisposable
    {
        #region Properties

        /// <summary>
        ///     Identifies the <see cref="SelectedItem" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem),
            typeof(object),
            typeof(EditorDesignerWidget),
            new PropertyMetadata(null, OnPropertySelectedItemChanged));

        /// <summary>
        ///     Identifies the <see cref="Title" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title),
            typeof(string),
            typeof(EditorDesignerWidget));

        /// <summary>
        /// True only while OnSelectedItemChanged runs, so values a subclass loads from the newly
        /// selected item are not reported as configuration changes.
        /// </summary>
        private bool m_isRefreshing;
        
        /// <summary>
        ///     Gets or sets the selected item.
        /// </summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        ///     Gets or sets the text of the widget.
        /// </summary>
        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        ///     Gets the designer within which this widget resides.
        /// </summary>
        protected Designer.EditorDesigner Designer { get; private set; }

        /// <summary>
        ///     Gets the workspace given to the widget on initialize.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }
        
        #endregion

        #region Constructors

        /// <summary>
        ///     Static constructor
        /// </summary>
        static EditorDesignerWidget()
        {
            // Looks up the default style keyed by this type. Derived widgets inherit this metadata
            // and use the same style unless they override it.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(EditorDesignerWidget),
                new FrameworkPropertyMetadata(typeof(EditorDesignerWidget)));
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public virtual void Dispose()
        {
        }

        private static void OnPropertySelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as EditorDesignerWidget;

            if (widget != null)
            {
                // Brackets the subclass hook, so any FireConfigurationChanged call made while it
                // reacts to the new selection is suppressed.
                widget.m_isRefreshing = true;
                widget.OnSelectedItemChanged();
                widget.m_isRefreshing = false;
            }
        }

        /// <summary>
        ///     Called when the the value of the <see cref="SelectedItem" /> property changes.
        /// </summary>
        protected virtual void OnSelectedItemChanged()
        {
        }

        /// <summary>
        ///     Initialize the designer widget.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        ///     Initialize the designer widget.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="designer">The designer.</param>
        public void Initialize(IWorkspace workspace, Designer.EditorDesigner designer)
        {
            // Both references are stored before the parameterless overload runs, so overrides of
            // Initialize() can use Workspace and Designer.
            Workspace = workspace;
            this.Designer = designer;
            this.Initialize();
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when one of the properties of this widget changes.
        /// </summary>
        public event EventHandler<EventArgs> ConfigurationChanged;

        /// <summary>
        ///     Fires the <see cref="ConfigurationChanged" /> event.
        /// </summary>
        protected void FireConfigurationChanged()
        {
            // Nothing is raised during a selection refresh or while no item is selected. Only
            // edits to an existing selection are reported.
            if (m_isRefreshing || this.SelectedItem == null)
            {
                return;
            }

            if (this.ConfigurationChanged != null)
            {
                this.ConfigurationChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
