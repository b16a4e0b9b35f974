using System;
using System.IO;
using TelroTo.Business.Model;
using TelroTo.Common.Constants;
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

        public void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item)
        {
            _updateServiceBehavior.DownloadGpackItemForPeer(item);
        }
    }
}
