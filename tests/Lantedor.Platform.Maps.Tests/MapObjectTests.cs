/*
 * Checks that map objects survive a save to XML and a read back: a line and a polygon through
 * their own Serialize and Deserialize, and a whole collection through MapObjectsSerializer, whose
 * reader must cope with a character XML forbids.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Maps.MapObjects;
using Xunit;

namespace Lantedor.Platform.Maps.Tests
{
    public class MapObjectTests
    {
        [Fact]
        public void ALineSavedToXmlComesBackThroughItsMapObjectSerializer()
        {
            var line = new MOLine { Latitude = 45.5, Longitude = -73.6, Opacity = 0.5, Points = new List<Point> { new Point(1, 2), new Point(3, 4) } };
            var xml = line.Serialize(Guid.Empty);
            Assert.StartsWith("<Line>", xml);

            var read = new MOLine();
            Assert.True(read.Deserialize(Guid.Empty, xml));
            // Id is left to the line's own default, and the read copy must carry the same value.
            Assert.Equal(line.Id, read.Id);
            Assert.Equal((45.5, -73.6, 0.5), (read.Latitude, read.Longitude, read.Opacity));
            Assert.Equal(line.Points, read.Points);
            // X2 is never set directly, yet the read copy reports 3, the x of the second point.
            Assert.Equal(3, read.X2);
        }

        [Fact]
        public void APolygonSavedToXmlComesBackWithItsText()
        {
            var polygon = new MOPolygon { Text = "Lobby", Points = new List<Point> { new Point(0, 0), new Point(1, 0), new Point(0, 1) } };

            var read = new MOPolygon();
            Assert.True(read.Deserialize(Guid.Empty, polygon.Serialize(Guid.Empty)));
            Assert.Equal("Lobby", read.Text);
        }

        [Fact]
        public void MapObjectsWhoseDataHoldsAControlCharacterStillComeBackFromTheirXml()
        {
            // A vertical tab typed into a text object: the XML keeps it raw, which no XML reader takes.
            var saved = new MapObjectsSerializer { MapObjects = new List<MapObjectSerializer> { new MapObjectSerializer { XmlData = "<Text>a\u000Bb</Text>", Points = new List<Point>() } } };

            var read = MapObjectsSerializer.Deserialize(saved.Serialize());

            Assert.NotNull(read);
            // The vertical tab is dropped rather than escaped, so the text reads ab.
            Assert.Equal("<Text>ab</Text>", Assert.Single(read.MapObjects).XmlData);
        }
    }
}
