/*
 * Checks that XmlFileClosedEvent.Deserialize reads back what XmlSerializer writes for the type,
 * keeping the file number, source number, path and collection id.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class XmlFileClosedEventTests
    {
        [Fact]
        public void A_serialized_file_closed_event_reads_back()
        {
            var closed = new XmlFileClosedEvent { FileNo = 7, SourceNo = 2, Path = @"d:\Backup\7.g64", CollectionId = Guid.NewGuid() };
            var xml = new StringWriter();
            // The event is written with a plain XmlSerializer, so the test shows Deserialize
            // accepts the serializer's own output.
            new XmlSerializer(typeof(XmlFileClosedEvent)).Serialize(xml, closed);

            var read = XmlFileClosedEvent.Deserialize(xml.ToString());

            Assert.Equal(7, read.FileNo);
            Assert.Equal(2, read.SourceNo);
            Assert.Equal(closed.Path, read.Path);
            Assert.Equal(closed.CollectionId, read.CollectionId);
        }
    }
}
