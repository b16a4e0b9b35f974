/*
 * Declares a disposable compatibility alert repository with the same read, replace-all and
 * change-event shape as ICompatibilityAlertManager.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;

namespace TelroTo.Business.Repositories
{
    public interface ICompatibilityAlertRepository : IDisposable
    {
        event EventHandler CompatibilityAlertsChanged;

        IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(Func<CompatibilityAlert, bool> selector = null);
        void ReplaceAllCompatibilityAlerts(IEnumerable<CompatibilityAlert> alerts);
    }
}
