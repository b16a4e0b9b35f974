using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Editor.Designer;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.Editor.Tools
{
    /// <summary>
    /// Base map editor tool.
    /// </summary>
    public class MapEditorTool : ContentControl, IDisposable
    {
        /// <summary>
        /// Occurs when the <see cref="IsSelected"/> is changed.
        /// </summary>
        public event EventHandler<EventArgs> IsSelectedChanged;
        /// <summary>
        /// WPF calls the change callback only when the value actually changes, so setting the same
        /// value raises nothing.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
                "IsSelected", typeof(bool), typeof(MapEditorTool), new PropertyMetadata(false, OnPropertyIsSelectedChanged));
        
        /// <summary>
        /// Indicates whether tool is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this tool is available; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsAvailable { get { return true; } }

        /// <summary>
        /// Indicates whether tool is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        /// <value>
        /// The workspace.
        /// </value>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        /// <value>
        /// The proxy.
        /// </value>
        public IDatastoreProxy Proxy { get; private set; }
        public MapEditorDesigner Designer { get; private set; }

        /// <summary>
        /// Raised by OnEditorClosed.
        /// </summary>
        public virtual event EventHandler<EventArgs> OnClosed;

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public virtual void Dispose()
        {
            // Detaching from the designer here keeps its IsMapLoadedChanged event from holding on
            // to this tool after disposal.
            UnsubscribeMapDesigner();
        }
        /// <summary>
        /// Called when the <see cref="IsSelected"/> property is changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var prop = d as MapEditorTool;
            if (prop != null) {
                // A change made through the property is always reported as not coming from a
                // click.
                prop.OnIsSelectedChanged(false);
            }
        }

        #region privates
        /// <summary>
        /// Called when [selected].
        /// </summary>
        /// <param name="onClick">if true get throug click event.</param>
        protected virtual void OnSelected(bool onClick)
        {
        }

        /// <summary>
        /// Called when [unselected].
        /// </summary>
        /// <param name="onClick">if set to <c>true</c> [on click].</param>
        protected virtual void OnUnselected(bool onClick)
        {
        }

        /// <summary>
        /// Called when [editor closed].
        /// </summary>
        protected virtual void OnEditorClosed()
        {
            if (OnClosed != null)
            {
                OnClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [is selected changed].
        /// </summary>
        /// <param name="throughClickEvent">if true get throug click event.</param>
        private void OnIsSelectedChanged(bool throughClickEvent)
        {
            if (IsSelectedChanged != null)
            {
                // Listeners are notified before OnSelected or OnUnselected runs.
                IsSelectedChanged(this, EventArgs.Empty);
            }

            if (IsSelected)
            {
                OnSelected(throughClickEvent);
            }
            else
            {
                OnUnselected(throughClickEvent);
            }
        }

        /// <summary>
        /// Called when map editor designer's Is map designer is loaded changed.
        /// </summary>
        private void OnMapDesignerIsMapLoadedChanged(object sender, EventArgs e)
        {
            // Re-runs coercion of IsEnabled, so the tool's enabled state follows whether a map is
            // loaded.
            this.CoerceValue(UIElement.IsEnabledProperty);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the map editor tool.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="designer">map editor designer.</param>
        public void Initialize(IWorkspace workspace, MapEditorDesigner designer)
        {
            Workspace = workspace;
            // workspace must not be null. Proxy is captured once here and is not refreshed if the
            // workspace's proxy changes later.
            Proxy = workspace.Proxy;
            Designer = designer;
            // The subscription and the properties are set before the virtual Initialize runs, so
            // overrides can use Designer, Workspace and Proxy.
            SubscribeMapDesigner();
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Selects through click event.
        /// </summary>
        public void SelectThroughClickEvent()
        {
            // Reports the current IsSelected state as coming from a click, without changing the
            // property.
            OnIsSelectedChanged(true);
        }

        /// <summary>
        /// Subscribes the map editor designer.
        /// </summary>
        private void SubscribeMapDesigner()
        {
            // With no designer, the tool never reacts to map load changes.
            if (Designer != null)
            {
                Designer.IsMapLoadedChanged += OnMapDesignerIsMapLoadedChanged;
            }
        }

        /// <summary>
        /// Unsubscribes the map editor designer.
        /// </summary>
        private void UnsubscribeMapDesigner()
        {
            if (Designer != null)
            {
                Designer.IsMapLoadedChanged -= OnMapDesignerIsMapLoadedChanged;
            }
        }
        #endregion
    }
}
