/*
 * Writes two credentials into a LegacyUnit's card database and parses each line of its text form
 * back. It then checks that a just-in-time status change rewrites only the matching card.
 */
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Tests
{
    public class CardDatabaseTests
    {
        [Fact]
        public void CardDatabaseLinesReadBackAsTheRecordsWrittenAndJustInTimeChangesReachOnlyThatCard()
        {
            using (var unit = new LegacyUnit())
            {
                var database = unit.Config.DatabaseConfig;
                // The arguments, as the asserts below read them back, are: internal id 7, the card
                // number, 26 bits, elevator group 2, extended grant time, no antipassback
                // exemption, and active.
                var card = new DatabaseConfigBase.Credential(7, "12345", 26, 2, true, false, true);
                card.AccessGroups.AddRange(new uint[] { 1, 3 });
                database.AddCredential(card);
                database.AddCredential(new DatabaseConfigBase.Credential(2, "777", 37, 0, false, true, false));

                // Lines come out ordered by internal id, 2 before 7, even though 7 was added
                // first.
                string[] lines = database.ToString().Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
                var records = lines.Select(DatabaseConfigBase.Credential.Parse).ToArray();
                Assert.Equal(new uint[] { 2, 7 }, records.Select(r => r.InternalId));
                Assert.Equal(new object[] { "12345", (byte)26, 2u, true, false, true }, new object[] {
                    records[1].CardNumber, records[1].BitLength, records[1].ElevatorAccessGroup,
                    records[1].ExtendedGrantTime, records[1].AntipassbackExemption, records[1].IsActive });
                Assert.Equal(new uint[] { 1, 3 }, records[1].AccessGroups);
                Assert.Equal(new object[] { false, true, false }, new object[] { records[0].ExtendedGrantTime, records[0].AntipassbackExemption, records[0].IsActive });
                Assert.Empty(records[0].AccessGroups);
                // A bit length that is not a number makes Parse return null rather than throw.
                Assert.Null(DatabaseConfigBase.Credential.Parse("7;12345;x;1;0;0;0;1"));

                database.UpdateStatus("12345", false, false, true, new JitInsertionData.AccessGroup(new uint[] { 4 }, 5));
                // Card 777's line is unchanged. Card 12345's line now holds the flags from
                // UpdateStatus, the value 5 and the single group 4 in place of 1 and 3. A card
                // with no groups ends in an empty field after its last semicolon.
                Assert.Equal("2;777;37;0;0;1;0;\n7;12345;26;0;0;1;5;4\n", database.ToString());
            }
        }
    }
}
