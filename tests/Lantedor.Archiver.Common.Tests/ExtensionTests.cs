/*
 * Covers camera extension settings: their XML round trip, the Omnicast XML written from them, the
 * fallback to defaults, the mapping between extension types and ids, and ExtensionList's rule on
 * discovery ports.
 */
using System;
using System.Linq;
using Lantedor.Archiver.Common.Extensions;
using Lantedor.VideoSurveillance.Common.Enumerations;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class ExtensionTests
    {
        [Fact]
        public void An_extension_configuration_serialized_reads_back_and_is_written_as_persistence_xml()
        {
            // UnicastPeriodUnit is left unset, so the value read back below is its default, Hours.
            var stored = new XmlAxisExtensionConfiguration { DefaultUsername = "root", DefaultPassword = "pass", RtspPort = 8554, UseHttps = true };
            var extension = new AxisExtension { SpecificSettings = stored.Serialize() };

            var read = XmlAxisExtensionConfiguration.Deserialize(extension.SpecificSettings);
            Assert.Equal(8554, read.RtspPort);
            Assert.True(read.UseHttps);
            Assert.Equal(UnicastPeriodUnits.Hours, read.UnicastPeriodUnit);

            // Each setting becomes an element with ElementType and ValueType attributes, and a
            // true flag is written as 1.
            var xml = extension.ToOmnicastXml(0, 4);
            Assert.Contains("<RtspPort ElementType=\"1\" ValueType=\"0\">8554</RtspPort>", xml);
            Assert.Contains("<Username ElementType=\"1\" ValueType=\"1\">root</Username>", xml);
            Assert.Contains("<UseHttps ElementType=\"1\" ValueType=\"0\">1</UseHttps>", xml);
        }

        [Fact]
        public void A_password_with_markup_characters_is_written_as_loadable_xml()
        {
            var extension = new BoschExtension(1800) { SpecificSettings = new XmlBoschExtensionConfiguration { DefaultPassword = "a&b<c" }.Serialize() };

            // The output holds several sibling elements, so it is wrapped in one root before
            // parsing; parsing succeeds only if & and < were escaped.
            var xml = System.Xml.Linq.XElement.Parse("<Extension>" + extension.ToOmnicastXml(0, 4) + "</Extension>");
            Assert.Equal("a&b<c", xml.Element("Password").Value);
        }

        [Fact]
        public void Unreadable_settings_give_the_defaults()
        {
            // Well-formed XML of the wrong shape still yields a config, with RTSP port 554 and
            // timeout 15.
            var read = XmlAxisExtensionConfiguration.Deserialize("<not-axis/>");

            Assert.Equal(554, read.RtspPort);
            Assert.Equal(15, read.TransactionTimeout);
        }

        [Fact]
        public void Every_extension_type_maps_to_its_id_and_back_and_only_buildable_ones_build()
        {
            // Every enum value must survive the trip to its id and back.
            foreach (OmnicastExtensionType type in Enum.GetValues(typeof(OmnicastExtensionType)))
                Assert.Equal(type, ExtensionBuilder.ToOmnicastExtensionType(ExtensionBuilder.ToExtensionId(type)));

            Assert.Equal(OmnicastExtensionType.Pelco, ExtensionBuilder.Build(OmnicastExtensionType.Pelco).ExtensionType);
            // UPnP maps to an id, but Build refuses it; an id that matches no known type also
            // throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => ExtensionBuilder.Build(OmnicastExtensionType.UPnP));
            Assert.Throws<ArgumentOutOfRangeException>(() => ExtensionBuilder.ToOmnicastExtensionType(Guid.NewGuid()));
        }

        [Fact]
        public void A_multi_instance_extension_needs_its_own_discovery_port()
        {
            var list = new ExtensionList();

            // Bosch without a port is refused, and so is a second Bosch on 1800, while 1801 is
            // accepted, which leaves two entries.
            Assert.False(list.Add(ExtensionBuilder.Build(OmnicastExtensionType.Bosch)));
            Assert.True(list.Add(ExtensionBuilder.Build(OmnicastExtensionType.Bosch, 1800)));
            Assert.False(list.Add(ExtensionBuilder.Build(OmnicastExtensionType.Bosch, 1800)));
            Assert.True(list.Add(ExtensionBuilder.Build(OmnicastExtensionType.Bosch, 1801)));
            Assert.Equal(2, list.Count);
        }
    }
}
