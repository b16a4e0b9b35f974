/*
 * Turns a slave's reported product update state into an UpdateMessage of instructions.
 * GetUpdateMessage first compares the slave's version with the locally installed update service
 * version: a slave that is behind, or has no known version, gets a single MandatoryUpdate and
 * nothing else. Otherwise GetUpdate maps each reported product update to a download, a plain
 * install or a Security Center style install. That install's options come from the master's
 * additional information keys, and each is filled only when the slave's Security Center product
 * points at a known server or at the main server.
 */
namespace TelroTo.Business.SignalR.Factories {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TelroTo.Business.Managers;
    using TelroTo.Business.Model.ProductModels;
    using TelroTo.Business.Model.SignalR.Master;
    using TelroTo.Business.Repositories;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Extensions;
    using TelroTo.Common.Logging;
    using CollectionPolicy = TelroTo.Business.Model.SignalR.Master.CollectionPolicy;

    public class UpdateMessageFactory: IUpdateMessageFactory {
        private readonly ILoggerHelper _logger;
        private readonly ISlaveManager _slaveManager;
        private readonly IServerManager _serverManager;
        private readonly IProductRepository _productRepository;

        public UpdateMessageFactory(
            ILogHelperFactory logHelperFactory,
            ISlaveManager slaveManager,
            IServerManager serverManager,
            IProductRepository productRepository
        ) {
            _slaveManager = slaveManager;
            _serverManager = serverManager;
            _productRepository = productRepository;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(UpdateMessageFactory));
        }

        public UpdateMessage GetUpdateMessage(SlaveProductUpdateInformations slaveProductUpdates, Dictionary<string, string> masterAdditionalInformation) {
            var updates = new List<Update>();

            // Retrieve GSU
            var gsu = _productRepository.GetProduct(ProductIds.LorleTro);

            // If the product or its version is missing, the fallback below is 1000.0.0.0, so any
            // slave reporting a lower version then gets a MandatoryUpdate.
            var gsuVersion = gsu?.Version;
            // If GSU was null
            if (gsuVersion == null) {
                // Log
                _logger.TraceError("*************** Lantedor Update Service is not installed on this machine. ***************");

                // Set to max version to not depend on its version
                gsuVersion = new Version("1000.0.0.0");
            }

            // Check if GSU update is necesarry
            var slave = _slaveManager.GetSingle(slaveProductUpdates.Id);
            // A slave that is not found, or has no state or version, is treated as outdated; the
            // early return means no product updates go out with the mandatory one.
            if (slave?.State?.Version == null || slave.State.Version < gsuVersion) {
                updates.Add(new MandatoryUpdate());
                return new UpdateMessage(updates);
            }

            if (slaveProductUpdates.ProductUpdateInformations?.ProductUpdateInformation == null) {
                // This slave is up to date
                return new UpdateMessage(updates);
            }

            var productUpdateInformations = slaveProductUpdates.ProductUpdateInformations;

            // Iterate through message updates to generate the new message to send back
            foreach (var productUpdateInformation in productUpdateInformations.ProductUpdateInformation) {
                // The Install flag belongs to the whole batch, so every entry in one message is a
                // download or every entry is an install, never a mix.
                var currentUpdate = GetUpdate(
                    slaveProductUpdates.Id,
                    productUpdateInformation,
                    productUpdateInformations.Install,
                    masterAdditionalInformation);

                // Null entries in the reported list come back as null and are skipped.
                if (currentUpdate != null) {
                    updates.Add(currentUpdate);
                }
            }

            return new UpdateMessage(updates);
        }

        private Update GetUpdate(
            string slaveId,
            ProductUpdateInformation update,
            bool install,
            Dictionary<string, string> masterAdditionalInformation
        ) {
            // Return early if update is null
            if (update == null) {
                return null;
            }

            // Prepare download message if requested
            if (!install) {
                // Only the id is sent, and no additional information is read.
                return new DownloadUpdate(update.Id);
            }

            // Prepare install message depending on update type
            switch (update.Type) {
                // Executable and SecurityCenter items get all four options; SecurityDesk gets the
                // same except AllowSqlServerExpressUpgrade, which keeps its default.
                case GpackItemType.Executable:
                case GpackItemType.SecurityCenter:
                    return new InstallSecurityCenterUpdate(update.Id) {
                        ServiceUser = GetServiceUser(slaveId, masterAdditionalInformation),
                        CollectionPolicy = GetCollectionPolicy(slaveId, masterAdditionalInformation),
                        EnableGusIntegration = GetEnableGusIntegration(slaveId, masterAdditionalInformation),
                        AllowSqlServerExpressUpgrade = GetAllowSqlServerExpressUpgrade(slaveId, masterAdditionalInformation),
                    };
                case GpackItemType.SecurityDesk:
                    return new InstallSecurityCenterUpdate(update.Id) {
                        ServiceUser = GetServiceUser(slaveId, masterAdditionalInformation),
                        CollectionPolicy = GetCollectionPolicy(slaveId, masterAdditionalInformation),
                        EnableGusIntegration = GetEnableGusIntegration(slaveId, masterAdditionalInformation),
                    };
                default:
                    return new InstallUpdate(update.Id);
            }
        }

        /// <summary>
        /// Credentials are returned only when the slave has a Security Center product with a server
        /// id and both SERVICEUSERNAME and SERVICEPASSWORD are present; otherwise the result is
        /// null.
        /// </summary>
        private ServiceUser GetServiceUser(string slaveId, Dictionary<string, string> additionalInformation) {
            var gusSlave = _slaveManager.GetSingle(slaveId);
            if (GetServerIdFromProductsOrDefault(gusSlave) == null) {
                return null;
            }

            if (additionalInformation.ContainsKey("SERVICEUSERNAME") && additionalInformation.ContainsKey("SERVICEPASSWORD")) {
                return new ServiceUser {
                    User = additionalInformation["SERVICEUSERNAME"],
                    Password = additionalInformation["SERVICEPASSWORD"]
                };
            }

            return null;
        }

        private CollectionPolicy? GetCollectionPolicy(string slaveId, Dictionary<string, string> additionalInformation) {
            if (!IsMainServer(slaveId)) {
                return null;
            }

            CollectionPolicy collectionPolicy;
            // Parsing ignores case, and Enum.TryParse also accepts numeric strings; a missing key,
            // an unknown name or a slave that is not the main server yields null.
            if (additionalInformation.ContainsKey("COLLECT") && Enum.TryParse(additionalInformation["COLLECT"], true, out collectionPolicy)) {
                return collectionPolicy;
            }

            return null;
        }

        /// <summary>
        /// Unlike the options tied to the main server, this one needs only that the slave's
        /// Security Center server id resolves to a stored server, and it yields false rather than
        /// null.
        /// </summary>
        private bool GetAllowSqlServerExpressUpgrade(string slaveId, Dictionary<string, string> additionalInformation) {
            if (!IsServer(slaveId)) {
                return false;
            }

            bool allowSqlServerExpressUpgrade;
            // Boolean.TryParse accepts only true or false in any casing, so a value such as 1 or
            // yes falls back to false.
            if (additionalInformation.ContainsKey("ALLOWSQLUPGRADE") && Boolean.TryParse(additionalInformation["ALLOWSQLUPGRADE"], out allowSqlServerExpressUpgrade)) {
                return allowSqlServerExpressUpgrade;
            }

            return false;
        }

        /// <summary>
        /// Null, not false, covers a slave that is not the main server and a missing or unparsable
        /// value, so an unset option stays distinct from an explicit false.
        /// </summary>
        private bool? GetEnableGusIntegration(string slaveId, Dictionary<string, string> additionalInformation) {
            if (!IsMainServer(slaveId)) {
                return null;
            }

            bool enableGusIntegration;
            if (additionalInformation.ContainsKey("ENABLE_GUS_INTEGRATION") && Boolean.TryParse(additionalInformation["ENABLE_GUS_INTEGRATION"], out enableGusIntegration)) {
                return enableGusIntegration;
            }

            return null;
        }

        /// <summary>
        /// A null slave, no products, no product with the SecurityCenter id, or a product that is
        /// not a Security Center instance all give null.
        /// </summary>
        private Guid? GetServerIdFromProductsOrDefault(Model.Slave slave) {
            return (slave?.Products?.FirstOrDefault(x => x.Id == ProductIds.SecurityCenter) as Model.Products.SecurityCenter)?.ServerId;
        }

        // Checks if the current slave has SC installed as a main server
        private bool IsMainServer(string slaveId) {
            try {
                var slave = _slaveManager.GetSingle(slaveId);
                var serverId = GetServerIdFromProductsOrDefault(slave);
                // SingleOrDefault throws when more than one server is flagged as main; the catch
                // logs that, like any other failure, and returns false.
                var mainServer = _serverManager.GetMultiple(x => x.IsMainServer).SingleOrDefault();

                if (mainServer == null || serverId == null) {
                    return false;
                }

                return mainServer.IdEquals(serverId.Value);
            } catch (Exception e) {
                _logger.TraceError(e, "Failed to verify if enable gus integration is required in additional information");
                return false;
            }
        }

        private bool IsServer(string slaveId) {
            try {
                var slave = _slaveManager.GetSingle(slaveId);
                var serverId = GetServerIdFromProductsOrDefault(slave);
                if (serverId == null) {
                    return false;
                }

                // A server id that matches no stored server counts as not a server.
                var server = _serverManager.GetSingle(serverId.Value);
                if (server == null) {
                    return false;
                }

                return true;
            } catch (Exception e) {
                _logger.TraceError(e, "Failed to verify if Allow SQL Server Express Upgrade is required in additional information");
                return false;
            }
        }
    }
}
