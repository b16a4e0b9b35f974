namespace Lantedor.Platform.Windows.Controls.Tools
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Windows.Controls.SurfaceEditor;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Defines the designer tool for <see cref="Designer"/>
    /// </summary>
    public class DesignerTool : ContentControl
    {
        #region Events

        /// <summary>
        /// Happen when the designer is selected (by mouse click or right click menu).
        /// </summary>
        public event EventHandler<BoolEventArgs> IsSelectedChanged;

        #endregion

        #region Members

        /// <summary>
        /// The <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(DesignerTool), new PropertyMetadata(false, OnPropertyIsSelectedChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets the parent designer.
        /// </summary>
        public Designer Designer { get; private set; }

        /// <summary>
        /// Gets or sets whether current designer is the selected one.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Gets the current proxy.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the Workspace.
        /// </summary>
        public IWorkspace Workspace
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets the SurfaceEditor of the designer.
        /// </summary>
        public Lantedor.Windows.Controls.SurfaceEditor.SurfaceEditor SurfaceEditor { get; set; }

        #endregion

        #region Static Members

        /// <summary>
        /// Initializes static members of the <see cref="DesignerTool"/> class.
        /// </summary>
        static DesignerTool()
        {
            // Lets the theme supply a template keyed to this type and not the ContentControl one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerTool), new FrameworkPropertyMetadata(typeof(DesignerTool)));
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerTool"/> class.
        /// </summary>
        public DesignerTool()
        {
            // Removes the dashed keyboard focus rectangle.
            FocusVisualStyle = null;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <remarks>
        /// Inheritors should override this method to release member variables.
        /// </remarks>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Called when [property is selected changed].
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/>.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/>.</param>
        static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the instance is recovered from the dependency object.
            var designerTool = d as DesignerTool;
            if (designerTool != null)
                designerTool.OnIsSelectedChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Handled when the item is selected (by click or valication in browser).
        /// </summary>
        protected virtual void OnSelected()
        {
        }

        /// <summary>
        /// Handled when the item is unselected (by click or valication in browser).
        /// </summary>
        protected virtual void OnUnselected()
        {
        }
        /// <summary>
        /// To Handle when the designer in selected or unselected
        /// </summary>
        /// <param name="newValue"></param>
        private void OnIsSelectedChanged(bool newValue)
        {
            // Subscribers are notified before the OnSelected or OnUnselected hooks run.
            if (IsSelectedChanged != null)
                IsSelectedChanged(this, new BoolEventArgs(newValue));

            // The live property is read here, which matches the new value inside the change
            // callback.
            if (IsSelected)
                OnSelected();
            else
                OnUnselected();
        }

        /// <summary>
        /// Called after <see cref="Designer"/> parameters has been set.
        /// </summary>
        public virtual void Initialize() { }

        /// <summary>
        /// Initializes the Designer Tool
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="designer"></param>
        public void Initialize(IWorkspace workspace, Designer designer)
        {
            Workspace = workspace;
            // A null workspace throws here, after Workspace has already been assigned.
            Proxy = workspace.Proxy;
            Designer = designer;
            // The parameterless Initialize runs last, so overrides can rely on the workspace,
            // proxy and designer already being set.
            Initialize();
        }

        /// <summary>
        /// Initializes the designer tool.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="designer">The designer.</param>
        /// <param name="surfaceEditor">The surface editor.</param>
        public void Initialize(IWorkspace workspace, Designer designer, Lantedor.Windows.Controls.SurfaceEditor.SurfaceEditor surfaceEditor)
        {
            // Every property is assigned before the overridable Initialize is called.
            SurfaceEditor = surfaceEditor;
            Proxy = workspace.Proxy;
            Workspace = workspace;
            Designer = designer;
            Initialize();
        }
        #endregion
    }
}
