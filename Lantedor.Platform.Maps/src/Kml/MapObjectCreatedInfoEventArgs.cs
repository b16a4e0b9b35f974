using Lantedor.Platform.Maps.Layers;
using System;

namespace Lantedor.Platform.Maps.Kml
{
    /// <summary>
    /// Provides info about created map symbol
    /// </summary>
    public sealed class MapObjectCreatedInfoEventArgs<TSymbol> : EventArgs
    {
        #region Fields
        /// <summary>
        /// Both values are fixed at construction, so handlers all see the same layer and symbol.
        /// </summary>
        private readonly MapLayer m_mapLayer;
        /// <summary>
        /// TSymbol is unconstrained, so this may be a value type or null.
        /// </summary>
        private readonly TSymbol m_mapSymbol;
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

        /// <summary>
        /// Gets a map symbol
        /// </summary>
        public TSymbol MapSymbol
        {
            get
            {
                return m_mapSymbol;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="MapObjectCreatedInfoEventArgs{TSymbol}" /> class
        /// </summary>
        /// <param name="mapLayer">A <see cref="MapLayer" /></param>
        /// <param name="mapSymbol">A map symbol</param>
        public MapObjectCreatedInfoEventArgs(MapLayer mapLayer, TSymbol mapSymbol)
        {
            m_mapLayer = mapLayer;
            // Neither argument is checked, so null values pass straight through to handlers.
            m_mapSymbol = mapSymbol;
        }
        #endregion
    }
}
