using Force.DeepCloner;
using TelroTo.Business.Events;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Holds at most one entry per diagnostic code, stored as deep copies, and raises
    /// DiagnosticsChanged whenever an entry is set.
    /// </summary>
    public class DiagnosticManager : IDiagnosticManager
    {
        #region Instance Variables

        private readonly ILoggerHelper _logger;
        private readonly ConcurrentDictionary<DiagnosticCode, DiagnosticEntry> _diagnostics;
        #endregion

        #region Events

        public event EventHandler<DiagnosticChangedEventArgs> DiagnosticsChanged;

        #endregion

        #region Constructors

        public DiagnosticManager(ILogHelperFactory logHelperFactory)
        {
            _diagnostics = new ConcurrentDictionary<DiagnosticCode, DiagnosticEntry>();

            _logger = logHelperFactory.CreateLoggerHelper(nameof(DiagnosticManager));
            
        }

        #endregion

        #region IDiagnosticManager

        public IEnumerable<DiagnosticEntry> GetDiagnostics()
        {
            // A null filter means all entries.
            return GetDiagnosticsByTypes(null);
        }

        public IEnumerable<DiagnosticEntry> GetDiagnosticsByCodes(IEnumerable<DiagnosticCode> diagnosticCodes)
        {
            var codes = diagnosticCodes?.ToList();

            if (codes == null || !codes.Any())
            {
                // An empty filter returns deep copies of all entries; a non-empty filter returns
                // deep copies of the matching entries.
                return _diagnostics.Values.DeepClone().ToList();
            }

            return _diagnostics.Where(x => codes.Contains(x.Value.Code)).Select(x => x.Value).ToList().DeepClone();
        }

        public IEnumerable<DiagnosticEntry> GetDiagnosticsByTypes(IEnumerable<DiagnosticType> diagnosticTypes)
        {
            var types = diagnosticTypes?.ToList();

            if (types == null || !types.Any())
            {
                return _diagnostics.Values.DeepClone().ToList();
            }

            return _diagnostics.Where(x => types.Contains(x.Value.Type)).Select(x => x.Value).ToList().DeepClone();
        }

        public void SetDiagnostic(DiagnosticEntry diagnosticEntry)
        {
            try
            {
                // We need to deep clone our data since we cannot make sure calling code won't modify (accidentally or deliberately) 
                // the data later. Just clone all the data to ensure that we keep our data safe from outside callers.
                var newDiagnosticEntry = diagnosticEntry.DeepClone();

                // The previous entry is read separately from the update, so a concurrent set for
                // the same code can report a stale old value.
                _diagnostics.TryGetValue(newDiagnosticEntry.Code, out var oldDiagnosticEntry);
                var oldDiagnosticEntryClone = oldDiagnosticEntry?.DeepClone();

                _diagnostics.AddOrUpdate(newDiagnosticEntry.Code, newDiagnosticEntry, (key, oldValue) => newDiagnosticEntry);

                // The handlers get their own copies so they cannot change the stored entry.
                OnDiagnosticsChanged(oldDiagnosticEntryClone, newDiagnosticEntry.DeepClone());

                _logger.TraceDebug(string.Format(CommonResources.STE_LOG_SET_DIAGNOSTIC, newDiagnosticEntry.Code, newDiagnosticEntry.Type));
            }
            catch (Exception e)
            {
                _logger.TraceError(e, string.Format(CommonResources.STE_LOG_FAILED_SET_DIAGNOSTIC, diagnosticEntry?.Code, diagnosticEntry?.Type));
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handlers run on a pool thread without being awaited. Events may arrive out of order, and
        /// handler exceptions never reach SetDiagnostic.
        /// </summary>
        protected virtual void OnDiagnosticsChanged(DiagnosticEntry oldDiagnosticEntry, DiagnosticEntry newDiagnosticEntry)
        {
            // Run this code on another thread and don't wait for the result
            // to allow the caller to continue without waiting.
#pragma warning disable 4014
            Task.Run(() =>
#pragma warning restore 4014
            {
                DiagnosticsChanged?.Invoke(this, new DiagnosticChangedEventArgs(oldDiagnosticEntry, newDiagnosticEntry));
            });
        }

        #endregion
    }
}
