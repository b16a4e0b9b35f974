/*
 * Carries this GUS's side of the traffic with a master GUS: sending state, products, updates,
 * alerts and update results, enrolling, accepting recruitment and replacing the client certificate
 * on the master. Each outgoing call rebuilds MasterServiceOptions from the stored master address,
 * unique identifier and certificate thumbprint, adds a pin certificate validator and asks the
 * master service factory for a new proxy. The enrollment state and master address are kept in the
 * updater service parameters, which TryEnroll, Enroll and RecruitmentEnroll read and overwrite, so
 * each step sees what the previous one saved. Send failures caused by certificates either set a
 * diagnostic warning or raise CertificateChanged with the SHA-256 thumbprint the master expects.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Factories;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business
{
    public class SlaveBusiness : ISlaveBusiness
    {
        #region Private Fields

        private readonly ILoggerHelper _logger;

        private readonly IMasterServiceFactory _masterServiceFactory;

        /// <summary>
        /// Shared persistent store for the master address, enrollment state, unique identifier and
        /// client certificate thumbprint. Every method here reads it again on each call rather than
        /// caching values.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IDiagnosticManager _diagnosticManager;
        private readonly IGusTypeManager _gusTypeManager;
        private readonly ISecurityCenterInfoManagerResolver _securityCenterInfoManagerResolver;
        private readonly ILantedorServerConfigManager _lantedorServerConfigManager;
        private readonly IMobileConfigManager _mobileConfigManager;
        private readonly IUriHelper _uriHelper;
        private readonly ICertificateValidatorFactory _certificateValidatorFactory;
        #endregion

        #region Constructors

        /// <summary>
        /// Dependencies are stored as given; the logger is created once under the category
        /// "SlaveBusiness".
        /// </summary>
        public SlaveBusiness(ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters, IDiagnosticManager diagnosticManager, IGusTypeManager gusTypeManager, IMasterServiceFactory masterServiceFactory, ISecurityCenterInfoManagerResolver securityCenterInfoManagerResolver, ILantedorServerConfigManager lantedorServerConfigManager, IMobileConfigManager mobileConfigManager, IUriHelper uriHelper, ICertificateValidatorFactory certificateValidatorFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper("SlaveBusiness");

            _updaterServiceParameters = updaterServiceParameters;
            _diagnosticManager = diagnosticManager;
            _gusTypeManager = gusTypeManager;

            _masterServiceFactory = masterServiceFactory;
            _securityCenterInfoManagerResolver = securityCenterInfoManagerResolver;
            _lantedorServerConfigManager = lantedorServerConfigManager;
            _mobileConfigManager = mobileConfigManager;
            _uriHelper = uriHelper;
            _certificateValidatorFactory = certificateValidatorFactory;
        }

        #endregion
        
        /// <summary>
        /// Raised only from the five Send methods, when the master reports a certificate mismatch;
        /// the argument is the SHA-256 thumbprint carried by that exception.
        /// </summary>
        public event EventHandler<string> CertificateChanged; 

        #region ISlaveBusiness Implementation

        #region ISlaveWcfManager Implementation

        /// <summary>
        /// Returns without sending when no usable master address exists. Exceptions from the send
        /// are absorbed inside the try: a TLS trust failure marks the master certificate untrusted,
        /// a mismatch raises CertificateChanged, and anything else is only logged. A successful
        /// send marks the certificate trusted. Exceptions from building the options or proxy fall
        /// outside the try and reach the caller.
        /// </summary>
        public void SendGusState(GusState gusState)
        {
            var masterServiceOptions = GetMasterServiceOptions();
            
            if (masterServiceOptions != null)
            {
                // A new validator list and proxy are built on every call, so a changed thumbprint
                // or address takes effect at once.
                var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
                var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);
                try
                {
                    _logger.TraceDebug("Sending state to Master...");
                    masterService.SendGusState(gusState);
                    SetMasterGusCertificateDiagnostic(true);
                }
                catch (WebException webException) when (webException.Status == WebExceptionStatus.TrustFailure)
                {
                    _logger.TraceWarning(webException, "Connection refused, server certificate could not be validated");
                    SetMasterGusCertificateDiagnostic(false);
                }
                catch (CertificateMismatchException certificateMismatchException)
                {
                    _logger.TraceError(certificateMismatchException, CommonResources.STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN);
                    OnCertificateChanged(certificateMismatchException.ExpectedThumbprintSha256);
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_SEND_GUS_STATE_TO_MAIN);
                }
            }
        }

        /// <summary>
        /// Same flow as SendGusState, sending the product list instead.
        /// </summary>
        public void SendProducts(IEnumerable<Product> products)
        {
            var masterServiceOptions = GetMasterServiceOptions();

            if (masterServiceOptions != null)
            {
                var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
                var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);
                try
                {
                    _logger.TraceDebug("Sending products to Master...");
                    masterService.SendProducts(products);
                    SetMasterGusCertificateDiagnostic(true);
                }
                catch (WebException webException) when (webException.Status == WebExceptionStatus.TrustFailure)
                {
                    _logger.TraceWarning(webException, "Connection refused, server certificate could not be validated");
                    SetMasterGusCertificateDiagnostic(false);
                }
                catch (CertificateMismatchException certificateMismatchException)
                {
                    _logger.TraceError(certificateMismatchException, CommonResources.STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN);
                    OnCertificateChanged(certificateMismatchException.ExpectedThumbprintSha256);
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_SEND_PRODUCTS_TO_MAIN);
                }
            }
        }

        /// <summary>
        /// Same flow as SendGusState, sending the update list instead.
        /// </summary>
        public void SendUpdates(IEnumerable<Update> updates)
        {
            var masterServiceOptions = GetMasterServiceOptions();

            if (masterServiceOptions != null)
            {
                var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
                var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);
                try
                {
                    _logger.TraceDebug("Sending updates to Master...");
                    masterService.SendUpdates(updates);
                    SetMasterGusCertificateDiagnostic(true);
                }
                catch (WebException webException) when (webException.Status == WebExceptionStatus.TrustFailure)
                {
                    _logger.TraceWarning(webException, "Connection refused, server certificate could not be validated");
                    SetMasterGusCertificateDiagnostic(false);
                }
                catch (CertificateMismatchException certificateMismatchException)
                {
                    _logger.TraceError(certificateMismatchException, CommonResources.STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN);
                    OnCertificateChanged(certificateMismatchException.ExpectedThumbprintSha256);
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN);
                }
            }
        }

        /// <summary>
        /// Same flow as SendGusState, but both error paths log a literal message instead of a
        /// resource string.
        /// </summary>
        public void SendAlerts(IEnumerable<Alert> alerts)
        {
            var masterServiceOptions = GetMasterServiceOptions();

            if (masterServiceOptions != null)
            { 
                var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
                var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);
                try
                {
                    _logger.TraceDebug("Sending alerts to Master...");
                    masterService.SendAlerts(alerts);
                    SetMasterGusCertificateDiagnostic(true);
                }
                catch (WebException webException) when (webException.Status == WebExceptionStatus.TrustFailure)
                {
                    _logger.TraceWarning(webException, "Connection refused, server certificate could not be validated");
                    SetMasterGusCertificateDiagnostic(false);
                }
                catch (CertificateMismatchException certificateMismatchException)
                {
                    _logger.TraceError(certificateMismatchException, "Failed to send Alerts to Main GUS");
                    OnCertificateChanged(certificateMismatchException.ExpectedThumbprintSha256);
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, "Failed to send Alerts to Main GUS");
                }
            }
        }

        /// <summary>
        /// Same flow as SendGusState. The callback's Id and Payload go to the master as separate
        /// arguments. Because they are read inside the try, a null callback ends in the general
        /// catch and is only logged.
        /// </summary>
        public void SendUpdateResults(AsyncCallback<InstallationRequests> updateResults)
        {
            var masterServiceOptions = GetMasterServiceOptions();

            if (masterServiceOptions != null)
            {
                var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
                var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);
                try
                {
                    _logger.TraceDebug("Sending update results to Master...");
                    masterService.SendUpdateResults(updateResults.Id, updateResults.Payload);
                    SetMasterGusCertificateDiagnostic(true);
                }
                catch (WebException webException) when (webException.Status == WebExceptionStatus.TrustFailure)
                {
                    _logger.TraceWarning(webException, "Connection refused, server certificate could not be validated");
                    SetMasterGusCertificateDiagnostic(false);
                }
                catch (CertificateMismatchException certificateMismatchException)
                {
                    _logger.TraceError(certificateMismatchException, CommonResources.STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN);
                    OnCertificateChanged(certificateMismatchException.ExpectedThumbprintSha256);
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN);
                }
            }
        }

        #endregion

        #region ISlaveWcfEnrollmentManager Implementation

        /// <summary>
        /// A Main GUS addresses itself as "localhost". Any other type returns the saved master
        /// address, or null when no master is saved, which GetMasterServiceOptions treats as having
        /// no master.
        /// </summary>
        public string GetMasterAddress()
        {
            if (_gusTypeManager.GetGusType() == GusType.Main)
            {
                return "localhost";
            }

            return _updaterServiceParameters.MasterGus?.Address;
        }

        /// <summary>
        /// RejectedSlave is stored as NotEnrolled, so a rejected machine looks unenrolled and
        /// TryEnroll attempts it again later. The log shows the old state and the state actually
        /// saved. The return value is whatever the store reports for the save.
        /// </summary>
        public bool SetSlaveEnrollmentState(SlaveEnrollmentState enrollmentState)
        {
            SlaveEnrollmentState previousState = _updaterServiceParameters.EnrollmentState;

            if (enrollmentState == SlaveEnrollmentState.RejectedSlave)
            {
                enrollmentState = SlaveEnrollmentState.NotEnrolled;
            }

            _logger.TraceInformation(CommonResources.STE_LOG_CHANGING_ENROLLMENT_STATE, previousState.ToString(), enrollmentState.ToString());
            return _updaterServiceParameters.SaveEnrollmentState(enrollmentState);
        }

        /// <summary>
        /// Returns whether this GUS ends up approved or pending. A Main GUS saves "localhost" as
        /// its master and enrolls with itself. An approved slave returns true without contacting
        /// the master. Otherwise the master address is resolved in this order: the saved one, then
        /// the security center directory name, then the server config directory address, then the
        /// mobile directory name. Any exception, including the CertificateMismatchException thrown
        /// by Enroll, is logged and results in false.
        /// </summary>
        public bool TryEnroll()
        {
            try
            {
                var masterAddress = GetMasterAddress();
                // Taken before any enrollment attempt. It is returned unchanged only when the
                // slave is already approved, because every other path recomputes it.
                var isEnrolled = IsEnrolled();

                if (_gusTypeManager.GetGusType() == GusType.Main)
                {
                    var masterGus = new MasterGus { Address = masterAddress };
                    _updaterServiceParameters.SaveMasterGus(masterGus);

                    Enroll();
                    return IsEnrolled();
                }

                //Try to enroll only if it's not already approved
                if (_updaterServiceParameters.EnrollmentState != SlaveEnrollmentState.ApprovedSlave)
                {
                    var hasMasterGusAddress = !string.IsNullOrWhiteSpace(masterAddress);

                    //If we were not enrolled and the master gus address is provided try to enroll, maybe the certificate is available this time.
                    if ((_updaterServiceParameters.EnrollmentState == SlaveEnrollmentState.NotEnrolled) && hasMasterGusAddress)
                    {
                        Enroll();
                        if (IsEnrolled())
                        {
                            return true;
                        }
                    }

                    // The resolver creates a new security center info manager on every enrollment
                    // attempt.
                    var securityCenterInfoManager = _securityCenterInfoManagerResolver.Create();

                    var scDirectoryName = securityCenterInfoManager.GetSecurityCenterInformation().DirectoryName;
                    var hasDirectoryName = !string.IsNullOrWhiteSpace(scDirectoryName);

                    //We don't have a master gus configured
                    if (!hasMasterGusAddress && !hasDirectoryName)
                    {
                        var directoryAddressFromServerConfig = _lantedorServerConfigManager.GetDirectoryAddressOrDefault();
                        var directoryNameFromMobile = _mobileConfigManager.GetDirectoryNameOrDefault();
                        
                        var hasDirectoryAddress = !string.IsNullOrWhiteSpace(directoryAddressFromServerConfig);
                        var hasDirectoryNameFromMobile = !string.IsNullOrWhiteSpace(directoryNameFromMobile);

                        string defaultAddress;
                        
                        if (hasDirectoryAddress)
                        {
                            defaultAddress = directoryAddressFromServerConfig;
                        }
                        else if (hasDirectoryNameFromMobile)
                        {
                            defaultAddress = directoryNameFromMobile;
                        }
                        else
                        {
                            return false;
                        }

                        var masterGus = new MasterGus { Address = defaultAddress };
                        _updaterServiceParameters.SaveMasterGus(masterGus);

                        Enroll();
                    }
                    //We have a directory name but no Master Gus configured, or a different one
                    else if (hasDirectoryName && (!hasMasterGusAddress || !masterAddress.Equals(scDirectoryName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        var masterGus = new MasterGus { Address = scDirectoryName };
                        _updaterServiceParameters.SaveMasterGus(masterGus);

                        Enroll();
                    }
                    //If we were pending and the master gus address is provided try to enroll in case the status has changed or the IP in this machine has changed.
                    else if (hasMasterGusAddress && (_updaterServiceParameters.EnrollmentState == SlaveEnrollmentState.PendingApproval))
                    {
                        Enroll();
                    }

                    // Enroll may have changed the stored state, so it is read again instead of
                    // reusing the value from the start.
                    isEnrolled = IsEnrolled();
                }

                return isEnrolled;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_ENROLL_SLAVE);
            }

            return false;
        }

        /// <summary>
        /// Looks up the certificate in the LocalMachine store by the given thumbprint and returns
        /// false if it is missing or no master options can be built. The options are built just for
        /// this call, so the swapped client certificate only affects this request: the proxy
        /// connects with the new certificate while the old one is passed as the argument. Later
        /// calls rebuild options from the stored thumbprint. Any failure from the master call is
        /// logged and returns false.
        /// </summary>
        public bool UpdateSlaveCertificate(string expectedThumbprintSha256)
        {
            X509Certificate2 newCertificate = CertificateHelper.GetCertificateFromStore(StoreLocation.LocalMachine, expectedThumbprintSha256);

            if (newCertificate == null)
            {
                return false;
            }

            MasterServiceOptions masterServiceOptions = GetMasterServiceOptions();

            if (masterServiceOptions == null)
            {
                return false;
            }

            X509Certificate2 oldCertificate = masterServiceOptions.ClientCertificate;
            masterServiceOptions.ClientCertificate = newCertificate;
            
            var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
            var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);

            try
            {
                _logger.TraceInformation($"Updating slave certificate on Master %%(MasterAddress={masterServiceOptions.BaseAddress})%%");
                masterService.UpdateSlaveCertificate(oldCertificate);
                return true;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Failed to update slave certificate on Main Gus.");
                return false;
            }
        }

        /// <summary>
        /// Checks run in this order: missing request, inner request or address gives
        /// MasterAddressNotPresentInRequest; a missing certificate gives
        /// MasterCertificateNotPresentInRequest; a Main or already approved GUS gives
        /// AlreadyEnrolled. Pending and unenrolled machines go on to RecruitmentEnroll, which saves
        /// the new address before enrolling.
        /// </summary>
        public void Recruit(MasterRecruitmentRequest masterRecruitmentRequest)
        {
            if (string.IsNullOrWhiteSpace(masterRecruitmentRequest?.RecruitmentRequest?.MainGusAddress))
            {
                throw new RecruitmentException(
                    new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.MasterAddressNotPresentInRequest, "Master address not present in request"));
            }

            if (masterRecruitmentRequest.Certificate == null)
            {
                throw new RecruitmentException(
                    new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.MasterCertificateNotPresentInRequest, "Master certificate not present in request"));
            }

            _logger.TraceInformation($"Attempting to get recruited by Main GUS: %%{masterRecruitmentRequest.RecruitmentRequest.MainGusAddress}%%"); 

            if (_gusTypeManager.GetGusType() == GusType.Main || IsApproved())
            {
                _logger.TraceInformation(CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED);
                throw new RecruitmentException(
                    new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.AlreadyEnrolled, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED));
            }

            //Whether it's pending or rejected, we want to Update with the new address and certificate and try to enroll now. Maybe the new certificate allows it.
            RecruitmentEnroll(masterRecruitmentRequest);
        }

        /// <summary>
        /// The null-conditional invoke makes this a no-op when nothing is subscribed. Being
        /// protected virtual, a subclass can override how the change is announced.
        /// </summary>
        protected virtual void OnCertificateChanged(string expectedThumbprintSha256)
        {
            CertificateChanged?.Invoke(this, expectedThumbprintSha256);
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null when there is no master address or the URI helper cannot turn it into a
        /// URI. On success it returns new options carrying the URI, the stored unique identifier
        /// and the certificate looked up from the stored thumbprint. Callers treat null as having
        /// no master to contact.
        /// </summary>
        private MasterServiceOptions GetMasterServiceOptions() 
        {
            var masterAddress = GetMasterAddress();

            if (masterAddress == null)
            {
                return null;
            }

            var uri = _uriHelper.GetUriOrDefault(masterAddress);

            if (uri == null)
            {
                return null;
            }

            var clientCertificate = GusCertificateHelper.TryGetGusCertificate(_updaterServiceParameters.CertificateThumbprint);
            
            return new MasterServiceOptions
            {
                BaseAddress = uri,
                GusId = _updaterServiceParameters.UniqueIdentifier,
                ClientCertificate = clientCertificate
            };
        }
        
        /// <summary>
        /// Does nothing when no master options can be built. The state returned by the master is
        /// stored through SetSlaveEnrollmentState, so a rejection becomes NotEnrolled.
        /// </summary>
        private void Enroll()
        {
            var masterServiceOptions = GetMasterServiceOptions();

            if (masterServiceOptions == null)
            {
                return;
            }
            
            _logger.TraceInformation($"Enrolling to Master %%(MasterAddress={masterServiceOptions.BaseAddress})%%");

            var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
            var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);

            try
            {
                
                var enrollmentRequest = new SlaveEnrollmentRequest
                {
                    GusId = _updaterServiceParameters.UniqueIdentifier,
                    Name = GetMachineName(),
                    ServerId = _lantedorServerConfigManager.GetServerIdOrDefault()
                };

                var enrollmentState = masterService.Enroll(enrollmentRequest);
                SetSlaveEnrollmentState(enrollmentState);
            }
            catch (AuthenticationException ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_SEND_ENROLL_TO_MAIN + " due to a Web Exception");
                throw new CertificateMismatchException("Server certificates does not match for Main GUS");
            }
            catch (Exception ex)
            {
                // For any other failure, a non-Main GUS is reset to NotEnrolled so TryEnroll
                // retries later. A Main GUS only logs the failure and keeps its state.
                if (_gusTypeManager.GetGusType() != GusType.Main)
                {
                    SetSlaveEnrollmentState(SlaveEnrollmentState.NotEnrolled);
                    _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_SEND_ENROLL_TO_MAIN);
                }
                else
                {
                    _logger.TraceError(ex, "Failed to send Enroll to Main Gus (local).");
                }
            }
        }

        /// <summary>
        /// Pending counts as enrolled, so callers stop retrying once the master has received the
        /// request, even before it approves it.
        /// </summary>
        private bool IsEnrolled()
        {
            return IsApproved() || IsPending();
        }

        private bool IsApproved()
        {
            return _updaterServiceParameters.EnrollmentState == SlaveEnrollmentState.ApprovedSlave;
        }

        private bool IsPending()
        {
            return _updaterServiceParameters.EnrollmentState == SlaveEnrollmentState.PendingApproval;
        }

        /// <summary>
        /// Maps true to an Ok entry and false to a Warning entry, both under the
        /// MasterGusCertificateTrusted code with a matching message.
        /// </summary>
        private void SetMasterGusCertificateDiagnostic(bool isServerCertificateTrusted)
        {
            var diagnosticString = isServerCertificateTrusted ? "Master GUS certificate is trusted" : "Master GUS certificate is untrusted";
            var diagnosticType = isServerCertificateTrusted ? DiagnosticType.Ok : DiagnosticType.Warning;

            var diagnosticEntry = new DiagnosticEntry { Type = diagnosticType, Code = DiagnosticCode.MasterGusCertificateTrusted, Message = diagnosticString };

            _diagnosticManager.SetDiagnostic(diagnosticEntry);
        }

        /// <summary>
        /// The requested address is saved first, because GetMasterServiceOptions reads the saved
        /// address. The proxy checks the master's certificate both against the certificate sent in
        /// the request and with the pin validator. Exceptions raised before the try, such as while
        /// building the proxy, are not wrapped in RecruitmentException.
        /// </summary>
        private void RecruitmentEnroll(MasterRecruitmentRequest masterRecruitmentRequest)
        {
            var masterGus = new MasterGus { Address = masterRecruitmentRequest.RecruitmentRequest.MainGusAddress };
            _updaterServiceParameters.SaveMasterGus(masterGus);

            MasterServiceOptions masterServiceOptions = GetMasterServiceOptions();
            
            var serverCertificate = masterRecruitmentRequest.Certificate;
            var certificateValidators = new List<ICertificateValidator> { _certificateValidatorFactory.GetServerCertificateValidator(serverCertificate), _certificateValidatorFactory.GetPinCertificateValidator(masterServiceOptions) };
            var masterService = _masterServiceFactory.GetMasterService(masterServiceOptions, certificateValidators);

            try
            {
                var enrollmentRequest = new SlaveEnrollmentRequest
                {
                    GusId = _updaterServiceParameters.UniqueIdentifier,
                    Name = GetMachineName(),
                    ServerId = _lantedorServerConfigManager.GetServerIdOrDefault()
                };

                var enrollmentState = masterService.Enroll(enrollmentRequest);
                SetSlaveEnrollmentState(enrollmentState);

                // Recruitment succeeds only if the master left this GUS pending or approved and
                // the stored address still equals the requested one, ignoring case. Otherwise it
                // is reported as AlreadyEnrolled.
                if (!IsEnrolled() || !_updaterServiceParameters.MasterGus.Address.Equals(masterRecruitmentRequest.RecruitmentRequest.MainGusAddress, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new RecruitmentException(
                        new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.AlreadyEnrolled, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED));
                }
            }
            catch (RecruitmentException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.CommunicationError, CommonResources.STE_UNABLE_TO_PROCESS_RECRUITMENT_REQUEST_FROM_MAIN_GUS));
            }
        }
        
        /// <summary>
        /// Prefers the fully qualified domain name. If looking it up throws, the error is logged
        /// and the plain machine name is used, so enrollment requests still carry a name.
        /// </summary>
        private string GetMachineName()
        {
            try
            {
                return TelroTo.Common.Helpers.NetworkHelper.GetFullyQualifiedDomainName();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Unable to retrieve Fully Qualified Domain name, returning Machine Name instead.");
                return Environment.MachineName;
            }
        }

        #endregion
    }
}
