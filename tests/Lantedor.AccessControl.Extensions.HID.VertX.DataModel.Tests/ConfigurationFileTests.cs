/*
 * Tests the legacy VertX driver's configuration files on a LegacyUnit, whose unit files are
 * written into the configuration manager's local cache rather than fetched from a unit. Each test
 * builds and disposes its own unit, so no files carry over between tests. The tests cover saving
 * IO linker rules and reading them back by section marker, raising the corruption event for files
 * that break the format, keeping only well-formed access groups, and the secured-area manager's
 * output for a single-door area.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Moq;
using SMCUnitExample.Host;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Tests
{
    public class ConfigurationFileTests
    {
        [Fact]
        public void IOLinkerSectionsAreSavedToTheUnitAndReadBackEachUnderItsOwnMarker()
        {
            using (var unit = new LegacyUnit())
            {
                var rules = unit.Config.IOLinkerConfig;
                // The zone rules end with a newline and the Sas rules do not; the read-back text
                // shows that each section ends with one either way.
                rules.OverwriteZoneRules("L(1)=S(1)\n");
                rules.OverwriteSasRules("L(2)=I(1,0)");
                rules.ClearEvent2ActionRules();
                var restart = new HashSet<GatewayTask>();
                // Saving a changed rule set must add the IOLinker task, and only that task, to the
                // set of tasks to restart.
                Assert.True(rules.SaveConfig(restart));
                Assert.Equal(GatewayTask.IOLinker, Assert.Single(restart));

                // A new IOLinker on the same manager reads the saved file back from the cache;
                // with Event2Action cleared, that section has no marker in the file.
                var readBack = new IOLinker(unit.Config);
                Assert.True(readBack.RetrieveConfig());
                Assert.Equal("# IO linker rules\n#### Zones\nL(1)=S(1)\n#### Sas\nL(2)=I(1,0)\n", readBack.ToString());

                // The same rules again change nothing, so nothing is sent and no task restarts.
                readBack.OverwriteZoneRules("L(1)=S(1)");
                // The text differs from the saved rules only by a trailing newline, and that does
                // not make the rules dirty.
                Assert.False(readBack.IsDirty);
                restart.Clear();
                Assert.True(readBack.SaveConfig(restart));
                Assert.Empty(restart);
            }
        }

        [Fact]
        public void AnOverrideInputOfASingleDoorSecuredAreaLeavesTheDoorsExitLockEnabled()
        {
            Guid unit = Guid.NewGuid(), sensor = Guid.NewGuid(), strike = Guid.NewGuid(), overrideInput = Guid.NewGuid();
            Guid sensorPoint = Guid.NewGuid(), strikePoint = Guid.NewGuid(), door = Guid.NewGuid(), area = Guid.NewGuid();
            var sas = new StringWriter();
            // The secured-area behaviour names only an override input.
            new XmlSerializer(typeof(XmlSas)).Serialize(sas, new XmlSas { GuidOverride = overrideInput });
            var datastore = new HostDatastore(Guid.NewGuid());
            // The sensor is input 3 and the override is input 5 on the same V100 unit, and the
            // strike is output 0.
            datastore.Add(Mock.Of<IBODevice>(d => d.EntityGuid == sensor && d.PhysicalParent == unit && d.XmlData == new InputDescriptor("", 0, BoardType.V100, 3, -1, -1).XmlData));
            datastore.Add(Mock.Of<IBODevice>(d => d.EntityGuid == overrideInput && d.PhysicalParent == unit && d.XmlData == new InputDescriptor("", 0, BoardType.V100, 5, -1, -1).XmlData));
            datastore.Add(Mock.Of<IBODevice>(d => d.EntityGuid == strike && d.PhysicalParent == unit && d.XmlData == new OutputDescriptor("", 0, BoardType.V100, 0).XmlData));
            datastore.Add(Mock.Of<IBOAccessPoint>(p => p.EntityGuid == sensorPoint && p.AccessPointType == AccessPointType.Sensor && p.Device == sensor));
            datastore.Add(Mock.Of<IBOAccessPoint>(p => p.EntityGuid == strikePoint && p.AccessPointType == AccessPointType.Strike && p.Device == strike));
            datastore.Add(Mock.Of<IBODoor>(d => d.EntityGuid == door && d.Children == new List<Guid> { sensorPoint, strikePoint }));
            // The area has a single perimeter door, and its secured-area behaviour is active.
            datastore.Add(Mock.Of<IBOArea>(a => a.EntityGuid == area && a.PerimeterDoors == new List<Guid> { door }
                && a.GetBehavior(BehaviorType.SecuredAreaSystem) == Mock.Of<IBehavior>(b => b.Active && b.XmlData == sas.ToString())));
            var descriptor = new Descriptor("00:06:8E:00:00:01") { Outputs = new IOutput[] { new OutputDescriptor("", 0, BoardType.V100, 0) } };

            // No other door's sensor and no lock-down input: nothing disables the exit lock, override or not.
            var manager = new SasManager(datastore, Mock.Of<IBOAccessControlUnit>(u => u.EntityGuid == unit && u.Areas == new List<Guid> { area }), descriptor);
            manager.Compute();
            // Compute has to run before ToString reads the result, which is a single SET line
            // ending in FALSE with nothing tied to the override input.
            Assert.Equal("SET O(0,160) FALSE\n", manager.ToString());
        }

        [Fact]
        public void AnIOLinkerFileWithRulesOutsideASectionOrNamingAnUnknownScheduleIsCorrupted()
        {
            using (var unit = new LegacyUnit())
            {
                // Only schedule 1 is known to this IOLinker.
                var rules = new IOLinker(unit.Config)
                {
                    SortedKnownSchedules = new[] { new ScheduleItem(1, DayOfWeek.Monday, 0, new Time(8, 0, 0), new Time(17, 0, 0), false) }
                };
                // The counter counts IsCorrupted events and keeps adding up across the three reads
                // below, each of which reads the file rewritten in the cache.
                int corrupted = 0;
                rules.IsCorrupted += (sender, e) => corrupted++;

                unit.UnitFile("/mnt/data/config/", "iolinker", "# IO linker rules\n#### Zones\nL(1)=S(1)\n");
                rules.RetrieveConfig();
                Assert.Equal(0, corrupted);

                // A rule placed before any section marker raises one event.
                unit.UnitFile("/mnt/data/config/", "iolinker", "L(3)=S(1)\n#### Zones\nL(1)=S(1)\n");
                rules.RetrieveConfig();
                Assert.Equal(1, corrupted);

                // S(7) names a schedule that is not among the known ones (only 1), which raises
                // the second event.
                unit.UnitFile("/mnt/data/config/", "iolinker", "#### Zones\nL(1)=S(7)\n");
                rules.RetrieveConfig();
                Assert.Equal(2, corrupted);
            }
        }

        [Fact]
        public void AccessGroupLinesReadFromTheUnitKeepOnlyWellFormedGroupsAndAreWrittenBackAsRead()
        {
            using (var unit = new LegacyUnit())
            {
                unit.UnitFile("/mnt/data/config/", "accesslvls",
                    "# Access Groups configuration file\n1 10 1 11 2\n2 10\n3 12 1\n");
                var groups = unit.Config.AccessGroupConfig;
                Assert.True(groups.RetrieveConfig());

                Assert.Equal(new[] { 1, 3 }, groups.Items.Select(g => (int)g.AccessGroupID));
                Assert.Equal(new[] { new KeyValuePair<uint, uint>(10, 1), new KeyValuePair<uint, uint>(11, 2) }, groups.Items[0].DoorScheduleList);
                // When written back, the lines follow a header and a column line; spaces before a
                // newline are removed on both sides, so only the content is compared.
                Assert.Equal("# Access Groups configuration file\n# accgrp d1 s1 d2 s2 d3 s3 d4 s4 d5 s5 d6 s6 d7 s7 d8 s8 d9 s9\n1 10 1 11 2 \n3 12 1 \n"
                    .Replace(" \n", "\n"), groups.ToString().Replace(" \n", "\n"));
            }
        }
    }
}
