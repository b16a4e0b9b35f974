using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Offers common methods that help with AutoCad.
    /// </summary>
    public static class AutoCadHelper
    {
        private static ILogger m_logger;

        /// <summary>
        /// Entity types that refuse to connect dynamically to AutoCad layers.
        /// </summary>
        private static readonly EntityTypeCollection s_unsupportedAutoCadEntityTypes;

        static AutoCadHelper()
        {
            // Entity types removed from the factory's supported set in
            // GetSupportedAutoCadEntityTypes.
            s_unsupportedAutoCadEntityTypes = new EntityTypeCollection(new List<EntityType>
            {
                EntityType.VideoUnit,
                EntityType.ArchivingSchedule,
                EntityType.MotionDetectionSchedule
            });

            m_logger = GlobalLogManager.GetClassLogger(typeof(AutoCadHelper));
        }

        /// <summary>
        /// Transform a CAD position into a coordinate.
        /// </summary>
        /// <param name="position">The CAD position to convert.</param>
        /// <param name="info">CAD info needed for the calculation.</param>
        /// <returns>The position in coordinate.</returns>
        public static Coordinate CadLogicalToCoordinate(Point position, AutoCadProjectionInfo info)
        {
            // Callers of this overload do not get the crop flag; it is discarded.
            bool isWallCropped = false;

            return CadPointToCoordinate(position, info, ref isWallCropped);
        }

        /// <summary>
        /// Transform a CAD position into a coordinate.
        /// </summary>
        /// <param name="position">The CAD position to convert.</param>
        /// <param name="isWallCropped">Indicates if the point is out of bounds.</param>
        /// <param name="info">CAD info needed for the calculation.</param>
        /// <returns>The position in coordinate.</returns>
        public static Coordinate CadPointToCoordinate(Point position, AutoCadProjectionInfo info, ref bool isWallCropped)
        {
            Point newPosition = new Point(position.X, position.Y);

            // Positions are in normalized 0..1 image space, so (0.5, 0.5) is the image centre. A
            // zero angle skips the matrix work.
            if (info.Rotation != 0)
            {
                newPosition = RotatePoint(newPosition, new Point(0.5, 0.5), info.Rotation);
            }

            if (info.IsMapCropped)
            {
                // Maps the crop box onto 0..1. For example, with Left 0.2 and a ratio of 2 (box
                // width 0.5), x = 0.45 becomes (0.45 - 0.2) * 2 = 0.5.
                newPosition.X -= info.CropBox.Left;
                newPosition.Y -= info.CropBox.Top;
                newPosition.X *= info.CropRatioX;
                newPosition.Y *= info.CropRatioY;

                // The flag is only ever cleared here, never set. The caller seeds it, and a single
                // point strictly inside the box keeps the whole wall. Points exactly on an edge do
                // not count.
                if (newPosition.X > 0 && newPosition.X < 1 && newPosition.Y > 0 && newPosition.Y < 1)
                {
                    isWallCropped = false;
                }
            }

            // Shrinks the image and centres it. With ImageRatioX = 0.8, x becomes x * 0.8 + 0.1,
            // so 0 maps to 0.1 and 1 maps to 0.9.
            newPosition.X *= info.ImageRatioX;
            newPosition.Y *= info.ImageRatioY;
            newPosition.X += (1.0 - info.ImageRatioX) / 2.0;
            newPosition.Y += (1.0 - info.ImageRatioY) / 2.0;
            // Normalized position goes to pixels first, and only pixels go to geographic
            // coordinates.
            newPosition = info.MapEngine.LogicalToPixel(newPosition);

            return info.MapEngine.PixelToCoordinate(newPosition);
        }

        /// <summary>
        /// Create a new MapObject from its entity type, and set initial parameters.
        /// </summary>
        /// <returns>The mapObject.</returns>
        public static Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject CreateEntityMapObject(IWorkspace workspace, EntityTypeData entityType, Guid entity, double latitude, double longitude, Guid mapId, bool isGeolocalized)
        {
            Lantedor.Platform.Interfaces.Maps.IMapObject mapObject = MapObjectFactory.CreateMapObject(entityType.Type, entityType.SubType);

            // A null factory result means the type has no map object. With a null workspace, a
            // non-null object is still returned, just without any of these settings.
            if (mapObject != null && workspace != null)
            {
                mapObject.SetInitialParameters(mapObject.Guid, mapId);

                mapObject.Initialize(workspace, null);

                if (!isGeolocalized)
                {
                    // A relative size of 30 is given only when the map is not geolocalized.
                    mapObject.RelativeWidth = 30;
                    mapObject.RelativeHeight = 30;
                }

                mapObject.Latitude = latitude;
                mapObject.Longitude = longitude;
                mapObject.Link = entity;
                // Serialized last so that Data captures the position and link set just above.
                mapObject.Data = mapObject.Serialize(mapId);
            }
            else
            {
                m_logger?.TraceDebug($"Failed to create map object of type {entityType.Type}");
            }

            return mapObject as Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject;
        }

        /// <summary>
        /// Projects each stored wall into a polyline of (longitude, latitude) points on the thread
        /// pool. Walls left outside a cropped map are dropped.
        /// </summary>
        public static async Task<List<List<Point>>> GetWallsAsync(IMapEngine currentMapEngine, IBOMap map)
        {
            // Not creating new MapEngine because GMapView is already heavy and the current one has the warming effect of being already loaded with the correct provider
            return await Task.Run(() =>
            {
                var xmlMapWallInfo = map.WallInfo;
                var projectionInfo = new AutoCadProjectionInfo(currentMapEngine, map.Crop, map.Rotation, xmlMapWallInfo.ImageRatio);
                var walls = new List<List<Point>>();

                foreach (var wall in xmlMapWallInfo.Walls)
                {
                    // Empty walls are skipped rather than returned as empty polylines.
                    if (wall.Count > 0)
                    {
                        // On a cropped map a wall starts out as cropped and stays so unless one of
                        // its points lands inside the crop box. On an uncropped map every wall is
                        // kept.
                        var isWallCropped = projectionInfo.IsMapCropped;
                        var newWall = new List<Point>();

                        foreach (var point in wall)
                        {
                            var coordinate = CadPointToCoordinate(point, projectionInfo, ref isWallCropped);

                            // X holds the longitude and Y the latitude, the reverse of the
                            // Coordinate argument order.
                            newWall.Add(new Point(coordinate.Longitude, coordinate.Latitude));
                        }

                        if (!isWallCropped)
                        {
                            walls.Add(newWall);
                        }
                    }
                }

                return walls;
            });
        }

        /// <summary>
        /// Find all entities in the directory that match the given entities (from AutoCad) (names + type).
        /// </summary>
        /// <param name="proxy">Datastore proxy to use.</param>
        /// <param name="entities">List of entities to look for.</param>
        /// <returns>The list of entities.</returns>
        public static List<IBOEntity> GetEntitiesFromCad(IDatastoreProxy proxy, List<ICadEntity> entities)
        {
            // Step 1 reorganize the data
            var namesDictionary = new Dictionary<EntityType, List<string>>();

            // Names are grouped by type; duplicate names stay in each list. Group keys are unique,
            // so Add cannot collide. An empty input yields an empty result.
            foreach (var entityGroup in entities.GroupBy(e => e.EntityType.Type))
            {
                namesDictionary.Add(entityGroup.Key, entityGroup.Select(e => e.Name).ToList());
            }

            // Then call the generic methods
            return GetEntitiesFromCad(proxy, namesDictionary);
        }

        /// <summary>
        /// Find all entities in the directory that match the given entities (from AutoCad) (names + type).
        /// </summary>
        /// <param name="proxy">Datastore proxy to use.</param>
        /// <param name="namesDictionary">Dictionary of entities's type and names to look for.</param>
        /// <returns>The list of entities.</returns>
        public static List<IBOEntity> GetEntitiesFromCad(IDatastoreProxy proxy, Dictionary<EntityType, List<string>> namesDictionary)
        {
            // Use the names to search for the guids
            var entityQuery = new EntityGuidQuery();
            List<Guid> results = null;
            var entitiesFound = new List<IBOEntity>();

            foreach (var idsPerType in namesDictionary)
            {
                // A null result from the name lookup simply contributes nothing for that type.
                List<Guid> entityGuids = proxy.EntityManager.GetEntitiesUsingNames(idsPerType.Value, idsPerType.Key);

                if (entityGuids != null)
                {
                    foreach (var entityGuid in entityGuids)
                    {
                        entityQuery.AddQuery(new EntityGuidQueryData(entityGuid, idsPerType.Key));
                    }
                }
            }

            // No query is sent when no name matched, and the method returns an empty list.
            if (entityQuery.QueryData.Count > 0)
            {
                var entityQueryResult = proxy.EntityManager.ExecuteEntityQuery(entityQuery);

                if (entityQueryResult.Successful)
                {
                    results = proxy.EntityManager.ExecuteEntityQuery(entityQuery).Results;
                }
                else
                {
                    m_logger?.TraceDebug("Unable to get entities using names: " + entityQueryResult.Error);
                }
            }
            else
            {
                m_logger?.TraceDebug("No entities found from the AutoCad file");
            }

            // Fetch the entities using their guid
            if (results != null)
            {
                foreach (var result in results)
                {
                    var entity = proxy.EntityManager.GetEntity<IBOEntity>(result);

                    // Guids that no longer resolve to an entity are skipped.
                    if (entity != null)
                    {
                        entitiesFound.Add(entity);
                    }
                }
            }

            return entitiesFound;
        }

        /// <summary>
        /// Gets the supported Autocad entity's types (depends on <see cref="MapObjectFactory"/> and <see cref="GetSupportedAutoCadEntityTypes"/>).
        /// </summary>
        /// <returns>The supported entity types.</returns>
        public static IEntityTypeCollection GetSupportedAutoCadEntityTypes()
        {
            var supportedEntityTypes = MapObjectFactory.GetSupportedEntityTypes();

            foreach (var entityType in s_unsupportedAutoCadEntityTypes)
            {
                supportedEntityTypes.Remove(entityType);
            }

            return supportedEntityTypes;
        }

        /// <summary>
        /// Rotate the given <paramref name="pointToRotate"/> around the <paramref name="centerPoint"/> by <paramref name="angle"/> degrees.
        /// </summary>
        /// <param name="pointToRotate">The point to rotate.</param>
        /// <param name="centerPoint">The rotation pivot.</param>
        /// <param name="angle">Angle in degrees.</param>
        /// <returns>The new rotated point.</returns>
        public static Point RotatePoint(Point pointToRotate, Point centerPoint, double angle)
        {
            // WPF's Matrix takes degrees. Around (0.5, 0.5), 90 degrees turns (1, 0.5) into (0.5,
            // 1), which is clockwise on screen because y points down.
            Matrix matrix = Matrix.Identity;
            matrix.RotateAt(angle, centerPoint.X, centerPoint.Y);

            return pointToRotate * matrix;
        }
    }
}
