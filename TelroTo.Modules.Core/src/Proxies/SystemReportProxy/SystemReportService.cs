/*
 * Turns each report operation into one HTTP call through the JsonServiceClient base: GET for the
 * needed checks and the API version, and POST for the submissions, the firmware recommendations
 * and the token, each waited on until it ends. The bearer token is fixed when an instance is
 * built. RequestToken asks api/token through a separate TokenClient, which sets no Authorization
 * header of its own.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using TelroTo.Modules.Core.Extensions;
using TelroTo.Modules.Core.Proxies.Services;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy
{
    /// <summary>
    /// JSON client of the online system report service (paths under api/). Each report kind has a
    /// "needed" query, asked with the hashed identifiers only, and a submission. Its callers are
    /// synchronous and catch the proxy's own exceptions, so calls wait and throw those unwrapped.
    /// </summary>
    public class SystemReportService : JsonServiceClient, ISystemReportService
    {
        public SystemReportService(Uri baseAddress, TimeSpan timeout, string token)
            : base(baseAddress, timeout, false)
        {
            // Set on the client's default headers, so every request of this instance carries it;
            // nothing here changes it later, so another token needs another instance.
            Client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>
        /// Asks the report service for a token for this machine (known to it by the hash of its name).
        /// </summary>
        public static string RequestToken(Uri baseAddress, TimeSpan timeout, string machineNameHash)
        {
            // Request blocks until the answer arrives, so disposing the token client at the end of
            // the using cannot cut the call short.
            using (var client = new TokenClient(baseAddress, timeout))
            {
                return client.Request(machineNameHash);
            }
        }

        public string GetApiVersion() => GetAsync<string>("api/version").WaitResult();

        /// <summary>
        /// The hash is escaped into the query, so a value such as "a+b=" is sent as "a%2Bb%3D", and
        /// a null hash is sent as an empty value.
        /// </summary>
        public bool IsInventoryReportNeeded(string systemIdHash) =>
            GetAsync<bool>("api/inventory/needed?systemIdHash=" + Escape(systemIdHash)).WaitResult();

        public bool IsMachineReportNeeded(string windowsSidHash, string machineNameHash) =>
            GetAsync<bool>("api/machine/needed?windowsSidHash=" + Escape(windowsSidHash) + "&machineNameHash=" + Escape(machineNameHash)).WaitResult();

        public bool IsDiagnosticReportNeeded(string windowsSidHash, string machineNameHash) =>
            GetAsync<bool>("api/diagnostic/needed?windowsSidHash=" + Escape(windowsSidHash) + "&machineNameHash=" + Escape(machineNameHash)).WaitResult();

        public bool IsArchiverStatsReportNeeded(string systemIdHash) =>
            GetAsync<bool>("api/archiverstats/needed?systemIdHash=" + Escape(systemIdHash)).WaitResult();

        public bool IsUpdateRecommendedFirmwareNeeded(string systemIdHash) =>
            GetAsync<bool>("api/firmware/needed?systemIdHash=" + Escape(systemIdHash)).WaitResult();

        public bool SubmitInventoryReport(InventoryReport inventoryReport) => Submit("api/inventory", inventoryReport);

        public bool SubmitMachineReport(MachineReport machineReport) => Submit("api/machine", machineReport);

        public bool SubmitDiagnosticReport(DiagnosticReport diagnosticReport) => Submit("api/diagnostic", diagnosticReport);

        public bool SubmitArchiverStatsReport(ArchiverStatsReport archiverStatsReport) => Submit("api/archiverstats", archiverStatsReport);

        /// <summary>
        /// POST because the FirmwareReport travels in the body; the answer is read back as JSON
        /// into a RecommendedFirmwareReport.
        /// </summary>
        public RecommendedFirmwareReport GetRecommendedFirmwareReport(FirmwareReport firmwareReport) =>
            SendAsync<RecommendedFirmwareReport>(HttpMethod.Post, "api/firmware/recommendations", firmwareReport).WaitResult();

        public bool SubmitLogs(IEnumerable<GusLog> logs) => Submit("api/logs", logs);

        private bool Submit(string path, object report)
        {
            // A failed POST surfaces as an exception from WaitDone, so the only value Submit ever
            // returns is true.
            SendAsync(HttpMethod.Post, path, report).WaitDone();
            return true;
        }

        private sealed class TokenClient : JsonServiceClient
        {
            public TokenClient(Uri baseAddress, TimeSpan timeout) : base(baseAddress, timeout, false)
            {
            }

            /// <summary>
            /// The body is an object with a single MachineNameHash property.
            /// </summary>
            public string Request(string machineNameHash) =>
                SendAsync<string>(HttpMethod.Post, "api/token", new { MachineNameHash = machineNameHash }).WaitResult();
        }

        private static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);
    }
}
