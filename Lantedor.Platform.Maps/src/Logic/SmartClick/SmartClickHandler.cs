/*
 * Decides which cameras should react to a click on a map and works out where they should point.
 * Each candidate camera goes through the same filters in order. It is skipped when the user lacks
 * the basic PTZ privilege, when it is offline or out of range, when a fixed camera's view cone
 * misses the click, or when a blocking shape stands between it and the click. The first two
 * OnSmartClick overloads work with views in screen pixels through a map engine, and the workspace
 * overload also routes the chosen entities to a display tile. The overload taking IMapObject works
 * on plain geographic coordinates and returns computed pan, tilt and zoom values instead of
 * notifying the items.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Utils;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace;
using Lantedor.Workspace.Monitors;
using Microsoft.SqlServer.Types;

namespace Lantedor.Platform.Maps.Logic.SmartClick
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    public static class SmartClickHandler
    {
        /// <summary>
        /// Runs the view-based selection with the workspace's proxy, then asks the map host to show
        /// the selected entities; the display result is ignored, and the selected ids are returned
        /// either way.
        /// </summary>
        public static System.Collections.Generic.HashSet<Guid> OnSmartClick(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, System.Collections.Generic.IEnumerable<IMapObjectView> mapObjects, SmartClickPosition clickPosition, IBOMap map, Lantedor.Mapping.Interface.IMapEngine mapEngine, IMapHost mapHost)
        {
            HashSet<Guid> ids = OnSmartClick(workspace.Proxy, mapObjects, clickPosition, map, mapEngine);
            DisplayEntitiesInTile(workspace, mapHost, ids.ToList());
            return ids;
        }

        /// <summary>
        /// Returns the entity ids of the field-of-view items that accepted the click; an empty set
        /// means nothing qualified or an input was missing.
        /// </summary>
        public static HashSet<Guid> OnSmartClick(IDatastoreProxy proxy, IEnumerable<IMapObjectView> mapObjects, SmartClickPosition clickPosition, IBOMap map, IMapEngine mapEngine)
        {
            HashSet<Guid> smartClickedIds = new HashSet<Guid>();

            // A null proxy skips the privilege check entirely, and later entity lookups are
            // skipped too.
            if (proxy != null)
            {
                if (proxy.SecurityManager.IsPrivilegeGranted(Privilege.BasicPtzOperations) == false)
                {
                    return smartClickedIds;
                }
            }

            // The click, map and engine are all dereferenced below, so any missing one yields an
            // empty result rather than an exception.
            if (mapObjects == null || clickPosition == null || map == null || mapEngine == null)
            {
                return smartClickedIds;
            }

            // The click arrives in pixels; it is converted once so that range and angle tests can
            // use map coordinates.
            Coordinate click = mapEngine.PixelToCoordinate(new Point(clickPosition.X, clickPosition.Y));
            var isGeoLocalized = mapEngine.IsGeoLocalized;

            List<ISmartClickCapable> fovItems = mapObjects.OfType<ISmartClickCapable>().ToList();
            // Only shapes flagged to block the field of view are considered as obstacles.
            List<ShapeItem> blockingItems = mapObjects.OfType<ShapeItem>().Where(x => x.BlockFieldOfView).ToList();

            foreach (ISmartClickCapable smartClickable in fovItems)
            {
                // Smart-click items that are not FieldOfViewMapItem instances pass through the
                // loop without any effect.
                FieldOfViewMapItem fovItem = smartClickable as FieldOfViewMapItem;

                if (fovItem != null)
                {
                    bool isOnline = fovItem.IsOnline;
                    IBOEntity entity = proxy != null ? proxy.EntityManager.GetEntity<IBOEntity>(fovItem.EntityId) : null;

                    if (entity != null)
                    {
                        // An entity whose owner's master role is Communicator counts as online
                        // even when the item itself reports offline.
                        isOnline = isOnline || entity.Owners.MasterRoleType == ExternalSystemType.Communicator;
                    }

                    if (!isOnline)
                    {
                        continue;
                    }

                    SmartClickInformations smartClickInformations = smartClickable.GetSmartClickInformations();

                    if (!smartClickInformations.IsFieldOfViewAvailable || !ItemIsInRange(new Coordinate(smartClickInformations.Latitude, smartClickInformations.Longitude), click, smartClickInformations.DetectionRadius, map, mapEngine))
                    {
                        continue;
                    }

                    // Items that can rotate skip the cone test, since they can turn toward the
                    // click; only fixed items must already face it.
                    if (!smartClickInformations.CanRotate && !ClickIsWithinFOV(smartClickInformations, click, isGeoLocalized))
                    {
                        continue;
                    }

                    if (AreBlockingItemsBetweenItemAndClick(smartClickInformations, clickPosition, blockingItems, mapEngine))
                    {
                        continue;
                    }

                    // The item is told about the click in pixel terms before its id is recorded,
                    // so every id in the result belongs to a notified item.
                    smartClickable.OnSmartClick(clickPosition);
                    smartClickedIds.Add(fovItem.EntityId);
                }

            }

            return smartClickedIds;
        }

        /// <summary>
        /// Geographic variant: returns each qualifying camera paired with the absolute pan, tilt
        /// and zoom needed to aim it at the click, without notifying the camera.
        /// </summary>
        public static List<Tuple<MOFieldOfViewEntity, PtzValues>> OnSmartClick(
                                                                               IDatastoreProxy proxy,
                                                                               IList<IMapObject> mapObjects,
                                                                               Coordinate clickPosition)
        {
            var result = new List<Tuple<MOFieldOfViewEntity, PtzValues>>();

            if (proxy != null)
            {
                if (proxy.SecurityManager.IsPrivilegeGranted(Privilege.BasicPtzOperations) == false)
                {
                    return result;
                }
            }

            if (mapObjects == null || clickPosition == null)
            {
                return result;
            }

            List<MOShape> blockingItems = mapObjects.OfType<MOShape>().Where(x => x.BlockFieldOfView).ToList();

            foreach (IMapObject mapObject in mapObjects)
            {
                MOCamera item = mapObject as MOCamera;

                if (item != null)
                {
                    // Cameras without a Link value are not candidates.
                    if (!mapObject.Link.HasValue)
                    {
                        continue;
                    }

                    Coordinate location = new Coordinate(item.Latitude, item.Longitude);
                    // The fifth argument is passed as the literal true for every camera built
                    // here.
                    SmartClickInformations smartClickInformations = new SmartClickInformations(item.Latitude, item.Longitude, item.Altitude, item.MaxDistance, true, item.Offset, item.AngleOfView, item.ShowFieldOfView);

                    // Uses the plain metre-distance range check, because this overload has no map
                    // engine.
                    if (!smartClickInformations.IsFieldOfViewAvailable || !ItemIsInRange(new Coordinate(smartClickInformations.Latitude, smartClickInformations.Longitude), clickPosition, smartClickInformations.DetectionRadius))
                    {
                        continue;
                    }

                    if (!smartClickInformations.CanRotate && !ClickIsWithinFOV(smartClickInformations, location, true))
                    {
                        continue;
                    }

                    if (AreBlockingItemsBetweenItemAndClick(location,
                                                            item.Altitude,
                                                            clickPosition,
                                                            blockingItems))
                    {
                        continue;
                    }

                    // PTZ values are computed only after all filters pass, so the result never
                    // holds a camera that was filtered out.
                    PtzValues ptzValues = ComputeNewAbsolutePosition(item, clickPosition);
                    result.Add(new Tuple<MOFieldOfViewEntity, PtzValues>(item, ptzValues));
                }

            }

            return result;
        }

        /// <summary>
        /// Pixel-space obstacle test: checks whether the straight line from the item to the click
        /// crosses any edge of a blocking shape, then resolves the hit with altitude rules. It
        /// returns true as soon as a shape is found to block.
        /// </summary>
        private static bool AreBlockingItemsBetweenItemAndClick(SmartClickInformations infos, SmartClickPosition clickPosition, IEnumerable<ShapeItem> blockingItems, IMapEngine mapEngine)
        {
            // A failed pixel conversion gives the default point rather than throwing.
            Point fovPoint = mapEngine.CoordinateToPixel(new Coordinate(infos.Latitude, infos.Longitude)).GetValueOrDefault();
            Point clickPoint = new Point(clickPosition.X, clickPosition.Y);
            Segment itemToClickSegment = new Segment(fovPoint, clickPoint);

            foreach (ShapeItem item in blockingItems.OrderByDescending(item => item.Altitude)) // the highest item takes precedence
            {
                Point itemPoint = mapEngine.CoordinateToPixel(new Coordinate(item.Latitude, item.Longitude)).GetValueOrDefault();

                // Walks every edge of the shape; edge i runs from point i to the next point.
                for (int i = 0; i < item.Points.Count; i++)
                {
                    // A polyline is open, so its closing edge from the last point back to the
                    // first is skipped.
                    if (i == item.Points.Count - 1 && item is PolygonShapeItem && ((PolygonShapeItem)item).IsPolyline)
                        break;

                    var point = item.Points[i];
                    var point1 = i.Equals(item.Points.Count - 1) ? item.Points[0] : item.Points[i + 1];
                    // Shape points hold longitude in X and latitude in Y, hence the swapped order
                    // when building the coordinate.
                    Point geoPoint = mapEngine.CoordinateToPixel(new Coordinate(point.Y, point.X)).GetValueOrDefault();
                    Point geoPoint1 = mapEngine.CoordinateToPixel(new Coordinate(point1.Y, point1.X)).GetValueOrDefault();
                    // Both edge ends are rotated around the shape's centre pixel by its rotation,
                    // so the edge matches what is drawn.
                    Point rotatedCorner = GeoTools.GetRotatedPoint(geoPoint, itemPoint, item.Rotation);
                    Point rotatedCorner1 = GeoTools.GetRotatedPoint(geoPoint1, itemPoint, item.Rotation);
                    Segment segment = new Segment(new Point(rotatedCorner.X, rotatedCorner.Y), new Point(rotatedCorner1.X, rotatedCorner1.Y));
                    // If there's an intersection between the FOV and the click and the item
                    if (itemToClickSegment.GetIntersectionPoint(segment, out Point intersectionPoint))
                    {
                        // start by simulating the item on the ground
                        double itemAltitude = item.Altitude;
                        // The camera starts at its own altitude; the branch below may replace both
                        // heights with simulated ones.
                        double fovAltitude = infos.Altitude;
                        // store mouse over value in variable, so we do the expensive (STContains) operation as rarely as possible
                        bool isMouseOver = false;
                        // if the simulated altitude of the item is below the original one, BlockFieldOfViewUsingAltitude needs to enabled to use it (since it is false by default)
                        bool doesMapObjetBlockFOV = !item.BlockFieldOfViewUsingAltitude || item.Altitude >= infos.Altitude;

                        // When the shape blocks, both heights are lifted near the 400 maximum,
                        // with the shape one unit under the camera, so the side-view test below
                        // decides by geometry alone.
                        if (doesMapObjetBlockFOV)
                        {
                            fovAltitude = 400; // camera at default and internal_default_camera is max altitude
                            itemAltitude = fovAltitude - 1;
                            SqlGeometry dbGeoMetry = item.GetDbGeoMetry(true); // uses mapobject altitude

                            if (dbGeoMetry != null)
                            {
                                // Forces a dot decimal separator so the WKT text parses the same
                                // under any culture.
                                var numberDecimalSeparator = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };
                                // Builds a WKT point from the camera's pixel position with SRID
                                // 4326 and tests whether the shape's geometry contains it.
                                var geo = SqlGeometry.STPointFromText(new System.Data.SqlTypes.SqlChars(new System.Data.SqlTypes.SqlString("POINT(" + fovPoint.X.ToString(numberDecimalSeparator) + " " + fovPoint.Y.ToString(numberDecimalSeparator) + ")")), 4326);
                                isMouseOver = dbGeoMetry.STContains(geo).Value;
                            }
                        }

                        // If the item blocks and does NOT contain the camera, return true
                        // meaning a blocking item was found
                        if (doesMapObjetBlockFOV && isMouseOver == false)
                        {
                            // A blocking shape that does not contain the camera blocks outright,
                            // and the remaining edges and shapes are not examined.
                            return true;
                        }

                        // the item is lower than the camera, so it does not block this FOV
                        if (isMouseOver == false && item.Shape.IsMouseOver && itemAltitude < fovAltitude)
                        {
                            // Returning false here ends the whole search, so lower-priority shapes
                            // are never checked.
                            return false;
                        }

                        // update the new height by the simulated height of blocking objects
                        fovPoint = new Point(fovPoint.X, fovAltitude);
                        // Side-view check: X keeps the horizontal pixel position and Y becomes
                        // height; the sight line runs from the camera at its height down to the
                        // click at ground level.
                        Segment camereaToTopSegment = new Segment(fovPoint, new Point(clickPoint.X, 0));
                        // The obstacle becomes a vertical segment at the crossing point, from the
                        // ground up to the shape's height.
                        segment = new Segment(new Point(intersectionPoint.X, 0), new Point(intersectionPoint.X, itemAltitude));

                        // For example, with the camera at (0,400), the click at (10,0) and a
                        // crossing at X=5, the sight line is at height 200 there, below the wall
                        // top of 399, so the shape blocks.
                        if (camereaToTopSegment.Intersects(segment))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Geographic counterpart of the pixel test: the camera, the click and the shape corners
        /// all stay in degrees, and no map engine is needed.
        /// </summary>
        private static bool AreBlockingItemsBetweenItemAndClick(Coordinate location, double altitude, Coordinate clickPosition, IEnumerable<MOShape> blockingItems)
        {
            Point fovPoint = new Point(location.Longitude, location.Latitude);
            Point clickPoint = new Point(clickPosition.Longitude, clickPosition.Latitude);
            Segment itemToClickSegment = new Segment(fovPoint, clickPoint);

            foreach (MOShape item in blockingItems.OrderByDescending(item => item.Altitude)) // the highest item takes precedence
            {
                // In this overload the centre, the corners and the camera all use
                // (X = longitude, Y = latitude). Rotation pivots on the centre.
                Point itemPoint = new Point(item.Longitude, item.Latitude);

                for (int i = 0; i < item.Points.Count; i++)
                {
                    if (i == item.Points.Count - 1 && item is MOPolygon && ((MOPolygon)item).IsPolyline)
                        break;

                    Point point = item.Points[i];
                    var point1 = i.Equals(item.Points.Count - 1) ? item.Points[0] : item.Points[i + 1];
                    Point geoPoint = point;
                    Point geoPoint1 = point1;
                    Point rotatedCorner = GeoTools.GetRotatedPoint(geoPoint, itemPoint, item.Rotation);
                    Point rotatedCorner1 = GeoTools.GetRotatedPoint(geoPoint1, itemPoint, item.Rotation);
                    Segment segment = new Segment(new Point(rotatedCorner.X, rotatedCorner.Y), new Point(rotatedCorner1.X, rotatedCorner1.Y));

                    // If there's an intersection between the FOV and the click and the item
                    if (itemToClickSegment.GetIntersectionPoint(segment, out Point intersectionPoint))
                    {
                        // start by simulating the item on the ground
                        double itemAltitude = item.Altitude;
                        double fovAltitude = altitude;
                        // store mouse over value in variable, so we do the expensive (STContains) operation as rarely as possible
                        bool isMouseOver = false;
                        // if the simulated altitude of the item is below the original one, BlockFieldOfViewUsingAltitude needs to enabled to use it (since it is false by default)
                        bool doesMapObjetBlockFOV = !item.BlockFieldOfViewUsingAltitude || item.Altitude >= altitude;

                        if (doesMapObjetBlockFOV)
                        {
                            fovAltitude = 400; // camera at default and internal_default_camera is max altitude
                            itemAltitude = fovAltitude - 1;
                            // The containment test uses GeoTools.Intersects on the corner list
                            // instead of a SQL geometry.
                            isMouseOver = GeoTools.Intersects(item.Points, fovPoint);
                        }

                        // If the item blocks and does NOT contain the camera, return true
                        // meaning a blocking item was found
                        if (doesMapObjetBlockFOV && isMouseOver == false)
                        {
                            return true;
                        }

                        // the item is lower than the camera, so it does not block this FOV
                        if (isMouseOver == false && itemAltitude < fovAltitude)
                        {
                            return false;
                        }

                        // update the new height by the simulated height of blocking objects
                        fovPoint = new Point(fovPoint.X, fovAltitude);
                        Segment camereaToTopSegment = new Segment(fovPoint, new Point(clickPoint.X, 0));
                        segment = new Segment(new Point(intersectionPoint.X, 0), new Point(intersectionPoint.X, itemAltitude));

                        if (camereaToTopSegment.Intersects(segment))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the line from the item to the click falls within half the horizontal field of
        /// view of the item's facing angle, widened by a buffer.
        /// </summary>
        private static bool ClickIsWithinFOV(SmartClickInformations infos, Coordinate clickCoordinates, bool isGeoLocalized)
        {
            Point start;
            Point end;
            double bufferDegrees;
            Segment clickToFovLine;
            if (isGeoLocalized)
            {
                start = GeoTools.GeographicToLogical(infos.Latitude, infos.Longitude);
                end = GeoTools.GeographicToLogical(clickCoordinates.Latitude, clickCoordinates.Longitude);
                // Both Y values are negated before the line's angle is measured.
                start.Y = -start.Y;
                end.Y = -end.Y;
                bufferDegrees = 0;
                clickToFovLine = new Segment(start, end);
            }
            else
            {
                start = new Point(infos.Longitude, infos.Latitude);
                end = new Point(clickCoordinates.Longitude, clickCoordinates.Latitude);
                // Non-geolocalised maps widen the cone by a seventh of the field of view; for
                // example, HFov 70 gives a 10-degree buffer and a tolerance of ±45.
                bufferDegrees = infos.HFov / 7;
                clickToFovLine = new Segment(start, end);
            }

            double fovLineAngle = clickToFovLine.GetRotationFromVerticalAxis();
            // Example: Angle 90 and line angle 100 give |90-100+180| % 360 - 180 = -10, which lies
            // inside ±30 for an HFov of 60.
            double angleDeviation = Math.Abs(infos.Angle - fovLineAngle + 180) % 360 - 180;
            return angleDeviation >= -(infos.HFov / 2 + bufferDegrees) && angleDeviation <= infos.HFov / 2 + bufferDegrees;
        }

        /// <summary>
        /// Uses the engine-based range test when the map has a positive scale factor, and the metre
        /// distance otherwise; map must not be null.
        /// </summary>
        private static bool ItemIsInRange(Coordinate coord1, Coordinate coord2, double maxDistance, IBOMap map, IMapEngine mapEngine)
        {
            if (mapEngine != null && map.ScaleFactor > 0)
            {
                return GeoTools.IsCoordinateInRange(coord1, coord2, maxDistance, mapEngine);
            }
            else
            {
                return ItemIsInRange(coord1, coord2, maxDistance);
            }
        }

        private static bool ItemIsInRange(Coordinate coord1, Coordinate coord2, double maxDistance)
        {
            var distance = GeoTools.GetDistanceInMeters(coord1.Latitude, coord1.Longitude, coord2.Latitude, coord2.Longitude);
            // The boundary is inclusive: a click exactly at maxDistance is in range.
            return distance <= maxDistance;
        }

        /// <summary>
        /// Routes the entities to a display tile; returns true only when the map host was asked to
        /// display them.
        /// </summary>
        private static bool DisplayEntitiesInTile(IWorkspace workspace, IMapHost mapHost, IList<Guid> entities)
        {
            if (workspace == null || mapHost == null || entities == null || entities.Count == 0)
            {
                return false;
            }

            // Alarms/events or multimonitor mode logic
            if (workspace.IsMultipleMonitor && workspace.Monitors.Count(workspace.IsFullscreenSupported) > 1)
            {
                mapHost.DisplayEntities(entities);
                return true;
            }

            // Not multimonitor
            IMonitor monitor = workspace.ActiveMonitor;
            if (monitor != null)
            {
                if (monitor.ActivePage is IMapPage)
                {
                    // Active page types other than map or monitor pages also end in false below.
                    return false; // active page is the active map
                }
                else if (monitor.ActivePage is IMonitorPage)
                {
                    IMappingPage mappingPage = workspace.ActiveMonitor.ActivePage as IMappingPage;
                    if (mappingPage != null && mappingPage.CanvasMode == CanvasMode.Design)
                    {
                        return false; // active page is the active map
                    }
                    // Shows the entities on the active monitor, identified by its logical id.
                    mapHost.DisplayEntities(entities, monitor.LogicalId);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Computes absolute pan, tilt and zoom that point the camera at a geographic location.
        /// </summary>
        internal static PtzValues ComputeNewAbsolutePosition(MOFieldOfViewEntity fovEntity, Coordinate location)
        {
            // First lets compute the pan
            double brng = GeoTools.GetBearingInDegrees(fovEntity.Latitude, fovEntity.Longitude, location.Latitude, location.Longitude);
            double hardwareOffset = fovEntity.HardwareOffset;
            // Pan is the bearing minus the camera's offset net of its hardware offset, folded into
            // [-180,180]. For example, bearing 350 with offset 20 gives 330, which becomes -30,
            // and bearing 10 with offset 200 gives -190, which becomes 170.
            double pan = (brng - (fovEntity.Offset - hardwareOffset)) % 360;
            if (pan < -180)
            {
                pan += 360;
            }

            if (pan > 180)
            {
                pan -= 360;
            }

            double distance = GeoTools.GetDistanceInMeters(fovEntity.Latitude, fovEntity.Longitude, location.Latitude, location.Longitude);
            // Distance is capped at the camera's maximum distance, so farther clicks aim as if at
            // that limit.
            if (distance > fovEntity.MaxDistance)
            {
                distance = fovEntity.MaxDistance;
            }

            // Tilt is 90° minus atan(distance/altitude): altitude 10 at distance 10 gives 45, and
            // distance 0 gives 90. With altitude 0, any positive distance gives 0, while a
            // distance of 0 gives NaN.
            double tilt = GeoTools.ToDegree(-Math.Atan(distance / fovEntity.Altitude) + Math.PI / 2);

            // Reversed cameras take the negated tilt.
            if (fovEntity.IsReversed)
            {
                tilt *= -1;
            }

            // Zoom is passed through unchanged from the entity.
            return new PtzValues(pan, tilt, fovEntity.Zoom);
        }
    }
}
