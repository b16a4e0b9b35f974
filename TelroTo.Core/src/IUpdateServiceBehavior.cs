/*
 * Declares the contract through which the update service drives a custom behavior: three events go
 * outward, and the methods cover setup, update checks, downloads and installs, slave enrollment
 * and certificates, authentication and settings. The interface extends IDisposable, so whoever
 * holds an implementation is responsible for disposing it. Several start or queue operations
 * return a Guid, and matching getters take a Guid to look the request up later. Some operations
 * exist both as void calls and as Task-returning ones, and only the latter can be awaited. Many
 * queries take an optional predicate or filter that defaults to null when omitted.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Notifications;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Core.Models;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using UpdateModel = TelroTo.Business.Model.Updates.Update;
using DownloadRequestModel = TelroTo.Business.Model.DownloadRequests.DownloadRequest;
using AppDownloadRequestModel = TelroTo.Business.Model.DownloadRequests.AppDownloadRequest;
using ProxyDownloadRequestModel = TelroTo.Business.Model.DownloadRequests.ProxyDownloadRequest;
using ServiceUser = TelroTo.Business.Model.MasterMessages.ServiceUser;

namespace TelroTo.Core
{
    /// <summary>
    /// Provides a mechanism for communicating events from UpdateService to the custom service behavior.
    /// </summary>
    public interface IUpdateServiceBehavior : IDisposable
    {
        /// <summary>
        /// All three events use the plain EventHandler delegate, so they carry only EventArgs; a
        /// subscriber that needs details has to call back into the behavior's query methods.
        /// </summary>
        event EventHandler WebApiRequiresReboot;
        event EventHandler GetLocalProductsAndUpdates;
        event EventHandler SendProducts;

        /// <summary>
        /// Initialize and Start take no arguments and return nothing, so neither reports an outcome
        /// through its signature.
        /// </summary>
        void Initialize();
        void Start();

        /// <summary>
        /// Asynchronous overload: the install flag travels with the updates, and autoUpdate
        /// defaults to false when omitted; the other DownloadAndInstall overload takes
        /// ProductUpdateInformations and returns void, so it cannot be awaited.
        /// </summary>
        Task DownloadAndInstall(IEnumerable<UpdateModel> updates, bool install, bool autoUpdate = false);

        /// <summary>
        /// The nullable return lets an implementation report that no date exists, so callers must
        /// handle null before using the value.
        /// </summary>
        DateTime? GetLatestSuccessfulLicenseRefresh();

        void TrySetGusAsMaster();

        /// <summary>
        /// selectedUpdateIds defaults to null, so callers can omit it.
        /// </summary>
        IEnumerable<UpdateModel> CheckForUpdate(bool includeSecurityCenterUpdates, IEnumerable<int> selectedUpdateIds = null);
        void DownloadAndInstall(ProductUpdateInformations productsToUpdate);
        DateTime? GetLastOnlineCheck();
        IEnumerable<PeerConfiguration> GetPeerConfigurations();
        IEnumerable<ServerAddress> GetServerAddresses();
        IEnumerable<Product> GetUpdatableProducts();
        Dictionary<GpackItemType, string> GetProductNotes();
        List<GpackItem> GetCurrentUpdateItems();
        InstallationRequests GetLatestInstallationResults();
        UpdateServiceState GetUpdateServiceState();
        /// <summary>
        /// Token-taking overload of the parameterless GetUpdateServiceState; the internet toggles
        /// and the gpack folder deletion also take a string token.
        /// </summary>
        UpdateServiceState GetUpdateServiceState(string token);
        bool IsCheckForUpdateTokenValid(string token);
        bool IsLocalMachineOnly();
        bool IsBackgroundCheckDisabled();
        bool GetForceDisableBackgroundCheck();
        bool PasswordInitializationRequired();

        void ChangeGusPassword(ChangePassword changePassword);

        MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri);

        IEnumerable<GpackItem> RequireAdditionalInformation(IEnumerable<ProductUpdateInformation> selectedProducts);
        void UpdateSecurityCenterAdditionalInformation(Dictionary<string, string> additionalInformation);
        bool DisableInternet(string token);
        bool EnableInternet(string token);
        bool DeleteGpackFolder(string token);
        List<ProductWarnings> GetUpdateWarnings(List<ProductSelectedUpdate> selectedProducts);
        Dictionary<int, string> SetConfiguration(GusConfiguration configuration);
        LogSettings GetLogSettings();
        DownloadSettings GetDownloadSettings();
        string GetMasterGus();
        MasterGusParameters GetMasterGusParameters();
        string GetMasterAddress();
        void GetSlaveUpdates();
        /// <summary>
        /// Overload taking a per-slave selection, alongside the parameterless form above.
        /// </summary>
        void GetSlaveUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection);
        void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation);
        /// <summary>
        /// The only Task-returning slave query; results are looked up by the caller-supplied
        /// uniqueIdentifier string.
        /// </summary>
        Task<InstallationRequests> GetSlaveUpdateResultsAsync(string uniqueIdentifier);
        void LocalGusUpdateRequired();
        /// <summary>
        /// The caller supplies the predicate that decides which slaves are returned; a single slave
        /// is fetched by id with GetSlave.
        /// </summary>
        IEnumerable<Slave> GetSlaves(Func<Slave, bool> selector);
        Slave GetSlave(string slaveId);
        /// <summary>
        /// Takes a caller-owned dictionary of int keys to string values and returns nothing, the
        /// same shape that SetConfiguration returns.
        /// </summary>
        void ValidateAllCredentials(Dictionary<int, string> errors);
        GusVersionComparison GetGusVersionComparison(Version slaveVersion);
        GusServiceUserCredentials GetGusServiceUser();
        WebProxy GetWebProxy();
        int GetServerAdminPort();
        bool AreSlavesInTransitionOrDefault();
        IEnumerable<SlaveTransition> GetServersTransitionOrDefault();
        IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault();
        Session GetSession(string id);
        string GetGusMachineName();
        void Recruit(RecruitmentRequest recruitmentRequest);
        void Recruit(MasterRecruitmentRequest masterRecruitmentRequest);
        Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest);
        /// <summary>
        /// Optional selector defaulting to null, the same pattern used by GetCachedUpdates.
        /// </summary>
        IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(Func<CompatibilityAlert, bool> selector = null);
        void VerifySystem();
        SystemVerificationResult GetSystemVerificationResult();
        IEnumerable<UpdateModel> GetCachedUpdates(Func<UpdateModel, bool> selector = null);
        bool HasInternet();
        bool HasDiskSpace(string fileUrl);
        DownloadDetail GetCurrentDownloadInformation();
        Guid? GetLegacyDownloadToken();

        void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item);
        void SendLegacyProducts(LocalProductsAndUpdatesResults products);
        void SendLegacyProductsAndUpdates(LocalProductsAndUpdatesResults products);

        /// <summary>
        /// These setters identify the slave by a string gusId, except SetSlaveUpdateResults, which
        /// receives an AsyncCallback of InstallationRequests instead.
        /// </summary>
        void SetSlaveGusState(string gusId, GusState gusState);
        void SetSlaveProducts(string gusId, List<Product> products);
        void SetSlaveUpdates(string gusId, List<UpdateModel> updates);
        void SetSlaveUpdateResults(AsyncCallback<InstallationRequests> updateResults);
        void SetSlaveAlerts(string gusId, List<Alert> alerts);

        #region status

        /// <summary>
        /// Get-only, so callers cannot change these values through the interface.
        /// </summary>
        int FirstCheckWaitTime { get; }
        int FirstEnrollWaitTime { get; }

        UpdateServiceState ServiceState { get; }

        #endregion status

        #region Background

        /// <summary>
        /// Returns Task&lt;bool&gt;, so callers must await it to read the outcome, unlike the void
        /// AutoEnroll.
        /// </summary>
        Task<bool> AutoOnlineCheck();
        void AutoEnroll();
        void CompleteInstallation();
        void ScInstallationComplete();
        /// <summary>
        /// Overload of the parameterless ScInstallationComplete that passes
        /// ScInstallationArguments.
        /// </summary>
        void ScInstallationComplete(ScInstallationArguments arguments);
        void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments);
        bool IsUserAdminOrDefault(string username, string password);

        #endregion

        #region Slave enrollment

        GusState GetGusState();
        IEnumerable<Notification> GetNotifications();
        IEnumerable<DiagnosticEntry> GetDiagnostics();

        void RaiseProducts();
        void RaiseGusState();
        GusType GetGusType();
        SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest);

        /// <summary>
        /// Certificates are handled in two forms: this member takes an X509Certificate2 object,
        /// while ReplaceSlaveCertificate takes a thumbprint string.
        /// </summary>
        bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate);
        
        bool ApproveSlave(string slaveId);
        bool RejectSlave(string slaveId);
        bool DeleteSlave(string slaveId);
        bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256);

        PinnedCertificate GetSlavePinnedCertificate(string slaveId);
        #endregion
        #region Exposed from core

        void ExecuteBackgroundActions();
        /// <summary>
        /// diagnosticTypes defaults to null when omitted.
        /// </summary>
        IEnumerable<DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<DiagnosticType> diagnosticTypes = null);
        void SaveGusCertificateThumbprint(string thumbprint);
        GusInitialization GetGusInitialization();
        bool IsPreviouslyEnrolledOrDefault(string gusId);
        /// <summary>
        /// Both QueueDownloadRequest overloads return a Guid; GetDownloadRequest and
        /// GetDownloadFilePath each take a Guid to look a request up later.
        /// </summary>
        Guid QueueDownloadRequest(AppDownloadRequestModel appDownloadRequest);
        Guid QueueDownloadRequest(ProxyDownloadRequestModel appDownloadRequest);
        DownloadRequestModel GetDownloadRequest(Guid id);
        string GetDownloadFilePath(Guid downloadRequestId);
        bool ValidateCurrentPassword(string currentPassword);
        Peer GetActiveProxy();

        string GetGusCertificateThumbprint();
        string GetDownloadFolder();

        ProductRelease GetProductRelease(Guid productId, Version version);

        /// <summary>
        /// refresh defaults to false; products and compatibilityProducts are passed as separate
        /// sequences.
        /// </summary>
        IEnumerable<UpdateModel> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool refresh = false);
        IEnumerable<Gpack> GetGpacks(IEnumerable<int> gpackIds);

        /// <summary>
        /// Four overloads return a ClaimsIdentity: from a client certificate request, a user name
        /// and password, a web token, or a user name and password plus an extra key.
        /// </summary>
        ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request);
        ClaimsIdentity Authenticate(string userName, string password);
        ClaimsIdentity Authenticate(string securityCenterWebToken);
        ClaimsIdentity Authenticate(string userName, string password, string debugApiKey);

        Settings GetSettings();
        /// <summary>
        /// Returns a Settings value, which callers can use rather than the object they passed in.
        /// </summary>
        Settings SaveSettings(Settings settings);

        ServiceUser GetServiceUser();
        ServiceUser SaveServiceUser(NewServiceUser serviceUser);
        bool DeleteServiceUser();

        IEnumerable<Product> GetProducts(Func<Product, bool> selector);
        Product GetProduct(Guid id);

        /// <summary>
        /// Both start methods take an int array of gpack ids and return a Guid of the type
        /// GetUpdateRequest accepts.
        /// </summary>
        Guid StartUpdateDownloads(int[] gpackIds);

        Guid StartUpdateInstallations(int[] gpackIds);

        UpdateRequest GetUpdateRequest(Guid id);

        bool IsAutomaticInstallationAllowed(GpackItem gpackItem);

        /// <summary>
        /// autoUpdate defaults to false, the same default as the asynchronous DownloadAndInstall.
        /// </summary>
        Task InstallItemsAsync(GpackItems items, bool autoUpdate = false);

        bool IsGpackDownloaded(string downloadUrl, string downloadName);

        #endregion
    }
}
