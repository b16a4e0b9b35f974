using Lantedor.Platform.Maps.Editor.Designer;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Editor.MapCanvas
{
    /// <summary>
    /// User control for a Editor Map Canvas
    /// </summary>
    public class EditorMapCanvas : UserControl, IDisposable
    {
        #region Dependency property

        /// <summary>
        /// DependencyProperty backing the Designer property.
        /// </summary>
        public static readonly DependencyProperty DesignerProperty =
            DependencyProperty.Register("Designer", typeof(MapEditorDesigner), typeof(EditorMapCanvas), new PropertyMetadata(null));

        /// <summary>
        /// Map editor designer hosting this canvas.
        /// </summary>
        public MapEditorDesigner Designer
        {
            get
            {
                // Set by Initialize(IWorkspace, MapEditorDesigner).
                return (MapEditorDesigner)GetValue(DesignerProperty);
            }
            set
            {
                SetValue(DesignerProperty, value);
            }
        }

        /// <summary>
        /// List of items currently selected, must be kept in sync
        /// whenever the selection changes.
        /// </summary>
        public virtual ObservableCollection<FrameworkElement> SelectedItems { get; set; }
        
        /// <summary>
        /// Gets the Workspace.
        /// </summary>
        /// <value>The Workspace.</value>
        protected Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        #endregion Dependency property

        #region Events

        /// <summary>
        /// Notifies when the canvas is modified.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Notifies when the selected items have changed.
        /// </summary>
        public event EventHandler SelectedItemsChanged;

        /// <summary>
        /// Notifies when the tool is changed.
        /// </summary>
        public event EventHandler<Guid> ToolChanged;

        /// <summary>
        /// Notifies when something is dropped onto the canvas.
        /// </summary>
        public event EventHandler DropCompleted;

        /// <summary>
        /// Notifies when an entity creation is requested.
        /// </summary>
        public event EventHandler<IEntityTypeCollection> ToolRequested;

        #endregion Events

        #region IDisposable

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~EditorMapCanvas()
        {
            // Passes false, so overrides of Dispose(bool) should release only unmanaged state on
            // that path.
            Dispose(false);
        }

        #endregion IDisposable

        #region Methods

        /// <summary>
        /// Occurs when a modification is made on the control, not uniquely
        /// tied to a storage change (ex: zoom level).
        /// </summary>
        public virtual void OnModified()
        {
        }

        /// <summary>
        /// Initialize this canvas (have it auto load its data from the server for instance).
        /// Called when the map widget is dropped and when a map is loaded.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        /// <param name="designer">Map editor designer.</param>
        public void Initialize(IWorkspace workspace, MapEditorDesigner designer)
        {
            // Workspace and Designer are assigned before the virtual Initialize runs, so overrides
            // can use both.
            Workspace = workspace;
            Designer = designer;
            Initialize();
        }

        /// <summary>
        /// Resets the current selection.
        /// </summary>
        public void ResetSelectedItems()
        {
            // A null collection is replaced first, so after this call SelectedItems is never null
            // and is empty.
            if (SelectedItems == null)
            {
                SelectedItems = new ObservableCollection<FrameworkElement>();
            }

            SelectedItems.Clear();
        }

        /// <summary>
        /// Resets the current selection then select the given element.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        public void SelectItem(FrameworkElement viewItem)
        {
            // Leaves exactly one selected element, the one passed in, even if it was already
            // selected. No SelectedItemsChanged is raised here.
            ResetSelectedItems();
            SelectedItems.Add(viewItem);
        }

        /// <summary>
        /// Fires the modified event.
        /// </summary>
        protected void FireModified()
        {
            if (Modified != null)
            {
                Modified(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// fires the selected items changed event.
        /// </summary>
        protected internal void FireSelectedItemsChanged()
        {
            if (SelectedItemsChanged != null)
            {
                SelectedItemsChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// fires a tool changed event.
        /// </summary>
        /// <param name="guid">guid of the new tool.</param>
        protected void FireToolChanged(Guid guid)
        {
            if (ToolChanged != null)
            {
                ToolChanged(this, guid);
            }
        }

        /// <summary>
        /// Fires the drop completed event.
        /// </summary>
        protected void FireDropCompleted()
        {
            if (DropCompleted != null)
            {
                DropCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires tool requested event.
        /// </summary>
        /// <param name="type">Entity type to instanciate.</param>
        protected void FireToolRequested(IEntityTypeCollection type)
        {
            if (ToolRequested != null)
            {
                ToolRequested(this, type);
            }
        }

        #endregion Methods
    }
}
