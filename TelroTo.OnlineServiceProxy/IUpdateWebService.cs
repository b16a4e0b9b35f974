/*
 * Declares the update web service client. It reads its base and forwarded URLs and queries
 * updates, valid updates, gpacks, product blueprints and releases. It also submits installation
 * requests, gets upgraded or refreshed Sc licenses and tests the endpoint. The interface extends
 * IDisposable, so whoever creates an instance owns its disposal.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>The vendor's online update service, called with the token of this system.</summary>
    public interface IUpdateWebService : IDisposable
    {
        string GetBaseUrl();
        string GetUrlForwardedToProxy();
        GpackConfiguration GetUpdates(GetUpdatesRequest request);
        IEnumerable<Update> GetValidUpdates(GetValidUpdatesRequest request);
        IEnumerable<Gpack> GetGpacks(GpacksRequest request);
        bool SubmitInstallationRequest(InstallationRequest installationRequest);
        string GetScUpgradedLicense(UpgradeScLicenseRequest request);
        string GetScRefreshedLicense(RefreshScLicenseRequest request);
        IEnumerable<ProductBlueprint> GetProductBlueprints(bool isTestUnit);
        IEnumerable<ProductRelease> GetProductReleases();
        bool TestUpdaterServiceEndpoint();
    }
}
