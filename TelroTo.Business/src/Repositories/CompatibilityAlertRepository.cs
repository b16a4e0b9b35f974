/*
 * Exposes the compatibility alerts held by the injected manager and relays the manager's change
 * notifications. Reads and full replacements pass straight through to the manager; the repository
 * adds only a null check on replacement. The constructor subscribes to the manager's
 * CompatibilityAlertsChanged event, and Dispose unsubscribes before disposing the manager.
 * Subscribers to this class therefore hear about every change the manager reports while the
 * repository lives.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Managers;
using TelroTo.Business.Model.Alerts;
using TelroTo.Common;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Repositories
{
    /// <summary>
    ///     Repository class used for CompatibilityAlert processing.
    /// </summary>
    public class CompatibilityAlertRepository : ICompatibilityAlertRepository, IDisposable
    {
        /// <summary>
        /// Raised each time the manager reports a change, with this repository as the sender rather
        /// than the manager.
        /// </summary>
        public event EventHandler CompatibilityAlertsChanged;

        private readonly ILoggerHelper _logger;
        private readonly ICompatibilityAlertManager _compatibilityAlertManager;

        #region ICompatibilityAlertManager

        /// <summary>
        ///     Retrieves all the CompatibilityAlerts.
        /// </summary>
        /// <param name="selector">The selector predicate.</param>
        /// <returns>CompatibilityAlert list</returns>
        public IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(Func<CompatibilityAlert, bool> selector = null)
        {
            // A null selector is passed on unchanged; what it selects is decided by the manager.
            return _compatibilityAlertManager.GetMultiple(selector);
        }

        /// <summary>
        ///     Replaces all the CompatibilityAlerts held by the repository cache.
        /// </summary>
        /// <param name="alerts">CompatibilityAlert collection.</param>
        /// <exception cref="ArgumentNullException">'alerts' collection cannot be null.</exception>
        public void ReplaceAllCompatibilityAlerts(IEnumerable<CompatibilityAlert> alerts)
        {
            // Only null is rejected here; an empty collection is passed on to the manager like any
            // other.
            if (alerts == null)
                throw new ArgumentNullException("IEnumerable");

            _compatibilityAlertManager.ReplaceAll(alerts);
        }

        #endregion

        #region CompatibilityAlertsManager events

        private void OnCompatibilityAlertsChanged(object sender, EventArgs e)
        {
            // The null-conditional call skips raising when nobody has subscribed.
            CompatibilityAlertsChanged?.Invoke(this, null);
        }

        #endregion

        #region IDisposable

        /// <summary>
        ///     Releases any resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            _logger?.Dispose();

            if (_compatibilityAlertManager != null)
            {
                // Unsubscribing before disposing means a disposed repository no longer forwards
                // events and is no longer referenced by the manager's handler list.
                _compatibilityAlertManager.CompatibilityAlertsChanged -= OnCompatibilityAlertsChanged;
                _compatibilityAlertManager.Dispose();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Default constructor.
        /// </summary>
        public CompatibilityAlertRepository(ILogHelperFactory logHelperFactory, ICompatibilityAlertManager compatibilityAlertManager)
        {
            // From here on the repository owns both the logger and the manager, since Dispose
            // disposes both of them.
            _logger = logHelperFactory.CreateLoggerHelper("CompatibilityAlertRepository");
            _compatibilityAlertManager = compatibilityAlertManager;
            _compatibilityAlertManager.CompatibilityAlertsChanged += OnCompatibilityAlertsChanged;
        }
        #endregion

    }
}
