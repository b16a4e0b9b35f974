using Lantedor.Platform.Maps.Editor.Designer;
using Lantedor.Platform.Maps.Resources;
using Lantedor.Platform.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Editor.Tools.EditorDesignerTools
{
    /// <summary>
    /// A content control that acts as one selectable designer tool. One of the Initialize overloads
    /// binds it to a workspace and designer. Each selection change raises IsSelectedChanged before
    /// OnSelected or OnUnselected runs.
    /// </summary>
    public class EditorDesignerTool : ContentControl
    {
        #region Fields

        /// <summary>
        /// Bindable property used to know if a designer tool is the selected tool.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(EditorDesignerTool), new PropertyMetadata(false, OnPropertyIsSelectedChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets the designer associated with this tool.
        /// </summary>
        public EditorDesigner Designer
        {
            get; private set;
        }

        /// <summary>
        /// Determines if the tool is the selected tool.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets the proxy associated with this tool.
        /// </summary>
        public Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy
        {
            get; private set;
        }

        /// <summary>
        /// Gets the workspace associated with this tool.
        /// </summary>
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the surface editor associated with this tool.
        /// </summary>
        public EditorCanvas SurfaceEditor
        {
            get;
            set;
        }


        #endregion

        #region Events

        /// <summary>
        /// Called when a designer tool is selected or unselected.
        /// </summary>
        public event EventHandler<BoolEventArgs> IsSelectedChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="EditorDesignerTool"/> class.
        /// </summary>
        static EditorDesignerTool()
        {
            // Points the default style key at this type, so the theme style keyed on
            // EditorDesignerTool applies to it and to subclasses that do not override the key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorDesignerTool),
                new FrameworkPropertyMetadata(typeof(EditorDesignerTool)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorDesignerTool"/> class.
        /// </summary>
        public EditorDesignerTool()
        {
            // Removes the focus rectangle and keeps the tool out of the Tab order, so keyboard
            // navigation skips it.
            FocusVisualStyle = null;
            IsTabStop = false;
        }

        #endregion

        /// <summary>
        /// Frees resources
        /// </summary>
        public virtual void Dispose()
        {

        }

        #region Overrides

        /// <summary>
        /// Called when a designer tool is selected or unselected.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this shared static callback with the owning object, and it is forwarded to
            // that instance. It runs only when the value really changes, so assigning the current
            // value raises nothing.
            var tool = d as EditorDesignerTool;
            if (tool != null)
                tool.OnIsSelectedChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Called when a a designer tool has been selected.
        /// </summary>
        protected virtual void OnSelected()
        {

        }

        /// <summary>
        /// Called when a designer tool has been unselected.
        /// </summary>
        protected virtual void OnUnselected()
        {

        }

        /// <summary>
        /// Called when a designer has been selected or unselected.
        /// </summary>
        /// <param name="newValue">if set to <c>true</c> [new value].</param>
        private void OnIsSelectedChanged(bool newValue)
        {
            // Subscribers are notified before the virtual hooks, so handlers run while OnSelected
            // or OnUnselected has not yet executed.
            if (IsSelectedChanged != null)
                IsSelectedChanged(this, new BoolEventArgs(newValue));

            // This reads the live property, not newValue. If a handler has already changed
            // IsSelected again, the hook matches that latest value.
            if (IsSelected)
                OnSelected();
            else
                OnUnselected();
        }
        #endregion

        #region Virtuals

        /// <summary>
        /// Called when initializing the editor surface.
        /// </summary>
        public virtual void Initialize()
        {

        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="designer">The designer.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EditorDesigner designer)
        {
            // The properties are assigned before the parameterless Initialize, so overrides can
            // rely on them. A null workspace throws at workspace.Proxy after Workspace is already
            // set. This overload leaves SurfaceEditor unchanged.
            Workspace = workspace;
            Proxy = workspace.Proxy;
            Designer = designer;
            Initialize();
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="designer">The designer.</param>
        /// <param name="surfaceEditor">The surface editor.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EditorDesigner designer, EditorCanvas surfaceEditor)
        {
            // SurfaceEditor is set first, so Initialize() overrides can use it. A null workspace
            // throws after SurfaceEditor is assigned.
            SurfaceEditor = surfaceEditor;
            Proxy = workspace.Proxy;
            Workspace = workspace;
            Designer = designer;
            Initialize();
        }

        #endregion
    }
}
