/*
 * A map layer that keeps its identity and display settings (Id, Name, IconUri, IsActive) as WPF
 * dependency properties, its cache, refresh, URL and folder settings as plain properties, and
 * three private lists of symbols, lines and polygons. Content enters only through the Add
 * overloads, the copy constructor or FromXml, and callers read it back through read-only wrappers.
 * FromXml and ToXml convert a layer to and from XmlMapLayerConfiguration, passing the icon and
 * each item to the FromXml and ToXml methods of MapIcon, MapSymbol, MapLine and MapPolygon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Platform.Maps.Layers
{
    public class MapLayer : DependencyObject
    {
        /// <summary>
        /// Registered without metadata, so an unset Id reads as Guid.Empty, Name as null and
        /// IsActive as false.
        /// </summary>
        public static readonly DependencyProperty IdProperty =
            DependencyProperty.Register("Id", typeof(Guid), typeof(MapLayer));

        /// <summary>
        /// As with any DependencyObject, SetValue checks thread access, so these setters must run
        /// on the thread that created the layer.
        /// </summary>
        public Guid Id
        {
            get { return (Guid)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(MapLayer));

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public static readonly DependencyProperty IconUriProperty =
            DependencyProperty.Register("IconUri", typeof(MapIcon), typeof(MapLayer));


        public MapIcon IconUri
        {
            get { return (MapIcon)GetValue(IconUriProperty); }
            set { SetValue(IconUriProperty, value); }
        }

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(MapLayer));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Plain auto-properties such as this one raise no property change, unlike the dependency
        /// properties above.
        /// </summary>
        public Guid FileCacheId { get; set; }

        /// <summary>
        /// Each get wraps the live list in a new ReadOnlyCollection, so later Add or ClearAll calls
        /// show through a wrapper taken earlier, and writing through it throws
        /// NotSupportedException.
        /// </summary>
        public IList<MapSymbol> MapSymbols
        {
            get { return new ReadOnlyCollection<MapSymbol>(m_mapSymbols); }
        }
        
        public IList<MapLine> MapLines
        {
            get { return new ReadOnlyCollection<MapLine>(m_mapLines); }
        }

        public IList<MapPolygon> MapPolygons
        {
            get { return new ReadOnlyCollection<MapPolygon>(m_mapPolygons); }
        }

        /// <summary>
        /// Readonly, so the list instances are never replaced and the wrappers handed out stay
        /// bound to them.
        /// </summary>
        private readonly List<MapSymbol> m_mapSymbols = new List<MapSymbol>();
        private readonly List<MapLine> m_mapLines = new List<MapLine>();
        private readonly List<MapPolygon> m_mapPolygons = new List<MapPolygon>();

        public bool IsRefreshable { get; set; }

        /// <summary>
        /// Stored without any range or unit check, so zero or negative values pass through
        /// unchanged.
        /// </summary>
        public int RefreshInterval { get; set; }

        public string Url { get; set; }

        public Guid FolderId { get; set; }

        public MapLayer()
        {
        }

        /// <summary>
        /// A shallow copy: the three lists are new, so adding to the copy leaves the reference
        /// unchanged, but the item objects and the icon are shared. A null reference throws
        /// NullReferenceException.
        /// </summary>
        public MapLayer(MapLayer reference)
        {
            Id = reference.Id;
            Name = reference.Name;
            IsActive = reference.IsActive;
            IconUri = reference.IconUri;
            FileCacheId = reference.FileCacheId;
            IsRefreshable = reference.IsRefreshable;
            RefreshInterval = reference.RefreshInterval;
            Url = reference.Url;
            FolderId = reference.FolderId;

            foreach (MapSymbol mapSymbol in reference.MapSymbols)
                m_mapSymbols.Add(mapSymbol);

            foreach (MapLine mapLine in reference.MapLines)
                m_mapLines.Add(mapLine);

            foreach (MapPolygon mapPolygon in reference.MapPolygons)
                m_mapPolygons.Add(mapPolygon);
        }

        /// <summary>
        /// Only the content is removed, and the settings stay as they are.
        /// </summary>
        public void ClearAll()
        {
            m_mapLines.Clear();
            m_mapPolygons.Clear();
            m_mapSymbols.Clear();
        }

        /// <summary>
        /// No null or duplicate check, so adding the same symbol twice stores it twice, in
        /// insertion order.
        /// </summary>
        public void Add(MapSymbol symbol)
        {
            m_mapSymbols.Add(symbol);
        }

        public void Add(MapLine line)
        {
            m_mapLines.Add(line);
        }

        public void Add(MapPolygon polygon)
        {
            m_mapPolygons.Add(polygon);
        }

        /// <summary>
        /// Items are converted in collection order. If any of the three XML collections is null,
        /// its foreach throws NullReferenceException.
        /// </summary>
        public static MapLayer FromXml(XmlMapLayerConfiguration xmlLayer)
        {
            var mapLayer = new MapLayer();
            mapLayer.Id = xmlLayer.Id;
            mapLayer.Name = xmlLayer.Name;
            mapLayer.IsActive = xmlLayer.IsActive;
            mapLayer.IconUri = MapIcon.FromXml(xmlLayer.IconUri);
            mapLayer.FileCacheId = xmlLayer.FileCacheId;
            mapLayer.IsRefreshable = xmlLayer.IsRefreshable;
            mapLayer.RefreshInterval = xmlLayer.RefreshInterval;
            mapLayer.Url = xmlLayer.Url;
            mapLayer.FolderId = xmlLayer.FolderId;

            foreach (var xmlSymbol in xmlLayer.MapSymbols)
                mapLayer.m_mapSymbols.Add(MapSymbol.FromXml(xmlSymbol));

            foreach (var xmlLine in xmlLayer.MapLines)
                mapLayer.m_mapLines.Add(MapLine.FromXml(xmlLine));

            foreach (var xmlPolygon in xmlLayer.MapPolygons)
                mapLayer.m_mapPolygons.Add(MapPolygon.FromXml(xmlPolygon));

            return mapLayer;
        }

        /// <summary>
        /// Reads through the read-only wrappers and appends to the new configuration's collections
        /// in the same order, so FromXml on the result rebuilds the lists in matching order.
        /// </summary>
        public static XmlMapLayerConfiguration ToXml(MapLayer mapLayer)
        {
            var xmlLayer = new XmlMapLayerConfiguration();
            xmlLayer.Id = mapLayer.Id;
            xmlLayer.Name = mapLayer.Name;
            xmlLayer.IsActive = mapLayer.IsActive;
            xmlLayer.IconUri = MapIcon.ToXml(mapLayer.IconUri);
            xmlLayer.FileCacheId = mapLayer.FileCacheId;
            xmlLayer.IsRefreshable = mapLayer.IsRefreshable;
            xmlLayer.RefreshInterval = mapLayer.RefreshInterval;
            xmlLayer.Url = mapLayer.Url;
            xmlLayer.FolderId = mapLayer.FolderId;

            foreach (var mapSymbol in mapLayer.MapSymbols)
                xmlLayer.MapSymbols.Add(MapSymbol.ToXml(mapSymbol));

            foreach (var mapline in mapLayer.MapLines)
                xmlLayer.MapLines.Add(MapLine.ToXml(mapline));

            foreach (var mappolygon in mapLayer.MapPolygons)
                xmlLayer.MapPolygons.Add(MapPolygon.ToXml(mappolygon));

            return xmlLayer;
        }
    }
}
