/*
 * Declares the master-side operations. These cover setting the Server Admin password, port and
 * Directory, tracking slaves, servers and their transitions, recruiting, and verifying the system
 * id. Several setters take a Dictionary<int, string> named errors instead of returning a result.
 * Slaves are read through a selector or by Gus id and changed through an Action<Slave>. Two events
 * report slave changes and changes to the system verification result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Business.Events;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IMasterBusiness
    {
        event EventHandler SystemVerificationResultChanged;
        event EventHandler<EntityChangedEventArgs<Slave>> SlaveChanged;

        void SetServerAdminPassword(string passwordChange, Dictionary<int, string> errors);
        bool ChangeSecurityCenterDirectory(string directory, Dictionary<int, string> errors);
        bool IsSecurityCenterDirectoryInstalled();
        void SetGusAsMaster();
        bool IsLocal(Uri baseAddress);
        void ValidateAllCredentials(Dictionary<int, string> errors);
        bool IsCollectionPolicyOptionSupported();
        GusVersionComparison GetGusVersionComparison(Version slaveVersion);
        /// <summary>
        /// This overload takes a definite port, while the next one also accepts null.
        /// </summary>
        void ChangeServerAdminPort(int serverAdminPort, bool directoryModified, Dictionary<int, string> errors);
        /// <summary>A null port leaves the saved port unchanged.</summary>
        void ChangeServerAdminPort(int? serverAdminPort, bool directoryModified, Dictionary<int, string> errors);
        void TrySetMasterAsPeer();
        void TryFixMasterPeer(LocalMachineInformation oldLocalMachineInformation);
        /// <summary>
        /// The selector is required here, unlike the optional selectors on the product and update
        /// interfaces.
        /// </summary>
        IEnumerable<Slave> GetSlaves(Func<Slave, bool> selector);
        Slave GetSlave(string gusId);
        Server GetServer(Guid serverId);
        /// <summary>
        /// This takes an Action&lt;Slave&gt; delegate rather than a new Slave, so callers describe
        /// the change to make.
        /// </summary>
        void SetSlave(string gusId, Action<Slave> action);
        void TrySetScRestAuthorization();
        void RefreshDiagnostics();
        bool TrySetServerList();
        /// <summary>
        /// The class constraint limits T to reference types, and ICallbackManager declares the same
        /// signature.
        /// </summary>
        bool TrySetAsyncCallbackResult<T>(AsyncCallback<T> asyncCallbackResult) where T : class;
        /// <summary>
        /// This returns a Task, so callers await the results for the slave with the given unique
        /// identifier.
        /// </summary>
        Task<InstallationRequests> GetSlaveUpdateResultsAsync(string uniqueIdentifier);
        bool AreSlavesInTransitionOrDefault();
        IEnumerable<SlaveTransition> GetServersTransitionOrDefault();
        IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault();
        bool IsPreviouslyEnrolledOrDefault(string gusId);
        /// <summary>
        /// This is paired with a nullable overload just below.
        /// </summary>
        void SetIsScGusIntegrationDisabled(bool isScGusIntegrationDisabled);
        /// <summary>A null value leaves the saved setting unchanged.</summary>
        void SetIsScGusIntegrationDisabled(bool? isScGusIntegrationDisabled);
        string GetGusMachineName();
        void Recruit(RecruitmentRequest recruitmentRequest);
        Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest);
        /// <summary>
        /// This is paired with a nullable overload just below.
        /// </summary>
        void SetUseMainAsProxy(bool useMainAsProxy);
        /// <summary>A null value leaves the saved setting unchanged.</summary>
        void SetUseMainAsProxy(bool? useMainAsProxy);
        /// <summary>
        /// The custom server address list is optional and defaults to null.
        /// </summary>
        void SetServerAddresses(IEnumerable<ServerAddress> customServerAddresses = null);
        void VerifySystemId();
        SystemVerificationResult GetSystemVerificationResult();
        /// <summary>
        /// Despite the Is prefix, this returns Task&lt;DirectoryValidation&gt; rather than bool,
        /// and it must be awaited.
        /// </summary>
        Task<DirectoryValidation> IsSecurityCenterRestValid();
        void SetDefaultScRestEndpoint();
    }
}
