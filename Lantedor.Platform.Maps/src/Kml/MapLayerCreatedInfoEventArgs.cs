using Lantedor.Platform.Maps.Layers;
using System;

namespace Lantedor.Platform.Maps.Kml
{
    /// <summary>
    /// Provides info about the created map layer
    /// </summary>
    public sealed class MapLayerCreatedInfoEventArgs : EventArgs
    {
        #region Fields
        /// <summary>
        /// Assigned only in the constructor, so the layer reported never changes after the event is
        /// raised.
        /// </summary>
        private readonly MapLayer m_mapLayer;
        #endregion

        #region Properties
        /// <summary>
        /// Gets a <see cref="MapLayer" />
        /// </summary>
        public MapLayer MapLayer
        {
            get
            {
                return m_mapLayer;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerCreatedInfoEventArgs" /> class
        /// </summary>
        /// <param name="mapLayer">A <see cref="MapLayer" /></param>
        public MapLayerCreatedInfoEventArgs(MapLayer mapLayer)
        {
            // Stored as passed; a null layer is not rejected here.
            m_mapLayer = mapLayer;
        }
        #endregion
    }
}
