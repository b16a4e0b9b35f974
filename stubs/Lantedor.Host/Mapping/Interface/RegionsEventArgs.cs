// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that a region of the map was added, changed, removed or selected.
using System;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Mapping.Interface
{
    public class RegionsEventArgs : EventArgs
    {
        public RegionsEventArgs(IPolygon polygon)
        {
            Polygon = polygon;
        }

        public IPolygon Polygon { get; }

        private readonly System.Collections.Generic.IList<IPolygon> m_regions;

        /// <summary>The notice for several regions at once; <see cref="Polygon"/> is the first of them.</summary>
        public RegionsEventArgs(System.Collections.Generic.IEnumerable<IPolygon> regions)
        {
            m_regions = new System.Collections.Generic.List<IPolygon>(regions);
            Polygon = m_regions.Count > 0 ? m_regions[0] : null;
        }

        /// <summary>The regions concerned: those given, or the single <see cref="Polygon"/>.</summary>
        public System.Collections.Generic.IList<IPolygon> Regions
            => m_regions ?? (Polygon == null ? new IPolygon[0] : new[] { Polygon });
    }
}
