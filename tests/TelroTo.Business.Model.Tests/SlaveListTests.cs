/*
 * Reads a version 1 slave list file through VersionedXmlSerializer as the version 2 model, maps it
 * to Slave objects and writes it back. The test fixes what the upgrade keeps: the slave's id and
 * enrollment state, the LorleTro and Windows products in their order, and the Windows release id.
 * The product of type Firmware is dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using TelroTo.Business.Model.Products;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using Xunit;
using V2 = TelroTo.Business.Model.Serialization.SlaveList.V2;

namespace TelroTo.Business.Model.Tests
{
    public class SlaveListTests
    {
        [Fact]
        public void A_version_1_slave_list_is_upgraded_without_the_dropped_product_kinds()
        {
            MapperSetup.Ensure();
            // GetTempFileName creates an empty file; it is overwritten below and deleted in the
            // finally block even when an assertion fails.
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path,
                    "<SlaveList><Items><Slave>" +
                    "<Id>ws-01-id</Id><Name>WS-01</Name><LastSync>2024-05-01T00:00:00Z</LastSync><Type>Slave</Type>" +
                    "<Products>" +
                    "<LantedorProduct><Name>LorleTro</Name><Version>5.11.0</Version><Type>LorleTro</Type></LantedorProduct>" +
                    "<UnknownProduct><Name>Old firmware</Name><Version>1.0</Version><Type>Firmware</Type></UnknownProduct>" +
                    "<Windows><Name>Windows</Name><Version>10.0</Version><Type>Windows</Type><ReleaseId>1809</ReleaseId></Windows>" +
                    "</Products><Updates />" +
                    "<EnrollmentState>Approved</EnrollmentState>" +
                    "</Slave></Items></SlaveList>");
                var serializer = new VersionedXmlSerializer(new LogHelperFactory(), new SerializationManager(), new MappingHelper());

                // The file has no version attribute, yet the serializer returns a V2 list from it.
                var list = serializer.Deserialize<V2.SlaveList>(path);
                var slave = Assert.Single(Mapper.Map<V2.SlaveList, IEnumerable<Slave>>(list));

                Assert.Equal("ws-01-id", slave.Id);
                Assert.Equal(SlaveEnrollmentState.Approved, slave.EnrollmentState);
                Assert.Equal(new[] { ProductIds.LorleTro, ProductIds.Windows }, slave.Products.Select(p => p.Id));
                // Index 1 is Windows because the Firmware product between the two was dropped.
                Assert.Equal("1809", Assert.IsType<Windows>(slave.Products[1]).ReleaseId);
                // A slave read from version 1 gets an empty alert list, not null.
                Assert.Empty(slave.Alerts);

                // Written back, the list is version 2.
                serializer.Serialize(Mapper.Map<IEnumerable<Slave>, V2.SlaveList>(new[] { slave }), path);
                Assert.Contains("version=\"2\"", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
