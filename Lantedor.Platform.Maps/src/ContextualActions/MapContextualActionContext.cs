using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Windows.Controls.ContextualActions;
using Lantedor.Platform.Windows.Data.ContextualActions;

namespace Lantedor.Platform.Maps.ContextualActions
{
    /// <summary>
    /// The context of a contextual action raised on a map: the map shown, the point clicked, the
    /// visible area, the entities under the click, the edit mode and the map engine in use.
    /// </summary>
    public sealed class MapContextualActionContext : ContextualActionContext
    {
        /// <summary>
        /// Gets the unique id of the contextual action context
        /// </summary>
        public override Guid Id { get { return ContextualActionContextGuids.Map; } }

        /// <summary>
        /// Gets the id of the map shown, or <see cref="Guid.Empty"/> when no map is loaded.
        /// </summary>
        public Guid MapId { get; private set; }

        /// <summary>
        /// Gets the location clicked on the map.
        /// </summary>
        public Coordinate Location { get; private set; }

        /// <summary>
        /// Gets the area of the map visible when the action was raised.
        /// </summary>
        public LatLngRectangle ViewArea { get; private set; }

        /// <summary>
        /// Gets the entities the action applies to.
        /// </summary>
        public IList<Guid> Entities { get; private set; }

        /// <summary>
        /// Gets whether the map is being edited (designer) rather than monitored.
        /// </summary>
        public bool IsEditMode { get; private set; }

        /// <summary>
        /// Gets the identifier of the map engine showing the map.
        /// </summary>
        public Guid MapEngineId { get; private set; }

        /// <summary>
        /// Initializes an instance of <see cref="MapContextualActionContext"/>
        /// </summary>
        public MapContextualActionContext(UIElement target, Guid mapId, Coordinate location, LatLngRectangle viewArea, IList<Guid> entities, bool editMode, Guid mapEngineId) : base(target)
        {
            MapId = mapId;
            Location = location;
            ViewArea = viewArea;
            Entities = entities ?? new List<Guid>();
            IsEditMode = editMode;
            MapEngineId = mapEngineId;
        }
    }
}
