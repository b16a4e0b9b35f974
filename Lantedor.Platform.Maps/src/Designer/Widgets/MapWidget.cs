using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Editor.Designer;

namespace Lantedor.Platform.Maps.Designer.Widgets
{
    /// <summary>
    /// A panel of a map designer that shows and edits the selected map objects. The designer shows
    /// it only while <see cref="IsSupported"/> accepts the selection and passes each new selection
    /// to <see cref="Update"/>.
    /// </summary>
    public class MapWidget : ContentControl, IDisposable
    {
        /// <summary>
        /// The <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MapWidget));

        /// <summary>
        /// Raised when the widget has changed the configuration of the map objects it shows.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// Gets or sets the title shown above the widget.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Gets the designer the widget belongs to.
        /// </summary>
        public MapEditorDesigner Designer { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the selected views last given to <see cref="Update"/>.
        /// </summary>
        public IList<IMapObjectView> Views { get; private set; } = new List<IMapObjectView>();

        /// <summary>
        /// Gets the map objects of the selection last given to <see cref="Update"/>.
        /// </summary>
        public IList<IMapObject> MapObjects { get; private set; } = new List<IMapObject>();

        /// <summary>
        /// Binds the widget to the workspace and the designer, then calls <see cref="Initialize()"/>.
        /// </summary>
        public void Initialize(IWorkspace workspace, MapEditorDesigner designer)
        {
            Workspace = workspace;
            Designer = designer;
            Initialize();
        }

        /// <summary>
        /// Called once the workspace and designer are set.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Whether the widget applies to the selection; by default, to any selection holding a map object.
        /// </summary>
        public virtual bool IsSupported(IList<IMapObjectView> views, IList<IMapObject> mapObjects)
        {
            return mapObjects != null && mapObjects.Count > 0;
        }

        /// <summary>
        /// Takes the new selection (two empty lists when the widget does not apply).
        /// </summary>
        public virtual void Update(IList<IMapObjectView> views, IList<IMapObject> mapObjects)
        {
            Views = views ?? new List<IMapObjectView>();
            MapObjects = mapObjects ?? new List<IMapObject>();
        }

        /// <summary>
        /// Raises <see cref="ConfigurationChanged"/>.
        /// </summary>
        protected virtual void OnConfigurationChanged()
        {
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the selection.
        /// </summary>
        public virtual void Dispose()
        {
            Views = new List<IMapObjectView>();
            MapObjects = new List<IMapObject>();
        }
    }
}
