using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Core;
using TelroTo.Core.Models;

namespace TelroTo.Web.Proxy
{
    /// <summary>
    /// What the web API asks of the update engine: each call goes to the engine that was current
    /// when the web host started, with the web bodies mapped to the engine's models.
    /// </summary>
    public class WebProxyClient
    {
        private readonly IUpdateServiceBehavior _updateServiceBehavior;
        private readonly IMappingHelper _mappingHelper;

        public WebProxyClient(IUpdateServiceBehavior updateServiceBehavior, IMappingHelper mappingHelper)
        {
            _updateServiceBehavior = updateServiceBehavior;
            _mappingHelper = mappingHelper;
        }

        /// <summary>
        /// True when the password is the update service's current one.
        /// </summary>
        public bool ValidateCurrentPassword(string password)
        {
            return _updateServiceBehavior.ValidateCurrentPassword(password);
        }

        /// <summary>
        /// Tells the engine that an installation (Security Center or another product) finished.
        /// </summary>
        public void SoftwareInstallationCompleted(Models.SoftwareInstallationArguments arguments)
        {
            var businessArguments = _mappingHelper.Map<Models.SoftwareInstallationArguments, SoftwareInstallationArguments>(arguments);
            _updateServiceBehavior.SoftwareInstallationCompleted(businessArguments);
        }

        /// <summary>
        /// The folder whose gpacks this service shares with its peers: "SharedGpacks" in the
        /// download folder.
        /// </summary>
        public string GetSharedGpacksFolder()
        {
            return Path.Combine(_updateServiceBehavior.GetDownloadSettings().DownloadPath, GlobalConstants.SHARED_GPACK_FOLDER_NAME);
        }

        public bool HasInternet()
        {
            return _updateServiceBehavior.HasInternet();
        }

        public bool HasDiskSpace(string fileUrl)
        {
            return _updateServiceBehavior.HasDiskSpace(fileUrl);
        }

        public bool IsLocalMachineOnly()
        {
            return _updateServiceBehavior.IsLocalMachineOnly();
        }

        public DownloadDetail GetCurrentDownloadInformation()
        {
            return _updateServiceBehavior.GetCurrentDownloadInformation();
        }

        public Guid? GetLegacyDownloadToken()
        {
            return _updateServiceBehavior.GetLegacyDownloadToken();
        }

        public MasterGusParameters GetMasterGusParameters()
        {
            return _updateServiceBehavior.GetMasterGusParameters();
        }

        /// <summary>
        /// A slave asks to enrol with this master; the answer is its enrolment state.
        /// </summary>
        public SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest request)
        {
            return _updateServiceBehavior.EnrollSlave(request);
        }

        public bool ApproveSlave(string slaveId)
        {
            return _updateServiceBehavior.ApproveSlave(slaveId);
        }

        /// <summary>
        /// The id of the approved slave that presented this TLS client certificate, the one this master
        /// pinned and activated for it (as its hub session is authenticated), and, when an id is named,
        /// whose id that is; null for any other, or when several slaves hold the certificate and none is named.
        /// </summary>
        public string GetApprovedSlaveId(X509Certificate2 certificate, string slaveId)
        {
            var thumbprint = certificate?.GetCertificateThumbprintSha256();
            var slaves = _updateServiceBehavior.GetSlaves(slave => thumbprint != null && slave.EnrollmentState == SlaveEnrollmentState.Approved
                && string.Equals(slave.ThumbprintSha256, thumbprint, StringComparison.OrdinalIgnoreCase) && (slaveId == null || slave.IdEquals(slaveId))).ToList();
            return slaves.Count == 1 && _updateServiceBehavior.GetSlavePinnedCertificate(slaves[0].Id)?.Active == true ? slaves[0].Id : null;
        }

        public void SetSlaveGusState(string slaveId, GusState gusState)
        {
            _updateServiceBehavior.SetSlaveGusState(slaveId, gusState);
        }

        public void SetSlaveProducts(string slaveId, List<Product> products)
        {
            _updateServiceBehavior.SetSlaveProducts(slaveId, products);
        }

        public void SetSlaveUpdates(string slaveId, List<Update> updates)
        {
            _updateServiceBehavior.SetSlaveUpdates(slaveId, updates);
        }

        public void SetSlaveAlerts(string slaveId, List<Alert> alerts)
        {
            _updateServiceBehavior.SetSlaveAlerts(slaveId, alerts);
        }

        /// <summary>
        /// A slave's answer to the master's request for its update results (the request's id).
        /// </summary>
        public void SetSlaveUpdateResults(Guid requestId, InstallationRequests updateResults)
        {
            _updateServiceBehavior.SetSlaveUpdateResults(new AsyncCallback<InstallationRequests>(requestId, updateResults));
        }

        public void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item)
        {
            _updateServiceBehavior.DownloadGpackItemForPeer(item);
        }
    }
}
