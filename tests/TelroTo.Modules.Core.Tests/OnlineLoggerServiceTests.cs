/*
 * CreateLoaded builds OnlineLoggerService on a Publisher, a SystemInformationService that reads
 * the directory through the proxy factory, and the report factory, then runs Initialize followed
 * by Load. Entries are traced online through a logger from the same static factory and sent by
 * SubmitLogs. The report server's received records are then searched by key to see what was sent
 * under the directory's collection policy.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.Core.SystemInformation;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class OnlineLoggerServiceTests
    {
        private static OnlineLoggerService CreateLoaded(Servers servers)
        {
            var publisher = new Publisher(Servers.LogHelperFactory);
            var service = new OnlineLoggerService(Servers.LogHelperFactory, publisher,
                new SystemInformationService(Servers.LogHelperFactory, servers.ProxyFactory, publisher), servers.ReportFactory);
            service.Initialize();
            service.Load();
            return service;
        }

        [Fact]
        public void Online_entries_traced_while_loaded_are_submitted_with_the_exception_the_policy_allows()
        {
            using (var servers = new Servers())
            using (var service = CreateLoaded(servers))
            {
                var logger = Servers.LogHelperFactory.CreateLoggerHelper("Test");
                logger.TraceOnline(Common.Modules.SystemReporting, LogSeverityLevel.Error, "report failed", "inner", new InvalidOperationException("secret detail"));

                service.SubmitLogs();

                // The logs record holds a JSON array; the entry is picked out by its message.
                var log = ((JArray)servers.Reports.Received.Single(r => r.Key == "logs").Value).Single(l => (string)l["Message"] == "report failed");
                // The directory's policy is Anonymous: the exception's type only.
                Assert.Equal(typeof(InvalidOperationException).ToString(), (string)log["Exception"]);
            }
        }

        [Fact]
        public void Nothing_leaves_the_machine_when_the_policy_is_off()
        {
            var directory = Servers.DefaultDirectory();
            // Edited before Servers is built, so the platform server serves the Off policy from
            // the start.
            directory["ServerAdmin"]["CollectionPolicy"] = "Off";
            using (var servers = new Servers(directory))
            using (var service = CreateLoaded(servers))
            {
                Servers.LogHelperFactory.CreateLoggerHelper("Test").TraceOnline(Common.Modules.System, LogSeverityLevel.Error, "kept home", "inner");

                service.SubmitLogs();

                // No logs record at all reaches the report server.
                Assert.DoesNotContain(servers.Reports.Received, r => r.Key == "logs");
            }
        }
    }
}
