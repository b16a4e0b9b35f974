/*
 * Pins down how JsonHelper reads enums and filters members by collection policy, how the slave CSV
 * map lays out its columns, and how EnumDescriptionManager maps enum members to Description texts.
 * Telemetry mixes a plain enum, a nullable enum and a member marked with IgnoreCollectionPolicy;
 * Channel has one member with a description and one without.
 */
using System;
using System.ComponentModel;
using System.IO;
using CsvHelper;
using TelroTo.Common.Attributes;
using TelroTo.Common.Csv;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class Telemetry
    {
        public CollectionPolicy Policy { get; set; }
        public DiagnosticType Type { get; set; }
        public DiagnosticType? Optional { get; set; }

        /// <summary>
        /// The flags name the policies under which SystemId is left out of serialized output; under
        /// On it is written.
        /// </summary>
        [IgnoreCollectionPolicy(CollectionPolicyFlags.Anonymous | CollectionPolicyFlags.Off)]
        public string SystemId { get; set; }
    }

    public enum Channel
    {
        [Description("Release channel")]
        Release,
        Beta
    }

    public class JsonCsvTests
    {
        [Fact]
        public void Json_reads_enums_tolerantly()
        {
            // Enum names are matched without regard to case, and an unknown name falls back to the
            // default member for a plain enum and to null for a nullable one.
            var telemetry = JsonHelper.Deserialize<Telemetry>("{\"Policy\":\"anonymous\",\"Type\":\"Bogus\",\"Optional\":\"Bogus\"}");

            Assert.Equal(CollectionPolicy.Anonymous, telemetry.Policy);
            Assert.Equal(DiagnosticType.None, telemetry.Type);
            Assert.Null(telemetry.Optional);
            // A number is read as the enum value it stands for when that value is defined, as 2
            // gives On, while an undefined number such as 999 falls back to None.
            Assert.Equal(CollectionPolicy.On, JsonHelper.Deserialize<Telemetry>("{\"Policy\":2}").Policy);
            Assert.Equal(DiagnosticType.None, JsonHelper.Deserialize<Telemetry>("{\"Type\":999}").Type);
        }

        [Fact]
        public void Json_leaves_out_members_the_collection_policy_excludes()
        {
            var telemetry = new Telemetry { Policy = CollectionPolicy.Anonymous, Type = DiagnosticType.Warning, SystemId = "DEV-1" };

            var anonymous = JsonHelper.Serialize(telemetry, CollectionPolicyFlags.Anonymous);
            var full = JsonHelper.Serialize(telemetry, CollectionPolicyFlags.On);

            Assert.DoesNotContain("SystemId", anonymous);
            Assert.Contains("\"Type\":\"Warning\"", anonymous);
            Assert.Contains("\"SystemId\":\"DEV-1\"", full);
        }

        [Fact]
        public void Slave_csv_has_the_mapped_columns_and_writes_the_machine_kind()
        {
            var writer = new StringWriter();
            using (var csv = new CsvWriter(writer))
            {
                csv.Configuration.RegisterClassMap<SlaveCsvRecordMap>();
                csv.WriteRecords(new[] { new SlaveCsvRecord { Name = "SV-01", IsServer = true, LastSync = new DateTime(2024, 5, 1) } });
            }

            // Splitting on either line ending and dropping empty entries removes the trailing
            // blank line, so lines[0] is the header and lines[1] the single record.
            var lines = writer.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            var header = lines[0].Split(',');
            var row = lines[1].Split(',');

            Assert.Equal(CommonResources.STE_NAME_MESSAGE, header[0]);
            Assert.Equal(CommonResources.STE_LABEL_CONNECTION_STATE, header[header.Length - 1]);
            Assert.Equal("SV-01", row[0]);
            // The server-or-workstation column is located by its header text rather than its
            // position, and IsServer true must be written as the localized server message.
            Assert.Equal(CommonResources.STE_SERVER_MESSAGE, row[Array.IndexOf(header, CommonResources.STE_SERVER_OR_WORKSTATION)]);
        }

        [Fact]
        public void EnumDescriptionManager_maps_between_members_and_descriptions()
        {
            var manager = new EnumDescriptionManager();

            Assert.Equal("Release channel", manager.GetAttributeValueFromEnum<DescriptionAttribute>(Channel.Release).Description);
            // Description lookup ignores case, and a member without a description is still found
            // by its own name.
            Assert.Equal(Channel.Release, manager.GetEnumFromDescription<Channel>("release CHANNEL"));
            Assert.Equal(Channel.Beta, manager.GetEnumFromDescription<Channel>("beta"));
            // Asking for an attribute the member lacks throws ApplicationException, and a type
            // argument that is not an enum is refused with ArgumentException.
            Assert.Throws<ApplicationException>(() => manager.GetAttributeValueFromEnum<DescriptionAttribute>(Channel.Beta));
            Assert.Throws<ArgumentException>(() => manager.GetEnumFromDescription<int>("x"));
        }
    }
}
