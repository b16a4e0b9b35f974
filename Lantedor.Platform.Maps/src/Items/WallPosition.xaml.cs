/*
 * Draws a wall position as a shape item built from a polyline, and persists it as a polygon map
 * object. The type id it reports follows the bound entity type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// WallPosition on a map.
    /// </summary>
    public class WallPosition : ShapeItem
    {
        #region Properties

        public override Guid Type
        {
            get
            {
                // Maps the five listed entity types to their own type ids, for example ParkingZone
                // to EntityTypeId.ParkingZone. Any other type falls back to the generic Polygon
                // id.
                switch (GetEntityType())
                {
                        case Synergis.Common.Enumerations.EntityType.Alarm:
                        return Maps.Common.EntityTypeId.Alarm;
                        case Synergis.Common.Enumerations.EntityType.Area:
                        return Maps.Common.EntityTypeId.Area;
                        case Synergis.Common.Enumerations.EntityType.IntrusionArea:
                        return Maps.Common.EntityTypeId.IntrusionArea;
                        case Synergis.Common.Enumerations.EntityType.ParkingZone:
                        return Maps.Common.EntityTypeId.ParkingZone;
                        case Synergis.Common.Enumerations.EntityType.Zone:
                        return Maps.Common.EntityTypeId.Zone;
                    default:
                        return Maps.Common.EntityTypeId.Polygon;
                }
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Builds the shape from a new Polyline, which WPF draws as an open line.
        /// </summary>
        public WallPosition()
            : base(null, new Polyline())
        {
        }

        #endregion


        #region IMapObjectControl

        protected override Platform.Interfaces.Maps.IMapObject CreateMapObject()
        {
            // Stored as an MOPolygon map object, even though the visual is a Polyline.
            return new Maps.MapObjects.MOPolygon();
        }

        #endregion
        #region Private Methods

        #endregion
    }
}
