/*
 * Checks that InstallationBusiness returns installation results without empty or null requests,
 * sorted oldest first. The serializer is faked to return a fixed list in mixed order. Every other
 * dependency is an inert fake or null, so only the filtering and ordering in
 * GetLatestInstallationResults decide the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Configurations;
using TelroTo.Business.Helpers;
using TelroTo.Business.Installers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Installation results as the web page reads them after installs (and after a reboot).</summary>
    public class InstallationTests
    {
        /// <summary>
        /// Builds a request with the given timestamp and items numbered 1 to items, named item1,
        /// item2 and so on; passing 0 gives an empty item list.
        /// </summary>
        private static InstallationRequest Request(DateTime timestamp, int items)
            => new InstallationRequest
            {
                Timestamp = timestamp,
                Items = new GpackItems { Items = Enumerable.Range(1, items).Select(i => new GpackItem { Id = i, Name = "item" + i }).ToList() }
            };

        [Fact]
        public void The_latest_results_leave_out_empty_requests_and_come_oldest_first()
        {
            var older = Request(DateTime.UtcNow.AddDays(-2), 1);
            var newer = Request(DateTime.UtcNow.AddDays(-1), 2);
            // Stored out of order: newer first, then a request with no items, then older, then a
            // null entry, which the result must sort or drop.
            var stored = new InstallationRequests
            {
                InstallationRequestsList = new List<InstallationRequest> { newer, Request(DateTime.UtcNow, 0), older, null }
            };
            var serializer = new Fake<IInstallationRequestSerializer>().On("DeserializeInstallationResults", _ => stored);

            var business = new InstallationBusiness(new Fake<IGpackItemInstallerManager>().Object, new Fake<IGpackItemProgressManager>().Object,
                null, null, serializer.Object, new Fake<IGpackItemsJanitor>().Object, null, null, null,
                new Fake<IUpdaterServiceParameters>().Object, TestSupport.Logs, new Fake<IDataObfuscator>().Object, null, null, null);

            var results = business.GetLatestInstallationResults();

            // Only older and newer remain, in that order: the empty request and the null are gone,
            // and the two-day-old request comes first.
            Assert.Equal(new[] { older, newer }, results.InstallationRequestsList);
        }
    }
}
