/*
 * Declares a disposable service that maps updates to GpackItems, either all of them or only the
 * installable ones. It also starts item extraction, checks whether slave updates apply and looks
 * up Gpacks by id. ExtractItems returns void, so its outcome arrives through
 * GpackExtractionCompleted with an ExtractionModel result.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Updates;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IGpackBusiness : IDisposable
    {
        event EventHandler<AsyncResultArgs<ExtractionModel>> GpackExtractionCompleted;

        void ExtractItems(GpackItems itemsToExtract);
        GpackItems GetGpackItems(IEnumerable<Update> updates);
        GpackItems GetInstallableGpackItems(IEnumerable<Update> updates);
        bool AreUpdatesApplicable(LocalProductsAndUpdatesResults slaveUpdates);
        IEnumerable<Gpack> GetGpacksOrDefault(IEnumerable<int> gpackIds);
    }
}
