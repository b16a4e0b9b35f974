using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.Designer.Tools
{
    /// <summary>
    /// A selectable tool of the <see cref="MapDesigner"/>. The designer shows only available tools,
    /// initializes them with its workspace and makes the one that gets selected its selected tool.
    /// </summary>
    public class MapTool : ContentControl, IDisposable
    {
        /// <summary>
        /// The <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(MapTool), new PropertyMetadata(false, OnPropertyIsSelectedChanged));

        /// <summary>
        /// Raised when <see cref="IsSelected"/> changes, before <see cref="OnSelected"/> or <see cref="OnUnselected"/> runs.
        /// </summary>
        public event EventHandler<EventArgs> IsSelectedChanged;

        /// <summary>
        /// Gets whether the tool can be used (an unavailable tool is not shown by the designer).
        /// </summary>
        public virtual bool IsAvailable => true;

        /// <summary>
        /// Gets or sets whether this tool is the designer's selected one.
        /// </summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// Gets the designer the tool belongs to.
        /// </summary>
        public MapDesigner Designer { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the proxy of the workspace.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Binds the tool to the workspace and the designer, then calls <see cref="Initialize()"/>.
        /// </summary>
        public void Initialize(IWorkspace workspace, MapDesigner designer)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            Designer = designer;
            if (Designer != null)
            {
                Designer.IsMapLoadedChanged += OnDesignerIsMapLoadedChanged;
            }
            Initialize();
        }

        /// <summary>
        /// Called once the workspace and designer are set.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Called when the tool becomes selected.
        /// </summary>
        protected virtual void OnSelected()
        {
        }

        /// <summary>
        /// Called when the tool stops being selected.
        /// </summary>
        protected virtual void OnUnselected()
        {
        }

        /// <summary>
        /// Detaches the tool from its designer.
        /// </summary>
        public virtual void Dispose()
        {
            if (Designer != null)
            {
                Designer.IsMapLoadedChanged -= OnDesignerIsMapLoadedChanged;
            }
        }

        private static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tool = d as MapTool;
            if (tool == null)
            {
                return;
            }
            tool.IsSelectedChanged?.Invoke(tool, EventArgs.Empty);
            if (tool.IsSelected)
            {
                tool.OnSelected();
            }
            else
            {
                tool.OnUnselected();
            }
        }

        private void OnDesignerIsMapLoadedChanged(object sender, EventArgs e)
        {
            // The enabled state is coerced again whenever the designer loads or unloads a map.
            CoerceValue(IsEnabledProperty);
        }
    }
}
