/*
 * Saves a LegacyUnit's configuration files through the DataModel classes and reads them back.
 * IOLinker rules are grouped under #### section markers, and corrupted files are reported through
 * the IsCorrupted event. Access groups are read from and written to the accesslvls file. Each test
 * works on its own LegacyUnit, whose UnitFile places a file's text on the unit for RetrieveConfig
 * to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.Sentinel.Common.Config;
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
                // The zone rule ends in a newline and the Sas rule does not, yet both read back as
                // one line each. The cleared Event2Action rules leave no section.
                rules.OverwriteZoneRules("L(1)=S(1)\n");
                rules.OverwriteSasRules("L(2)=I(1,0)");
                rules.ClearEvent2ActionRules();
                var restart = new HashSet<GatewayTask>();
                // SaveConfig reports which gateway task must restart by adding it to the set
                // passed in. A change to the rules adds IOLinker.
                Assert.True(rules.SaveConfig(restart));
                Assert.Equal(GatewayTask.IOLinker, Assert.Single(restart));

                // A new IOLinker on the same configuration holds no rules until RetrieveConfig
                // reads the saved file.
                var readBack = new IOLinker(unit.Config);
                Assert.True(readBack.RetrieveConfig());
                Assert.Equal("# IO linker rules\n#### Zones\nL(1)=S(1)\n#### Sas\nL(2)=I(1,0)\n", readBack.ToString());

                // The same rules again change nothing, so nothing is sent and no task restarts.
                readBack.OverwriteZoneRules("L(1)=S(1)");
                Assert.False(readBack.IsDirty);
                restart.Clear();
                Assert.True(readBack.SaveConfig(restart));
                Assert.Empty(restart);
            }
        }

        [Fact]
        public void AnIOLinkerFileWithRulesOutsideASectionOrNamingAnUnknownScheduleIsCorrupted()
        {
            using (var unit = new LegacyUnit())
            {
                // Only schedule 1 is known, so a rule that names S(7) cannot be resolved.
                var rules = new IOLinker(unit.Config)
                {
                    SortedKnownSchedules = new[] { new ScheduleItem(1, DayOfWeek.Monday, 0, new Time(8, 0, 0), new Time(17, 0, 0), false) }
                };
                int corrupted = 0;
                // The count carries over all three reads, so each corrupted file raises it by
                // exactly one.
                rules.IsCorrupted += (sender, e) => corrupted++;

                unit.UnitFile("/mnt/data/config/", "iolinker", "# IO linker rules\n#### Zones\nL(1)=S(1)\n");
                rules.RetrieveConfig();
                Assert.Equal(0, corrupted);

                // A rule placed before the first section marker belongs to no section.
                unit.UnitFile("/mnt/data/config/", "iolinker", "L(3)=S(1)\n#### Zones\nL(1)=S(1)\n");
                rules.RetrieveConfig();
                Assert.Equal(1, corrupted);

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
                // Each line is a group id followed by door and schedule pairs. Group 2 has a door
                // with no schedule and is dropped; groups 1 and 3 are kept.
                unit.UnitFile("/mnt/data/config/", "accesslvls",
                    "# Access Groups configuration file\n1 10 1 11 2\n2 10\n3 12 1\n");
                var groups = unit.Config.AccessGroupConfig;
                Assert.True(groups.RetrieveConfig());

                Assert.Equal(new[] { 1, 3 }, groups.Items.Select(g => (int)g.AccessGroupID));
                Assert.Equal(new[] { new KeyValuePair<uint, uint>(10, 1), new KeyValuePair<uint, uint>(11, 2) }, groups.Items[0].DoorScheduleList);
                // The file is written back with a column legend under the header. Trailing spaces
                // before each newline are stripped on both sides, so only the content is compared.
                Assert.Equal("# Access Groups configuration file\n# accgrp d1 s1 d2 s2 d3 s3 d4 s4 d5 s5 d6 s6 d7 s7 d8 s8 d9 s9\n1 10 1 11 2 \n3 12 1 \n"
                    .Replace(" \n", "\n"), groups.ToString().Replace(" \n", "\n"));
            }
        }
    }
}
