/*
 * Reads a KML file from disk, parses it with SharpKml, and turns each placemark's polygons into
 * styled map polygons on the map of a chosen area. Initialize must supply the datastore proxy
 * before Import is called, because ImportImp reads the area and map entities through it. Import
 * checks that the file exists and parses it, then passes the Kml root to ImportImp. ImportImp
 * finds or creates a named child area for each placemark, links its polygons to that area, tracks
 * a running bounding box and commits through UpdateDS. The ids of the new polygons and the overall
 * bounds come back through out parameters, for selecting them and recentering the map.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Kml
{
    using Polygon = SharpKml.Dom.Polygon;
    using Kml = SharpKml.Dom.Kml;
    using Point = System.Windows.Point;
    /// <summary>
    /// Import geofences from a KML file 
    /// </summary>
    public sealed class KmlGeofencesImporter
    {
        #region Fields
        /// <summary>
        /// Created once in the constructor and used for all trace output of the import.
        /// </summary>
        private readonly ILogger m_logger;
        #endregion

        #region Properties
        /// <summary>
        /// Gets/sets the proxy
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="KmlGeofencesImporter" /> class
        /// </summary>
        public KmlGeofencesImporter()
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Initializes the instance
        /// </summary>
        /// <param name="proxy">A <see cref="IDatastoreProxy" /></param>
        public void Initialize(IDatastoreProxy proxy)
        {
            // No null check here. If Import runs without a proxy, ImportImp dereferences Proxy
            // before its try block, so the exception propagates out of Import.
            Proxy = proxy;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Imports a KML file containing an area and its geofences.
        /// </summary>
        /// <param name="filePath">Path of the file to import</param>
        /// <param name="rootAreaId">Id of the area to import into.</param>
        /// <param name="selection">Out list of the imported geofences ids. Null in case of failure.</param>
        /// <param name="viewArea">Out the view area coordinates for recentering the map to see the geofences.</param>
        /// <returns>False if failed to import.</returns>
        public bool Import(string filePath, Guid rootAreaId, out List<Guid> selection, out LatLngRectangle? viewArea)
        {
            // The outs are cleared first, so every early exit returns false with null selection
            // and null viewArea.
            var success = false;
            selection = null;
            viewArea = null;

            if (File.Exists(filePath))
            {
                // The whole file is read before parsing, and this read sits outside the try below,
                // so I/O errors propagate to the caller instead of being logged.
                var text = File.ReadAllText(filePath);

                KmlFile file = null;
                var kmlParser = new Parser();

                try
                {
                    // Malformed content throws here and is logged by the catch, which leaves file
                    // null so the check below reports it as invalid.
                    kmlParser.ParseString(text, addMissingIds: false);
                    file = KmlFile.Create(kmlParser.Root, true);
                }
                catch (Exception ex)
                {
                    LoggerExtensions.TraceError(m_logger, ex, $"Unable to read parse {filePath}.");
                }

                // Only a document whose root element is Kml is imported; any other root is
                // rejected.
                if (file != null && file.Root is Kml kml)
                {
                    success = ImportImp(rootAreaId, kml, out selection, out viewArea);
                }
                else
                {
                    LoggerExtensions.TraceError(m_logger, $"File {filePath} is not a valid Kml file.");
                }
            }
            else
            {
                LoggerExtensions.TraceError(m_logger, $"File {filePath} does not exist.");
            }

            return success;
        }
        #endregion

        #region Private Methods
        private bool ImportImp(Guid parentAreaId, Kml kml, out List<Guid> selection, out LatLngRectangle? viewArea)
        {
            var success = false;
            selection = null;
            viewArea = null;

            // Get area
            LoggerExtensions.TraceInformation(m_logger, "Retrieving map entity...");
            var area = Proxy.EntityManager.GetEntity<IBOArea>(parentAreaId);

            if (area != null)
            {
                // The map comes from the area's Map reference. Polygons are added to that map,
                // while the area only gains child areas.
                var map = Proxy.EntityManager.GetEntity<IBOMap>(area.Map);
                if (map != null)
                {
                    // From here selection is non-null. If an exception is caught below, it keeps
                    // the ids added before the failure while success stays false.
                    selection = new List<Guid>();

                    try
                    {
                        // Seeded with opposite extremes so the first vertex sets every bound. With
                        // no drawn vertices they stay at these extremes, and viewArea is left
                        // null while success is still set.
                        var minLat = double.MaxValue;
                        var minLng = double.MaxValue;
                        var maxLat = double.MinValue;
                        var maxLng = double.MinValue;

                        // The counter advances only when a name is generated. Placemarks [unnamed,
                        // "Zone A", unnamed] become "Geofence #01", "Zone A", "Geofence #02".
                        var i = 1;
                        // Flatten walks all descendants, so placemarks nested in documents or
                        // folders are included, in document order.
                        foreach (var placemark in kml.Flatten().OfType<Placemark>())
                        {
                            IBOArea geofence = null;

                            var name = placemark.Name;

                            var polygons = new List<Polygon>();


                            // Check for multiple geometry(at least 2 polygons or multiple structures in the same placemark)
                            // Set name to the current polygon in order not to loose the structures
                            var element = placemark.Geometry;

                            if (element != null && string.IsNullOrEmpty(name))
                            {
                                // A placemark without a name falls back to its geometry's Id. If
                                // that is also empty, a generated name is used below.
                                name = element.Id;
                            }

                            // Only Polygon elements are kept, including polygons nested inside a
                            // MultipleGeometry. Other geometry types add none, yet a child area is
                            // still found or created for the placemark.
                            if (element is MultipleGeometry multipleGeometry)
                            {
                                polygons.AddRange(multipleGeometry.Flatten().OfType<Polygon>());
                            }
                            else if (placemark.Geometry is Polygon singlePolygon)
                            {
                                polygons.Add(singlePolygon);
                            }

                            if (string.IsNullOrEmpty(name))
                            {
                                name = $"Geofence #{i:00}";
                                i++;
                            }

                            // Check if geofence already exists, if it does reuse the area that's already created.
                            foreach (var child in area.HierarchicalChildren)
                            {
                                // The first child whose name matches is reused. Re-importing the
                                // same file therefore reuses the areas, but new polygons are added
                                // again.
                                var childArea = Proxy.EntityManager.GetEntity<IBOArea>(child);
                                if (childArea?.Name == name)
                                {
                                    LoggerExtensions.TraceInformation(m_logger, $"Reusing previous area entity {name}...");
                                    geofence = childArea;
                                    break;
                                }
                            }

                            // Create a child area for the geofence
                            if (geofence == null)
                            {
                                LoggerExtensions.TraceInformation(m_logger, $"Creating area entity {name}...");
                                // If creation returns null, nothing is added to the area and the
                                // polygons below get no Link.
                                geofence = Proxy.EntityManager.CreateEntity<IBOArea>(EntityType.Area, true, name);

                                if (geofence != null)
                                {
                                    area.AddArea(geofence.EntityGuid);
                                }
                            }

                            // Polygons with no outer ring or fewer than three coordinates are
                            // skipped. Inner boundaries (holes) are never read.
                            foreach (var polygon in polygons.Where(p => p.OuterBoundary?.LinearRing?.Coordinates is { Count: > 2 }))
                            {
                                var mapPolygon = new MOPolygon();

                                var vertices = new List<Point>();

                                foreach (var coords in polygon.OuterBoundary.LinearRing.Coordinates)
                                {
                                    var lng = coords.Longitude;
                                    var lat = coords.Latitude;

                                    minLat = Math.Min(minLat, lat);
                                    minLng = Math.Min(minLng, lng);
                                    maxLat = Math.Max(maxLat, lat);
                                    maxLng = Math.Max(maxLng, lng);

                                    // Points store X as longitude and Y as latitude;
                                    // SetPositionAndSizeFromPoints relies on this order.
                                    vertices.Add(new Point(lng, lat));
                                }

                                mapPolygon.Points = vertices;
                                mapPolygon.BorderColor = Colors.Black;
                                mapPolygon.BorderThickness = new Thickness(1.0);
                                // An alpha of 70 out of 255 makes the fill partly transparent, so
                                // the map stays visible beneath it.
                                mapPolygon.Background = Color.FromArgb(70, 173, 216, 230);

                                if (geofence != null)
                                {
                                    mapPolygon.Link = geofence.EntityGuid;
                                }

                                // Runs before Serialize, so the position and size are already set
                                // when Data is produced.
                                SetPositionAndSizeFromPoints(mapPolygon, vertices);

                                mapPolygon.Data = mapPolygon.Serialize(map.EntityGuid);
                                map.MapObjects.Add(mapPolygon);

                                // The selection holds map object ids, not area ids.
                                selection.Add(mapPolygon.Id);
                            }
                        }

                        if (selection.Count > 0)
                        {
                            // Arguments are max lat, min lng, min lat, max lng. For vertices (lng
                            // 10, lat 45) and (lng 12, lat 47) they are 47, 10, 45, 12.
                            viewArea = new LatLngRectangle(maxLat, minLng, minLat, maxLng);
                        }

                        // Success is set even when no polygon was imported; only viewArea stays
                        // null then.
                        success = true;
                    }
                    catch (Exception ex)
                    {
                        LoggerExtensions.TraceError(m_logger, ex, $"Error occurred while importing geofences");
                    }
                    finally
                    {
                        LoggerExtensions.TraceInformation(m_logger, "Commiting transaction...");
                        // Placed in finally, so areas and polygons added before an exception are
                        // still committed. An exception from UpdateDS itself propagates.
                        Proxy.EntityManager.UpdateDS();
                    }

                    // Logged after both successful and failed imports.
                    LoggerExtensions.TraceInformation(m_logger, "Synchronization completed!");
                }
                else
                {
                    LoggerExtensions.TraceError(m_logger, "Invalid map entity.");
                }
            }
            else
            {
                LoggerExtensions.TraceError(m_logger, "Invalid area entity.");
            }

            return success;
        }

        /// <summary>
        /// Sets the object's size to the width and height of the vertices' bounding box and its
        /// position to the box center. For points (10,45) and (12,47), RelativeWidth and
        /// RelativeHeight are 2, Longitude is 11 and Latitude is 46. With fewer than two points the
        /// object is left unchanged.
        /// </summary>
        internal static void SetPositionAndSizeFromPoints(MOPolygon mapObject, List<Point> points)
        {
            if (points.Count > 1)
            {
                var minX = points.Select(p => p.X).Min();
                var maxX = points.Select(p => p.X).Max();
                var minY = points.Select(p => p.Y).Min();
                var maxY = points.Select(p => p.Y).Max();

                // Y, the latitude, is passed first, matching how the Latitude and Longitude
                // properties are read below.
                var minCoord = new Coordinate(minY, minX);
                var maxCoord = new Coordinate(maxY, maxX);

                mapObject.RelativeHeight = Math.Abs(maxCoord.Latitude - minCoord.Latitude);
                mapObject.RelativeWidth = Math.Abs(maxCoord.Longitude - minCoord.Longitude);

                // Max latitude minus half the height gives the same midpoint as min latitude plus
                // half.
                mapObject.Latitude = maxCoord.Latitude - (mapObject.RelativeHeight / 2.0);
                mapObject.Longitude = minCoord.Longitude + (mapObject.RelativeWidth / 2.0);
            }
        }
        #endregion
    }
}
