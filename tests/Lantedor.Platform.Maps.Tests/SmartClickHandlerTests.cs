/*
 * Checks that a smart click does not aim a camera whose line of sight is blocked by a
 * field-of-view-blocking wall that has a rotation set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Geometry;
using Lantedor.Platform.Maps.Logic.SmartClick;
using Lantedor.Platform.Maps.MapObjects;
using Xunit;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Tests
{
    public class SmartClickHandlerTests
    {
        [Fact]
        public void AWallTurnedAboutItsCentreStillStopsTheCameraFromAimingBehindIt()
        {
            // A square wall at (lat 10, lng 20), turned a quarter about its centre, stands between the camera and the click.
            var camera = new MOCamera { Latitude = 10, Longitude = 19.999, MaxDistance = 1000, ShowFieldOfView = true, Link = Guid.NewGuid() };
            var wall = new MOPolygon
            {
                Latitude = 10,
                Longitude = 20,
                Rotation = 90,
                BlockFieldOfView = true,
                Points = new List<Point> { new Point(19.9998, 9.9998), new Point(20.0002, 9.9998), new Point(20.0002, 10.0002), new Point(19.9998, 10.0002) },
            };

            // Camera at longitude 19.999 and click at 20.001 put the wall centre at 20 right
            // between them. A square turned 90° about its own centre covers the same ground, so an
            // empty result means the turn did not move it.
            var aimed = SmartClickHandler.OnSmartClick(null, new List<IMapObject> { camera, wall }, new Coordinate(10, 20.001));

            Assert.Empty(aimed);
        }
    }
}
