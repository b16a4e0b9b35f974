/*
 * Declares a disposable store of compatibility alerts. Alerts are loaded, read with an optional
 * selector, replaced as a whole, and observed through a CompatibilityAlertsChanged event.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Managers
{
    public interface ICompatibilityAlertManager : IDisposable
    {
        event EventHandler CompatibilityAlertsChanged;

        void Load();
        IEnumerable<CompatibilityAlert> GetMultiple(Func<CompatibilityAlert, bool> selector = null);
        void ReplaceAll(IEnumerable<CompatibilityAlert> messages);
    }
}
