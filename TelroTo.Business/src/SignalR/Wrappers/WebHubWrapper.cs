/*
 * Pushes update-service state to every connected web client through the SignalR hub context. Each
 * Send method converts a business model into its web counterpart with the mapping helper and
 * broadcasts it to all clients. SendSlave does the most work: it compares the server's version
 * with the master's, picks which products and updates to send, and then groups the updates under
 * each product. Updates sent by SendUpdates are flagged as downloaded when a matching gpack file
 * is present in the shared folder. OnConnected only passes the hub's connection context on to
 * handlers of OnConnectedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Business.Comparers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.SignalR.Hubs;
using TelroTo.Business.Model.SignalR.Web;
using NotificationSeverity = TelroTo.Business.Model.SignalR.NotificationSeverity;
using Slave = TelroTo.Business.Model.SignalR.Web.Slave;
using SystemVerificationResult = TelroTo.Business.Model.SignalR.Web.SystemVerificationResult;
using GpackItemType = TelroTo.Business.Model.SignalR.Web.GpackItemType;
using SlaveType = TelroTo.Business.Model.SignalR.Web.SlaveType;

namespace TelroTo.Business.SignalR.Wrappers
{
    public class WebHubWrapper : IWebHubWrapper
    {
        private readonly IMappingHelper _mappingHelper;
        private readonly IMasterBusiness _masterBusiness;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IProductBusiness _productBusiness;

        /// <summary>
        /// GUS SignalR hub property.
        /// </summary>
        private IHubContext WebHub => GlobalHost.ConnectionManager.GetHubContext<WebHub>();

        public event EventHandler<GusHubConnectionContext> OnConnectedEvent;

        /// <summary>
        /// Product ids mapped to the web item type that groups products in the UI. Ids not listed
        /// here become Miscellaneous in GetGpackItemType(Guid), while unlisted update types become
        /// Unknown. SecurityCenterPatch and SecurityCenterServicePack are not in this map, so they
        /// only come from updates.
        /// </summary>
        private readonly Dictionary<Guid, GpackItemType> _productIdToGpackItemType = new Dictionary<Guid, GpackItemType>
        {
            {ProductIds.LorleTro, GpackItemType.Gus},
            {ProductIds.LantedorSelfUpdater, GpackItemType.Gsu},
            {ProductIds.SystemAvailabilityMonitor, GpackItemType.Sam},
            {ProductIds.SecurityCenter, GpackItemType.SecurityCenter},
            {ProductIds.SecurityCenterSdk, GpackItemType.SecurityCenterSdk},
            {ProductIds.SecurityCenterMobile, GpackItemType.GMobile},
            {ProductIds.Patroller, GpackItemType.Patroller},
            {ProductIds.Talrorix, GpackItemType.Update},
            {ProductIds.Windows, GpackItemType.Windows},
            {ProductIds.StreamvaultControlPanel, GpackItemType.StreamvaultControlPanel}
        };

        public WebHubWrapper(IMappingHelper mappingHelper,
            IMasterBusiness masterBusiness,
            IUpdaterServiceParameters updaterServiceParameters,
            IProductBusiness productBusiness)
        {
            _mappingHelper = mappingHelper;
            _masterBusiness = masterBusiness;
            _updaterServiceParameters = updaterServiceParameters;
            _productBusiness = productBusiness;
        }

        public void OnConnected(GusHubConnectionContext context)
        {
            // The null-conditional invoke lets a connection arrive while no handler is attached.
            OnConnectedEvent?.Invoke(this, context);
        }

        public void SendGusState(Model.SignalR.GusState gusState)
        {
            var callbackState = _mappingHelper.Map<Model.SignalR.GusState, Model.SignalR.Web.GusState>(gusState);
            // Clients.All is dynamic, so the client callback name gusState is resolved only when
            // the call is made. It must match the method that web clients register.
            WebHub.Clients.All.gusState(callbackState);
        }

        public void SendNotification(string message, NotificationSeverity severity)
        {
            var mappedSeverity = _mappingHelper.Map<NotificationSeverity, Model.SignalR.Web.NotificationSeverity>(severity);
            WebHub.Clients.All.notification(message, mappedSeverity);
        }

        public void SendAlerts(IEnumerable<TelroTo.Business.Model.Alerts.Alert> alerts)
        {
            // Diagnostic alerts are sorted newest first. Compatibility alerts keep their input
            // order and come before all diagnostic alerts in the mapped list. Alerts of any other
            // type are not sent.
            var diagnosticsAlerts = alerts.OfType<DiagnosticAlert>().OrderByDescending(alert => alert.Timestamp);
            var compatibilityAlerts = alerts.OfType<CompatibilityAlert>();

            var allMappedAlerts = _mappingHelper.Map<IEnumerable<TelroTo.Business.Model.Alerts.Alert>, IEnumerable<TelroTo.Business.Model.SignalR.Web.Alert>>(compatibilityAlerts.Concat<TelroTo.Business.Model.Alerts.Alert>(diagnosticsAlerts));

            WebHub.Clients.All.alerts(allMappedAlerts);
        }

        public void SendSystemVerificationResult(Model.Authentication.UpdateService.SystemVerificationResult systemVerificationResult)
        {
            var mappedResult = _mappingHelper.Map<Model.Authentication.UpdateService.SystemVerificationResult, Model.SignalR.Web.SystemVerificationResult>(systemVerificationResult);

            WebHub.Clients.All.systemVerificationResult(mappedResult);
        }

        public void SendUpdates(IEnumerable<Update> updates)
        {
            // Mapped into a List so that ModifyIsUpdateDownloaded can set flags on the same
            // instances that are then broadcast.
            var allMappedUpdates = _mappingHelper.Map<IEnumerable<TelroTo.Business.Model.Updates.Update>, List<CheckForUpdateProductResult>> (updates);
            
            ModifyIsUpdateDownloaded(allMappedUpdates, updates);

            WebHub.Clients.All.updates(allMappedUpdates);
        }

        public void SendSlave(TelroTo.Business.Model.Slave slave, TelroTo.Business.Model.EntityOperationType entityOperationType)
        {
            var slaveToSend = _mappingHelper.Map<TelroTo.Business.Model.Slave, Slave>(slave);
            slaveToSend.Type = GetSlaveType(slave);
            // "G" is the general date/time pattern, formatted with the current culture.
            slaveToSend.LastSync = slave.LastSync.ToString("G");

            // A server with no State is compared with a null version, and no comparison is set on
            // the mapped State.
            var gusVersionComparison = _masterBusiness.GetGusVersionComparison(slave.State?.Version);
            if (slaveToSend.State != null)
            {
                slaveToSend.State.GusVersionComparison = _mappingHelper.Map<Common.GusVersionComparison, TelroTo.Business.Model.SignalR.Web.GusVersionComparison>(gusVersionComparison);
            }

            var products = new List<LocalProductsAndUpdatesResult>();
            var updates = new List<CheckForUpdateProductResult>();

            // With the same version, the server's own products and updates are sent. With a
            // different version, only the LorleTro service goes out, paired with the master's
            // LorleTro version as its update. Any other comparison leaves both lists empty.
            if (gusVersionComparison == Common.GusVersionComparison.Same)
            {
                products = GetMappedProducts(slave.Products)?.ToList();
                updates = _mappingHelper.Map<List<TelroTo.Business.Model.Updates.Update>, List<CheckForUpdateProductResult>>(slave.Updates);
            }
            else if(gusVersionComparison == Common.GusVersionComparison.Different)
            {
                products = new List<LocalProductsAndUpdatesResult>
                {
                    new LocalProductsAndUpdatesResult
                    {
                        ProductType = GpackItemType.Gus,
                        InstalledVersion = slave.State?.Version,
                        ProductId = ProductIds.LorleTro
                    }
                };

                updates = new List<CheckForUpdateProductResult>()
                {
                    new CheckForUpdateProductResult
                    {
                        ProductType = GpackItemType.Gus,
                        NewVersion = _productBusiness.GetProduct(ProductIds.LorleTro)?.Version,
                        ProductId = ProductIds.LorleTro
                    }
                };
            }

            // Updates are attached to products only when the server has a State and its update
            // service is available. Otherwise the products are sent without being grouped with any
            // updates.
            if (slave.State != null && slave.State.UpdateState != Common.UpdateServiceState.NotAvailable)
            {
                products = GetSlaveProductsAndUpdates(products, updates);
            }

            slaveToSend.Products = products;

            var mappedEntityOperationType = _mappingHelper.Map<TelroTo.Business.Model.EntityOperationType, Model.SignalR.Web.EntityOperationType>(entityOperationType);

            WebHub.Clients.All.slave(slaveToSend, mappedEntityOperationType);
        }

        #region Helper methods

        /// <summary>
        /// For each update, finds the first mapped entry with the same item type and product id. It
        /// then sets the download flag from the shared-folder check. Example: a SecurityCenterPatch
        /// update matches the entry whose ProductType is SecurityCenterPatch, not SecurityCenter.
        /// Two updates with the same type and id both write to that first entry, and the later one
        /// wins. If either list is null, nothing changes.
        /// </summary>
        private void ModifyIsUpdateDownloaded(List<TelroTo.Business.Model.SignalR.Web.CheckForUpdateProductResult> mappedUpdates, IEnumerable<TelroTo.Business.Model.Updates.Update> updates)
        {
            if (mappedUpdates == null || updates == null )
            {
                return;
            }

            foreach (var update in updates)
            {
                var gpackItemType = GetGpackItemType(update.Type);
                var mappedUpdate = mappedUpdates.FirstOrDefault(x => x.ProductType == gpackItemType && update.ProductId == x.ProductId);
                if (mappedUpdate != null)
                {
                    mappedUpdate.IsProductDownloaded = IsGpackDownloaded(update.DownloadUrl, update.Name);
                }
            }
        }

        /// <summary>
        /// Builds the UI product list from installed products. It returns an empty list when
        /// products is null, so callers never receive null from here.
        /// </summary>
        private List<LocalProductsAndUpdatesResult> GetMappedProducts(List<Product> products)
        {
            var productList = new List<LocalProductsAndUpdatesResult>();

            if (products != null)
            {
                // The exact type test keeps every product whose runtime type is not GenericProduct
                // itself. A GenericProduct is dropped only when HiddenFromUI is set.
                var uiProducts = products.Where(x => x.GetType() != typeof(GenericProduct) || (x.GetType() == typeof(GenericProduct) && !(x as GenericProduct).HiddenFromUI));
                // ProductIdComparer fixes the display order. Each entry also gets a friendly
                // release name and notes for its version.
                productList.AddRange(uiProducts.OrderBy(x => x.Id, new ProductIdComparer()).Select(product => new LocalProductsAndUpdatesResult
                {
                    FriendlyVersionName = GetProductReleaseFriendlyName(product.Id, product.Version),
                    ProductName = product.Name,
                    InstalledVersion = product.Version,
                    ProductType = GetGpackItemType(product.Id),
                    ProductNotes = GetProductNotes(product),
                    ProductId = product.Id
                }));

                // Only the first Windows entry is checked. Example: an InstalledVersion with Major
                // 9600 is removed, while 10240 or higher stays. A null version also stays, because
                // the lifted comparison is then false.
                var windowsProduct = productList.FirstOrDefault(x => x.ProductType == GpackItemType.Windows);
                if (windowsProduct?.InstalledVersion?.Major < 10240)
                {
                    productList.Remove(windowsProduct);
                }

                productList.RemoveAll(x => x.ProductType == GpackItemType.Unknown);
            }

            return productList;
        }

        /// <summary>
        /// Notes are the installed features, and only for a product that has the SecurityCenter id
        /// and is a SecurityCenter instance. Every other product gets an empty sequence.
        /// </summary>
        private IEnumerable<string> GetProductNotes(Product product)
        {
            if (product.Id == ProductIds.SecurityCenter && product is SecurityCenter securityCenter)
            {
                return securityCenter.InstalledFeatures;
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Product ids outside _productIdToGpackItemType resolve to Miscellaneous.
        /// </summary>
        private GpackItemType GetGpackItemType(Guid productId)
        {
            if (_productIdToGpackItemType.ContainsKey(productId))
            {
                return _productIdToGpackItemType[productId];
            }

            return GpackItemType.Miscellaneous;
        }

        /// <summary>
        /// Changes the given products in place and returns the same list. Each product gets a new
        /// Updates list. A Security Center product collects its own updates plus patches and
        /// service packs. Any other product takes updates with exactly its item type, so every
        /// Miscellaneous product gets every Miscellaneous update. An update that matches no
        /// product's type is not sent.
        /// </summary>
        private List<LocalProductsAndUpdatesResult> GetSlaveProductsAndUpdates(List<LocalProductsAndUpdatesResult> products, List<CheckForUpdateProductResult> updates)
        {
            foreach (var product in products)
            {
                List<CheckForUpdateProductResult> productUpdates = new List<CheckForUpdateProductResult>();

                // Security Center patches and service packs are merged in the same GUI section.
                if (product.ProductType == GpackItemType.SecurityCenter)
                {
                    productUpdates.AddRange(updates.Where(x => x.ProductType == GpackItemType.SecurityCenter
                                                               || x.ProductType == GpackItemType.SecurityCenterPatch
                                                               || x.ProductType == GpackItemType.SecurityCenterServicePack));
                }
                else
                {
                    productUpdates.AddRange(updates.Where(x => x.ProductType == product.ProductType));
                }

                product.Updates = productUpdates;
            }

            return products;
        }

        private SlaveType GetSlaveType(TelroTo.Business.Model.Slave slave)
        {
            // A server counts as Server when the first product with the SecurityCenter id is a
            // SecurityCenter instance with a ServerId. A null slave, null products, or a missing
            // or differently typed entry gives Miscellaneous.
            return ((slave?.Products?.FirstOrDefault(x => x.Id == ProductIds.SecurityCenter) as SecurityCenter)?.ServerId != null) ? SlaveType.Server : SlaveType.Miscellaneous;
        }

        /// <summary>
        /// True when the gpack file for this download already sits in the shared gpack folder.
        /// </summary>
        private bool IsGpackDownloaded(string downloadUrl, string gpackItemName)
        {
            return File.Exists(GetSharedDownloadDestination(downloadUrl, gpackItemName));
        }

        private string GetSharedDownloadDestination(string downloadUrl, string gpackName)
        {
            // The + binds before ??, so the fallback is gpackName + ".gpack". Example: a URL
            // ending in /files/pkg.gpack checks pkg.gpack in SharedGpackFolderPath. A null URL
            // checks the item name with ".gpack" appended.
            return Path.Combine(_updaterServiceParameters.SharedGpackFolderPath, Path.GetFileName(downloadUrl) ?? gpackName + ".gpack");
        }

        /// <summary>
        /// Converts an update type into a web item type. Patches and service packs keep separate
        /// types here and are merged under Security Center only in GetSlaveProductsAndUpdates.
        /// Unlisted update types map to Unknown.
        /// </summary>
        private static GpackItemType GetGpackItemType(UpdateType updateType)
        {
            switch (updateType)
            {
                case UpdateType.Gus:
                    return GpackItemType.Gus;
                case UpdateType.Gsu:
                    return GpackItemType.Gsu;
                case UpdateType.Sam:
                    return GpackItemType.Sam;
                case UpdateType.SecurityCenterServicePack:
                    return GpackItemType.SecurityCenterServicePack;
                case UpdateType.SecurityCenterPatch:
                    return GpackItemType.SecurityCenterPatch;
                case UpdateType.SecurityCenterSdk:
                    return GpackItemType.SecurityCenterSdk;
                case UpdateType.SecurityCenterMobile:
                    return GpackItemType.GMobile;
                case UpdateType.Patroller:
                    return GpackItemType.Patroller;
                case UpdateType.Talrorix:
                    return GpackItemType.Update;
                case UpdateType.Miscellaneous:
                    return GpackItemType.Miscellaneous;
                case UpdateType.Windows:
                    return GpackItemType.Windows;
                case UpdateType.Grapevine:
                    return GpackItemType.GWeb;
                case UpdateType.StreamvaultControlPanel:
                    return GpackItemType.StreamvaultControlPanel;
                default:
                    return GpackItemType.Unknown;
            }
        }

        private string GetProductReleaseFriendlyName(Guid productId, Version version)
        {
            // The release is looked up by product id and installed version. When no release is
            // found, a null name is passed to VersionHelper.
            var productRelease = _productBusiness.GetProductRelease(productId, version);
            return VersionHelper.GetProductReleaseFriendlyName(productRelease?.Name);
        }

        #endregion
    }
}
