/*
 * Four xUnit facts check the interface library: the module list from the current global
 * configuration, settings parsing and flattening, and data-contract round trips through the
 * serialization helper. Each fact builds its own input and asserts on the parsed or deserialized
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Lantedor.UnitAssistant.Interface.AgentEvent;
using Lantedor.UnitAssistant.Interface.Configuration;
using Lantedor.UnitAssistant.Interface.Helper;
using Lantedor.UnitAssistant.Interface.Routables;
using Lantedor.UnitAssistant.Interface.Settings;
using Xunit;

namespace Lantedor.UnitAssistant.Interface.Tests
{
    public class UnitAssistantInterfaceTests
    {
        [Fact]
        public void Module_list_falls_back_to_the_built_in_modules_and_only_valid_enabled_ones_load()
        {
            var modules = UnitAssistantGConfig.Current.ModuleInfos;

            Assert.Equal(4, modules.Count);
            // Of the four module entries, three are both enabled and valid; Assert.Equal on
            // sequences also fixes their order.
            var loadable = modules.Where(m => m.IsEnabled && m.IsValid()).ToList();
            Assert.Equal(new[] { "Lantedor.UnitAssistant.Maintenance.MaintenanceModule", "Lantedor.UnitAssistant.Security.SecurityModule",
                "Lantedor.UnitAssistant.Diagnostic.DiagnosticModule" }, loadable.Select(m => m.TypeName));
        }

        [Fact]
        public void Settings_keep_unknown_names_drop_invalid_values_and_round_trip()
        {
            // The negative queue limit is expected to be dropped as invalid, while the
            // unrecognized name is kept as text.
            var settings = UnitAssistantSettings.Parse(new Dictionary<string, string>
            {
                ["DeviceCommandTimeOut"] = "00:00:30",
                ["CertificateValidityPeriod"] = "P2Y",
                ["SettingOfALaterVersion"] = "on",
                ["MaximumQueuedUnitCommands"] = "-3",
            });

            Assert.Equal(TimeSpan.FromSeconds(30), settings.AdvancedSettings.DeviceCommandTimeOut);
            Assert.Null(settings.AdvancedSettings.MaximumQueuedUnitCommands);
            var flat = settings.ToDictionary();
            Assert.Equal("on", flat["SettingOfALaterVersion"]);
            Assert.False(flat.ContainsKey("MaximumQueuedUnitCommands"));
            // Parsing the flattened dictionary again must give settings equal to the first parse.
            Assert.Equal(settings, UnitAssistantSettings.Parse(flat));
        }

        [DataContract]
        public class Probe : ExtensibleDataObject
        {
            [DataMember] public string Name { get; set; }
        }

        [Fact]
        public void Data_contracts_serialize_by_runtime_type_and_unreadable_text_reads_as_null()
        {
            // Typed as the base class so that Serialize gets only the base type statically, yet
            // the XML still reads back as a Probe.
            ExtensibleDataObject probe = new Probe { Name = "unit 7" };

            var xml = probe.Serialize();

            Assert.Equal("unit 7", DataContractSerializationHelper.Deserialize<Probe>(xml).Name);
            // XML with another root is expected to come back as null rather than throw.
            Assert.Null(DataContractSerializationHelper.Deserialize<Probe>("<Other/>"));
        }

        [Fact]
        public void An_agent_event_round_trips_as_a_data_contract()
        {
            var xml = DataContractSerializationHelper.Serialize(new AgentEventArgs("unit 7 online"));

            // The null-conditional makes a null result fail the assertion rather than throw.
            Assert.Equal("unit 7 online", DataContractSerializationHelper.Deserialize<AgentEventArgs>(xml)?.Payload);
        }
    }
}
