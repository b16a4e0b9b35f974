using System;
using System.IO;
using System.Linq;
using TelroTo.Business.Model;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.Core.SystemInformation;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    /// <summary>
    /// Reads this very machine, so the expectations are what any machine has.
    /// </summary>
    public class MachineInformationServiceTests
    {
        private static MachineInformationService Create(Servers servers) =>
            new MachineInformationService(Servers.LogHelperFactory, Servers.Obfuscator,
                new ApplicationService(new MasterGusParameters(null) { IsMaster = true }, new UpdaterServiceParameters(null, null)), servers.Settings);

        [Fact]
        public void The_machine_is_identified_and_reaches_the_online_service()
        {
            using (var servers = new Servers())
            {
                var information = Create(servers).GetMachineInformation();

                Assert.Equal(Environment.MachineName, information.MachineName);
                Assert.Equal(Servers.Obfuscator.ObfuscateString(Environment.MachineName), information.MachineNameHash);
                Assert.False(string.IsNullOrEmpty(information.OperatingSystemName));
                Assert.Equal(TelroTo.Common.GusType.Master, information.GusType);
                Assert.True(information.HasInternet);

                // Once the report server is stopped, a newly created service reports no internet.
                // The settings send every address key except the directory's to that server.
                servers.Reports.Dispose();
                Assert.False(Create(servers).GetMachineInformation().HasInternet);
            }
        }

        [Fact]
        public void The_hardware_has_processors_memory_and_the_network_adapters_of_the_machine()
        {
            using (var servers = new Servers())
            {
                var hardware = Create(servers).GetMachineHardwareInformation();

                var logical = hardware.Processors.Sum(p => p.NumberOfLogicalProcessors);
                // The logical processor counts of all processor records, summed, must reach at
                // least the count the runtime sees.
                Assert.True(logical >= Environment.ProcessorCount, "one record per logical processor");
                Assert.True(hardware.PhysicalMemories.Sum(m => m.Size) > 0);
                // The loopback adapter, named lo, must not be listed.
                Assert.All(hardware.NetworkAdapters, a => Assert.NotEqual("lo", a.Name));
            }
        }
    }
}
