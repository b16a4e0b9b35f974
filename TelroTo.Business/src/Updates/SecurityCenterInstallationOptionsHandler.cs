/*
 * Answers a request for the optional installer choices to offer for a set of selected machines,
 * returning a list that may include EAD compatibility support and an embedded SQL database
 * upgrade. Each choice is checked on its own against the matching slaves from the master business,
 * the servers known to the server manager, and the Security Center update versions judged by the
 * product business. Both checks log their outcome and turn any exception into false, so a failure
 * hides the option rather than failing the request.
 */
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IProductBusiness = TelroTo.Business.Interfaces.IProductBusiness;


namespace TelroTo.Business.Updates
{
    /// <summary>
    /// Class that handles in which InstallationOptions are relevant to the Custom installation.
    /// </summary>
    public class SecurityCenterInstallationOptionsHandler :
        IRequestHandler<GetSecurityCenterInstallationOptionsRequest,
            IEnumerable<SecurityCenterInstallationOptions>>
    {
        private readonly ILoggerHelper _logger;
        private readonly IMasterBusiness _masterBusiness;
        private readonly IServerManager _serverManager;
        private readonly IProductBusiness _productBusiness;

        /// <summary>
        /// The logger is named after this class, and the other dependencies are stored as given.
        /// </summary>
        public SecurityCenterInstallationOptionsHandler(ILogHelperFactory logHelperFactory, IMasterBusiness masterBusiness,
            IServerManager serverManager, IProductBusiness productBusiness)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(SecurityCenterInstallationOptionsHandler));
            _masterBusiness = masterBusiness;
            _serverManager = serverManager;
            _productBusiness = productBusiness;
        }

        /// <summary>
        /// All the work runs synchronously before the already-completed task is returned.
        /// </summary>
        public async Task<IEnumerable<SecurityCenterInstallationOptions>> HandleAsync(GetSecurityCenterInstallationOptionsRequest request, CancellationToken cancellationToken = new CancellationToken())
        {
            return await Task.FromResult(GetSecurityCenterInstallationOptions(request));
        }

        /// <summary>
        /// Get a filtered list of SecurityCenterInstallationOptions, depending on which options are enabled
        /// and relevant to be displayed for the selected machines and their updates
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        IEnumerable<SecurityCenterInstallationOptions> GetSecurityCenterInstallationOptions(GetSecurityCenterInstallationOptionsRequest request)
        {
            // Options come in a fixed order, EAD compatibility first and SQL upgrade second; an
            // empty list means neither applies.
            var options = new List<SecurityCenterInstallationOptions>();

            if (IsCollectionPolicyOptionSupported(request.SelectedMachines))
            {
                options.Add(SecurityCenterInstallationOptions.SupportCompatibilityWithEad);
            }

            if (IsSqlUpgradeOptionSupported(request.SelectedMachines))
            {
                options.Add(SecurityCenterInstallationOptions.UpgradeEmbeddedSqlDatabase);
            }

            return options;
        }

        private bool IsCollectionPolicyOptionSupported(IEnumerable<SlaveProductUpdateInformations> selectedMachines)
        {
            try
            {
                // A null selection yields false, but an empty one still reaches the master-level
                // gate and then finds no main-server slave.
                if (selectedMachines != null)
                {
                    if (!_masterBusiness.IsCollectionPolicyOptionSupported())
                    {
                        return false;
                    }

                    var selectedSlaves = _masterBusiness.GetSlaves(x => selectedMachines.Any(y => x.IdEquals(y.Id)));
                    // SingleOrDefault throws if more than one main server exists, and the catch
                    // below turns that into false.
                    var mainServer = _serverManager.GetMultiple(x => x.IsMainServer).SingleOrDefault();

                    if (mainServer != null)
                    {
                        // Finds the selected slave whose Security Center product points at the
                        // main server; two such slaves also throw and give false.
                        var mainSecurityCenterSlave = selectedSlaves.SingleOrDefault(
                            x =>
                            {
                                var serverId = GetServerIdOrDefault(x);
                                return serverId.HasValue && mainServer.IdEquals(serverId.Value);
                            });

                        // Only the first Security Center update is considered, and a missing slave
                        // or update passes a null version to the product business.
                        var exportUpdate = mainSecurityCenterSlave?.Updates?.FirstOrDefault(x => x.Type == UpdateType.SecurityCenter);

                        if (_productBusiness.IsCollectionPolicyOptionSupported(exportUpdate?.Version))
                        {
                            _logger.TraceInformation("Security Center 5.6 or greater update detected - Display Collection Policy options in installer.");
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to check if Collection Policy options are displayable");
            }

            _logger.TraceInformation("Collection Policy options should not be displayed.");
            return false;
        }

        private bool IsSqlUpgradeOptionSupported(IEnumerable<SlaveProductUpdateInformations> selectedMachines)
        {
            // Unlike the collection policy check, null and empty selections are both rejected up
            // front.
            if (selectedMachines.IsNullOrEmpty())
            {
                return false;
            }

            try
            {
                var selectedSlaves = _masterBusiness.GetSlaves(x => selectedMachines.Any(y => x.IdEquals(y.Id)));
                var servers = _serverManager.GetMultiple();

                // Consider slaves that are no longer managed because there SC server are still using Sql Express.
                var slavesThatNeedSqlExpressUpgrade = selectedSlaves.Where(x =>
                {
                    var serverId = GetServerIdOrDefault(x);
                    return serverId.HasValue && servers.Any(y => y.IdEquals(serverId.Value));
                });

                if (slavesThatNeedSqlExpressUpgrade.IsNullOrEmpty() == false)
                {
                    // A qualifying slave with null Updates makes SelectMany throw, which the catch
                    // turns into false. Example: two slaves sharing one update object have it
                    // checked once after Distinct, and one supported Security Center version
                    // anywhere is enough.
                    var anyCompatible = slavesThatNeedSqlExpressUpgrade.SelectMany(x => x.Updates).Distinct().Any(x =>
                    {
                        return x.Type == UpdateType.SecurityCenter && _productBusiness.IsSqlUpgradeOptionSupported(x.Version);
                    });

                    if (anyCompatible)
                    {
                        _logger.TraceInformation("Security Center 5.10 or greater update detected - " +
                                                 "Display SQL Server Express Upgrade option in installer.");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to check if SQL Server Upgrade option is displayable");
            }

            _logger.TraceInformation("SQL upgrade option should not be displayed.");
            return false;
        }

        private Guid? GetServerIdOrDefault(Slave slave)
        {
            // Returns null when the slave, its products, a Security Center product entry or its
            // cast to SecurityCenter is missing.
            return (slave?.Products?.FirstOrDefault(x => x.Id == ProductIds.SecurityCenter) as SecurityCenter)?.ServerId;
        }
    }
}
