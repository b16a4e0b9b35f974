/*
 * Entries arrive through the static LoggerHelper.OnlineLogEntryAdded event, which the service
 * joins on Load and leaves on Unload or Dispose. They go through Enqueue into a bounded concurrent
 * queue. SubmitLogs drains the whole queue under a lock, reads the collection policy, turns each
 * entry into a GusLog and hands the list to the report service. A failure puts the drained entries
 * back through the same Enqueue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;
using TelroTo.Modules.EventHandlers;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Queues the entries that loggers trace online (from Load to Unload) and submits them on demand.
    /// With the policy Off nothing leaves the machine and the queue is dropped; the exception text of each
    /// entry is cut to what the policy allows. Entries of a failed submission are kept for the next one.
    /// </summary>
    public class OnlineLoggerService : Service, IOnlineLoggerService
    {
        /// <summary>
        /// Once this many entries are queued, each add first drops the oldest.
        /// </summary>
        public const int MaximumQueuedEntries = 1000;

        private readonly ConcurrentQueue<OnlineLogEntry> _entries = new ConcurrentQueue<OnlineLogEntry>();
        private readonly ISystemInformationService _systemInformationService;
        private readonly ISystemReportServiceFactory _systemReportServiceFactory;
        /// <summary>
        /// Serializes SubmitLogs calls only; adding entries never takes it.
        /// </summary>
        private readonly object _submitLock = new object();

        public OnlineLoggerService(ILogHelperFactory logHelperFactory, IPublisher publisher,
            ISystemInformationService systemInformationService, ISystemReportServiceFactory systemReportServiceFactory)
            : base(logHelperFactory, publisher)
        {
            _systemInformationService = systemInformationService;
            _systemReportServiceFactory = systemReportServiceFactory;
        }

        public override string Name => "OnlineLoggerService";

        public void SubmitLogs()
        {
            lock (_submitLock)
            {
                var entries = new List<OnlineLogEntry>();
                // Takes what is queued at this moment; entries added meanwhile wait for the next
                // call.
                while (_entries.TryDequeue(out var entry))
                {
                    entries.Add(entry);
                }

                if (entries.Count == 0)
                {
                    return;
                }

                var collectionPolicy = _systemInformationService.GetCollectionPolicy();
                if (collectionPolicy == CollectionPolicy.Off)
                {
                    // The drained entries are not put back here, so they are gone for good.
                    return;
                }

                try
                {
                    // ToList runs the mapping at once inside the try, so a failure while mapping
                    // also puts the entries back.
                    var logs = entries.Select(entry =>
                    {
                        entry.ManageExceptionString(collectionPolicy);
                        return new GusLog
                        {
                            ModuleId = entry.ModuleId,
                            Level = entry.Level,
                            Message = entry.Message,
                            InnerMessage = entry.InnerMessage,
                            Exception = entry.Exception
                        };
                    }).ToList();
                    _systemReportServiceFactory.GetSystemReportService().SubmitLogs(logs);
                }
                catch (Exception exception)
                {
                    Logger.TraceError(exception, "Unable to submit the online logs");
                    // Entries go back behind those added during the attempt and can push them out:
                    // with 300 new entries queued, putting back 800 fills the queue after 700 and
                    // then drops the 100 oldest new ones.
                    foreach (var entry in entries)
                    {
                        Enqueue(entry);
                    }
                }
            }
        }

        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnLoad()
        {
            // A static event keeps a reference to this instance until the handler is removed.
            LoggerHelper.OnlineLogEntryAdded += OnOnlineLogEntryAdded;
        }

        protected override void OnUnload()
        {
            LoggerHelper.OnlineLogEntryAdded -= OnOnlineLogEntryAdded;
        }

        protected override void Dispose(bool disposing)
        {
            // Removing a handler that is not attached does nothing, so Unload followed by Dispose
            // is harmless.
            LoggerHelper.OnlineLogEntryAdded -= OnOnlineLogEntryAdded;
        }

        private void OnOnlineLogEntryAdded(object sender, OnlineLogEntry entry)
        {
            Enqueue(entry);
        }

        private void Enqueue(OnlineLogEntry entry)
        {
            // The oldest entries go first when the online service stays out of reach.
            while (_entries.Count >= MaximumQueuedEntries && _entries.TryDequeue(out _))
            {
            }
            _entries.Enqueue(entry);
        }
    }
}
