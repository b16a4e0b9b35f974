/*
 * Declares the update service. It refreshes updates with or without Security Center updates and
 * reads them by selector, identifier or category. It filters valid updates against two product
 * lists and records each update's install or download state by int id. It is disposable and
 * exposes UpdateChanged and CompatibilityAlertsChanged events.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IUpdateBusiness : IDisposable
    {
        event EventHandler UpdateChanged;
        event EventHandler CompatibilityAlertsChanged;

        /// <summary>
        /// selectedUpdateIds is optional and defaults to null.
        /// </summary>
        IEnumerable<Update> RefreshUpdates(bool includeSecurityCenterUpdates, IEnumerable<int> selectedUpdateIds = null);
        IEnumerable<Update> GetUpdates(Func<Update, bool> selector = null);
        /// <summary>
        /// This has the same signature as IUpdateRepository.GetValidUpdates, with refresh
        /// defaulting to false.
        /// </summary>
        IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool refresh = false);
        IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(Func<CompatibilityAlert, bool> selector = null);
        Update GetUpdate(UpdateIdentifier identifier);
        IEnumerable<Update> GetGusUpdates();
        IEnumerable<Update> GetAutomaticUpdates();
        /// <summary>
        /// Here the ids and the install flag are both required.
        /// </summary>
        IEnumerable<Update> GetSelectedUpdates(IEnumerable<int> selectedUpdateIds, bool install);
        List<ProductWarnings> GetWarnings(List<ProductSelectedUpdate> selectedProducts);
        bool AreSCUpdatesInstallable(Version serverSecurityCenterVersion, List<LocalProductsAndUpdatesResult> updates);
        bool RebootRequired();
        /// <summary>
        /// Updates are addressed by int id here and in the next call, while GetUpdate takes an
        /// UpdateIdentifier.
        /// </summary>
        void SetUpdateInstallationState(int updateId, InstallationProgress progress);
        void SetUpdateDownloadState(int updateId, UpdateState state);
        IEnumerable<Product> GetUpdatableProducts();
    }
}
