/*
 * Probes connectivity in two ways: ICMP pings to host names and HTTP GETs to URLs over the base
 * class's client. Both try the candidates in order and stop at the first success. They return
 * false when none succeeds or the list is null or empty. Errors for one candidate are logged at
 * debug level and do not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.NetworkInformation;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.OnlineServiceProxy
{
    public class NetworkService : WebServiceBase, INetworkService
    {
        public NetworkService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, NetworkServiceOptions options)
            : base(logHelperFactory, mappingHelper, options)
        {
        }

        /// <summary>True as soon as one of the hosts answers a ping within the timeout.</summary>
        public bool Ping(IEnumerable<string> hostNames, TimeSpan timeout)
        {
            foreach (var hostName in hostNames ?? new string[0])
            {
                try
                {
                    using (var ping = new Ping())
                    {
                        // The timeout is cast to whole milliseconds, so 1.5 seconds becomes 1500.
                        // Each host gets its own timeout, so the total wait can reach the number
                        // of hosts times that value.
                        if (ping.Send(hostName, (int)timeout.TotalMilliseconds)?.Status == IPStatus.Success)
                            return true;
                    }
                }
                catch (Exception ex)
                {
                    Logger?.TraceDebug($"Ping of %%{hostName}%% failed: {ex.Message}");
                }
            }
            return false;
        }

        /// <summary>True as soon as one of the URLs answers with a success status (through the web proxy if set).</summary>
        public bool HttpConnectionCheck(IEnumerable<string> urls)
        {
            foreach (var url in urls ?? new string[0])
            {
                try
                {
                    // Only the headers are awaited, so a large page is not downloaded just to read
                    // its status.
                    using (var response = HttpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                    {
                        if (response.IsSuccessStatusCode) return true;
                    }
                }
                catch (Exception ex)
                {
                    Logger?.TraceDebug($"HTTP check of %%{url}%% failed: {ex.Message}");
                }
            }
            return false;
        }
    }
}
