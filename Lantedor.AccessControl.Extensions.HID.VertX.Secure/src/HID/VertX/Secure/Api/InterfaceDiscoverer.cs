/*
 * Finds the interface boards attached to a VertX controller, either by sending a discover request
 * on each RS-485 chain or by checking the input status of interface modules already listed for the
 * unit in the datastore. The internal DiscoverInterfaces entry point checks connection state and
 * runs one pass of the private overload. For Edge Evo units that found no boards, it repeats that
 * pass with 5-second waits, bounded by the configured discovery delay. Each pass returns a merged
 * board list together with one DiscoverInterfacesOutcome per chain. QueryExistingInterfaces
 * instead retries up to a configured attempt count and stops on the first pass that yields any
 * Detected board.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Common;
    using DataModel.Device_Configuration;
    using DataModel.Responses;
    using Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Diagnostics.Logging;
    using Common.Enumerations;
    using Interop;

    internal class InterfaceDiscoverer
    {
        #region Fields

        /// <summary>
        /// Wrapper that supplies the connection state, logger, MAC, extension entities and wait
        /// calls used by every method here.
        /// </summary>
        private readonly VertXApiWrapper Home;

        #endregion

        #region Properties

        private ILogger Logger => Home.Extension.ExposedLogger;
        private string ShortMac => Home.Extension.ShortMac;

        #endregion

        #region Constructors

        internal InterfaceDiscoverer(VertXApiWrapper home)
        {
            Home = home;
        }

        #endregion

        #region Discovery

        /// <summary>
        /// Returns null with a single Fail outcome for chain 0 when the wrapper is offline or
        /// disposed. Otherwise returns the merged boards and the per-chain outcomes from the last
        /// pass run.
        /// </summary>
        internal DiscoverInterfaces DiscoverInterfaces(
            bool isEdgeEvoContext,
            out IEnumerable<DiscoverInterfacesOutcome> outcome)
        {
            if (!Home.IsConnected || Home.IsDisposed)
            {
                outcome = new List<DiscoverInterfacesOutcome>
                {
                    new DiscoverInterfacesOutcome
                    {
                        Chain = 0,
                        Code = DiscoverInterfacesOutcomeCode.Fail,
                        Message = "Not connected or disposed",
                    },
                };
                return null;
            }

            var result = DiscoverInterfaces(isEdgeEvoContext);

            var discoveryDelay = VertXConfiguration.Config.DiscoveryDelay;
            if (isEdgeEvoContext && !result.Item1.InterfaceBoards.Any() && discoveryDelay > TimeSpan.Zero)
            {
                // The cast applies before the integer division, so a 12 s delay gives 12000 / 5000
                // = 2 passes. A delay under 5 s gives 0, yet one retry still runs, because the
                // count is decremented and checked only after each pass.
                var loops = (int)discoveryDelay.TotalMilliseconds / 5000;
                while (!result.Item1.InterfaceBoards.Any())
                {
                    Logger.TraceDebug("DiscoverInterfaces [{0}]: Edge Evo EH-400 unit detected. Sleeping for {1} before getting the interface information...", ShortMac, discoveryDelay);
                    // Each retry arms and then waits on interface reset for interface 0 with a
                    // 5000 ms cap. This pair is the pause between discovery passes.
                    Home.PrepareWaitOnInterfaceReset(0);
                    Home.WaitOnInterfaceReset(0, Convert.ToInt32(5000));
                    result = DiscoverInterfaces(true);
                    loops--;
                    if (loops <= 0)
                    {
                        break;
                    }
                }
            }

            // Outcomes from earlier failed passes are dropped; only the final pass is reported.
            outcome = result.Item2;
            return result.Item1;
        }

        private Tuple<DiscoverInterfaces, IEnumerable<DiscoverInterfacesOutcome>> DiscoverInterfaces(
            bool isEdgeEvoContext)
        {
            var ts = DateTime.UtcNow;
            // An Edge Evo unit queries only chain 0, while other units query chains 0 and 1. An
            // outcome is created up front for each chain, so a chain that is never updated keeps
            // the default Unknown code.
            var RS485ChainCount = isEdgeEvoContext ? 0 : 1;
            var resultsOutcome = new List<DiscoverInterfacesOutcome>(RS485ChainCount + 1);
            for (byte chainIndex = 0; chainIndex < RS485ChainCount + 1; chainIndex++)
            {
                resultsOutcome.Add(new DiscoverInterfacesOutcome() { Chain = chainIndex });
            }

            var overAllResult = new DiscoverInterfaces(string.Empty);
            for (byte chain = 0; chain <= RS485ChainCount; chain++)
            {
                Logger.TraceDebug("DiscoverInterfaces [Mac: {0}]: Chain: {1}", ShortMac, chain);
                var response = VertXApiWrapper.GetVertXResponse(VertXApi.DiscoverInterfaces(Home.Extension, chain));
                var vertXResponse = response as DiscoverInterfacesResponse;
                if (vertXResponse == null)
                {
                    throw new Exception($"Expected a {nameof(DiscoverInterfaces)} Response but got {response.GetType().Name}");
                }

                // An invalid response is only logged. Whether its boards are used is decided by
                // the raw-message check below.
                if (!vertXResponse.IsValid)
                {
                    Logger.TraceInformation("Error: Failed to DiscoverInterfaces for chain: {0} with error {1}", chain, vertXResponse.Error);
                }

                Logger.TraceDebug(
                    "DiscoverInterfaces [Mac: {0}]: oResponseRs485Chain: {1}",
                    ShortMac,
                    string.Format("Valid: {0}, Code: {1}, Type: {2}, RawMessage: \"{3}\"", vertXResponse.IsValid, vertXResponse.Code, vertXResponse.ResponseType, vertXResponse.RawMessage));

                // An empty raw message, "0" or "-1502" counts as no data. Nothing is merged and
                // the chain's outcome stays Unknown.
                if (!string.IsNullOrEmpty(vertXResponse.RawMessage) && !vertXResponse.RawMessage.Equals("0") && !vertXResponse.RawMessage.Equals("-1502"))
                {
                    DiscoverInterfaces foundInterfaces = vertXResponse.DiscoverInterfaces;
                    // Only a successful parse marks the chain Success and merges its boards into
                    // the overall result. The other codes record Fail without adding boards.
                    if (foundInterfaces.Outcome.Code == InterfaceBoardParsingOutcomeCode.Success)
                    {
                        Logger.TraceDebug($"DiscoverInterfaces [Mac: {ShortMac}]: Appending \"{vertXResponse}\"");
                        // Single relies on exactly one pre-created outcome per chain number.
                        var o = resultsOutcome.Single(i => i.Chain == chain);
                        o.Code = DiscoverInterfacesOutcomeCode.Success;
                        o.Message = string.Empty;
                        overAllResult.Merge(foundInterfaces);
                    }
                    else if (foundInterfaces.Outcome.Code == InterfaceBoardParsingOutcomeCode.InputWasGarbage)
                    {
                        Logger.TraceDebug($"DiscoverInterfaces [Mac: {ShortMac}]: Found garbage \"{vertXResponse}\"");
                        var o = resultsOutcome.Single(i => i.Chain == chain);
                        o.Code = DiscoverInterfacesOutcomeCode.Fail;
                        o.Message = $"Input \"{vertXResponse.RawMessage}\" was garbage";
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(vertXResponse.RawMessage))
                        {
                            Logger.TraceDebug($"DiscoverInterfaces [Mac: {ShortMac}]: No interfaces detected. _Could_ be a problem (acting like it is...)");
                        }

                        // Any other parse code records Fail with the parser's own message.
                        var o = resultsOutcome.Single(i => i.Chain == chain);
                        o.Code = DiscoverInterfacesOutcomeCode.Fail;
                        o.Message = foundInterfaces.Outcome.Message;
                    }
                }
            }

            var result = resultsOutcome;
            var elapsed = DateTime.UtcNow - ts;
            // Times under 1000 ms are shown in milliseconds, and longer ones in whole seconds with
            // grouping; for example, 2345 ms is shown as "2 s".
            Logger.TraceDebug(
                "DiscoverInterfaces [Mac: {0}]: Done in {3}: Timedout={1}]. Returning {2} found interfaces",
                ShortMac,
                result.Any(i => i.Code == DiscoverInterfacesOutcomeCode.Timedout),
                overAllResult.InterfaceBoards.Count(),
                elapsed.TotalMilliseconds < 1000 ? $"{elapsed.TotalMilliseconds:#,#} ms" : $"{elapsed.TotalSeconds:#,#} s");
            return new Tuple<DiscoverInterfaces, IEnumerable<DiscoverInterfacesOutcome>>(
                overAllResult,
                result);
        }

        /// <summary>
        /// Builds the board list from modules already configured for the unit instead of a discover
        /// request. Returns null when offline or disposed, and an empty list if no attempt finds a
        /// Detected board.
        /// </summary>
        public DiscoverInterfaces QueryExistingInterfaces(bool isEdgeEvoContext)
        {
            if (!Home.IsConnected || Home.IsDisposed)
            {
                Logger.TraceDebug("QueryExistingInterfaces called on an offline or disposed extension.");
                return null;
            }

            Stopwatch stopWatch = Stopwatch.StartNew();
            DiscoverInterfaces discoverInterfaces = new DiscoverInterfaces(string.Empty);
            var sleepTimeOnNoBoardDetected = VertXConfiguration.Config.DiscoveryDelay;
            int maxInterfaceDiscoveryAttempts = VertXConfiguration.Config.MaximumInterfaceDiscoveryAttempts;

            // An Edge Evo unit configured for a single attempt gets two, so one retry follows the
            // wait for interface reset.
            if (maxInterfaceDiscoveryAttempts == 1 && isEdgeEvoContext)
            {
                maxInterfaceDiscoveryAttempts = 2;
            }

            for (int attempt = 0; attempt < maxInterfaceDiscoveryAttempts; attempt++)
            {
                foreach (var interfaceModuleId in Home.Extension.ProxyUnit.InterfaceModules)
                {
                    IBOInterfaceModule interfaceModule = Home.Extension.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(interfaceModuleId);
                    // UniqueId is split on '_': the text after the first underscore must parse as
                    // an int and becomes the interface ID, and the text before it is parsed as a
                    // BoardType name below. Modules with an empty UniqueId or a non-numeric ID are
                    // skipped.
                    if (!string.IsNullOrEmpty(interfaceModule.UniqueId) && int.TryParse(interfaceModule.UniqueId.Split('_')[1], out int interfaceModuleId2))
                    {
                        Logger.TraceDebug("Querying status for interface " + interfaceModule.UniqueId);
                        // Null or invalid status responses skip the module for this attempt only;
                        // it is queried again on the next attempt.
                        InputStatusResponse response = Home.QueryInputStatus(interfaceModuleId2);
                        if (response == null)
                        {
                            Logger.TraceInformation("Error: GetInputStatus for board {0} returned null. Should be {1}", interfaceModule.UniqueId, typeof(InputStatusResponse));
                            continue;
                        }

                        if (!response.IsValid)
                        {
                            Logger.TraceInformation("Error: Failed to GetInputStatus for board: {0} with error: {1}", interfaceModule.UniqueId, response.Error);
                            continue;
                        }

                        Logger.TraceDebug("Interface {0} is {1}", interfaceModuleId2, response.DeviceState.ToString());
                        // Boards in any state other than Detected are left out of the result.
                        if (response.DeviceState != EDeviceState.Detected)
                        {
                            continue;
                        }

                        // Enum.Parse throws if the prefix is not a BoardType name, which ends the
                        // whole query. The int ID is cast to byte, so values above 255 wrap.
                        discoverInterfaces.AddInterface(
                            new InterfaceBoard()
                            {
                                BoardFound = true,
                                InterfaceID = (byte)interfaceModuleId2,
                                BoardType = (BoardType)Enum.Parse(typeof(BoardType), interfaceModule.UniqueId.Split('_')[0]),
                            });
                    }
                }

                // Retrying only follows a pass that added nothing, so boards never accumulate
                // across attempts.
                if (discoverInterfaces.InterfaceBoards.Any())
                {
                    break;
                }

                // An Edge Evo unit with a positive delay waits up to the full configured delay on
                // interface reset; any other case sleeps 1 s. The wait also runs after the last
                // attempt when it finds nothing.
                if (isEdgeEvoContext && sleepTimeOnNoBoardDetected > TimeSpan.Zero)
                {
                    Logger.TraceDebug("DiscoverInterfaces [{0}]: Edge Evo EH-400 unit detected with no interface boards. Sleeping for {1} before getting pinging interfaces again. (Attempt #{2}).", Home.ShortMacAddress, sleepTimeOnNoBoardDetected, attempt);
                    Home.PrepareWaitOnInterfaceReset(0);
                    Home.WaitOnInterfaceReset(0, Convert.ToInt32(sleepTimeOnNoBoardDetected.TotalMilliseconds));
                }
                else
                {
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                }
            }

            stopWatch.Stop();
            Logger.TraceDebug("QueryExistingInterfaces took {0} ms.", stopWatch.ElapsedMilliseconds);
            return discoverInterfaces;
        }

        #endregion

        /// <summary>
        /// Mutable result record for one chain, filled in place by the private discovery pass.
        /// </summary>
        internal class DiscoverInterfacesOutcome
        {
            internal byte Chain;

            internal DiscoverInterfacesOutcomeCode Code;

            internal string Message;
        }

        /// <summary>
        /// Unknown is the default value, so it marks a chain whose response carried no usable data.
        /// </summary>
        internal enum DiscoverInterfacesOutcomeCode
        {
            Unknown,

            Success,

            Fail,

            Timedout
        }
    }
}
