/*
 * Handles, on the master machine, the lifecycle of slave machines: enrollment requests,
 * certificate updates, approval, rejection, deletion and automatic approval. Each slave record is
 * linked to a pinned client certificate through its SHA-256 thumbprint, and the certificate store
 * and slave store are kept in step so that a pinned certificate is removed once no slave
 * references it. Enroll validates a request, decides Pending or Approved (auto-approval checks
 * server ids against stored requests, enrolled slaves and known servers), pins the certificate and
 * either stores the request or notifies the slave. Approve, Reject and Delete change the stored
 * state, push the new state through the master hub and drop any stored enrollment request.
 */
using TelroTo.Business.Extensions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Products;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business
{
    public class SlaveEnrollmentBusiness : ISlaveEnrollmentBusiness
    {
        /// <summary>
        /// Logger created in the constructor under this class's name; used for tracing certificate
        /// changes and swallowed or rethrown failures.
        /// </summary>
        private readonly ILoggerHelper _logger;
        /// <summary>
        /// Its UniqueIdentifier is compared against gus ids to recognise this machine's own id,
        /// which blocks rejecting or deleting the master and approves the master's local
        /// enrollment.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly ISlaveManager _slaveManager;
        private readonly IClientCertificateManager _clientCertificateManager;
        private readonly IMasterHubWrapper _masterHub;
        private readonly ISlaveBackupManager _slaveBackupManager;
        private readonly IServerManager _serverManager;
        private readonly ISlaveEnrollmentRequestManager _slaveEnrollmentRequestManager;
        private readonly IGusTypeManager _gusTypeManager;

        public SlaveEnrollmentBusiness(
            ILogHelperFactory logHelperFactory,
            IUpdaterServiceParameters updaterServiceParameters,
            ISlaveManager slaveManager,
            IClientCertificateManager clientCertificateManager,
            IMasterHubWrapper masterHub,
            ISlaveBackupManager slaveBackupManager,
            IServerManager serverManager,
            ISlaveEnrollmentRequestManager slaveEnrollmentRequestManager,
            IGusTypeManager gusTypeManager)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _slaveManager = slaveManager;
            _clientCertificateManager = clientCertificateManager;
            _masterHub = masterHub;
            _slaveBackupManager = slaveBackupManager;
            _serverManager = serverManager;
            _slaveEnrollmentRequestManager = slaveEnrollmentRequestManager;
            _gusTypeManager = gusTypeManager;

            // Created last, after all managers are stored, with a fixed category name.
            _logger = logHelperFactory.CreateLoggerHelper("SlaveEnrollmentBusiness");
        }

        /// <summary>
        /// Returns the resulting enrollment state; throws ValidationException with a
        /// SlaveEnrollmentValidationErrorType code for every request-level failure.
        /// </summary>
        public SlaveEnrollmentState Enroll(SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            // The role check runs before the null check, so a non-master machine reports
            // MachineIsNotMaster even when the request is null.
            if (_gusTypeManager.GetGusType() != GusType.Master)
            {
                throw new ValidationException((int)SlaveEnrollmentValidationErrorType.MachineIsNotMaster, "Machine is not Master");
            }

            if (slaveEnrollmentRequest == null)
            {
                throw new ArgumentNullException(nameof(slaveEnrollmentRequest));
            }

            if (string.IsNullOrWhiteSpace(slaveEnrollmentRequest.GusId))
            {
                throw new ValidationException((int)SlaveEnrollmentValidationErrorType.EmptySlaveId, "Slave GUS id is required");
            }

            if (string.IsNullOrWhiteSpace(slaveEnrollmentRequest.Name))
            {
                throw new ValidationException((int)SlaveEnrollmentValidationErrorType.EmptySlaveName, "Slave name is required");
            }

            if (slaveEnrollmentRequest.Certificate == null)
            {
                throw new ValidationException((int)SlaveEnrollmentValidationErrorType.EmptySlaveCertificate, "Client certificate is required");
            }

            // EnsureCertificateIsValid throws plain exceptions; they are wrapped here so callers
            // get a ValidationException with InvalidCertificate and the original message appended
            // under "Details".
            try
            {
                EnsureCertificateIsValid(slaveEnrollmentRequest.Certificate);
            }
            catch (Exception e)
            {
                var details = e.Message;
                var errMsg = "Slave enrollement request must contain a valid client certificate" + Environment.NewLine
                             + "Details: " + details;
                throw new ValidationException((int)SlaveEnrollmentValidationErrorType.InvalidCertificate, errMsg);
            }
            // A request carrying this machine's own id is accepted only when flagged IsLocal; from
            // anywhere else it is refused as already enrolled.
            var isAlreadyEnrolledAsMaster = IsMaster(slaveEnrollmentRequest.GusId);
            if (isAlreadyEnrolledAsMaster && !slaveEnrollmentRequest.IsLocal)
            {
                throw new ValidationException((int)SlaveEnrollmentValidationErrorType.SlaveAlreadyEnrolled,
                    "Slave already enrolled");
            }

            // The master's own local request is approved without the eligibility lookup because of
            // the short-circuit; any other request is Approved only when
            // EligibleForAutoApprovalOrDefault returns true, otherwise Pending. Example: a new
            // workstation with no server id and no earlier enrollment gets Pending.
            var slaveEnrollmentState = isAlreadyEnrolledAsMaster || EligibleForAutoApprovalOrDefault(slaveEnrollmentRequest.GusId, slaveEnrollmentRequest.ServerId)
                ? SlaveEnrollmentState.Approved
                : SlaveEnrollmentState.Pending;

            // This thumbprint is the key that ties the slave record to its pinned certificate in
            // the certificate manager.
            var certificateThumprintSha256 = slaveEnrollmentRequest.Certificate.GetCertificateThumbprintSha256();
            var newSlave = new Slave
            {
                Id = slaveEnrollmentRequest.GusId,
                Name = slaveEnrollmentRequest.Name,
                LastSync = DateTime.Now,
                EnrollmentState = slaveEnrollmentState,
                ThumbprintSha256 = certificateThumprintSha256,
            };

            // The code treats a non-null result as a slave already stored under this id; a null
            // result means the new record was stored and execution goes straight to pinning the
            // certificate.
            var existingSlave = _slaveManager.AddOrGetExisting(newSlave);
            if (existingSlave != null)
            {
                // Check if master thumbprint changed
                if (isAlreadyEnrolledAsMaster && !certificateThumprintSha256.Equals(existingSlave.ThumbprintSha256, StringComparison.InvariantCultureIgnoreCase))
                {
                    var oldThumbprint = existingSlave.ThumbprintSha256;

                    _logger.TraceInformation($"Master certificate has changed, pinning new certificate... (New={certificateThumprintSha256}, Old={oldThumbprint})");

                    // Pin new certificate
                    var newClientCertificate = new ClientPinnedCertificate
                    {
                        ThumbprintSha256 = certificateThumprintSha256,
                        Certificate = slaveEnrollmentRequest.Certificate,
                        Active = slaveEnrollmentState == SlaveEnrollmentState.Approved
                    };

                    // The new certificate is pinned before the slave record points at it, so a
                    // slave never references a thumbprint that has no pinned entry.
                    _clientCertificateManager.AddOrReplaceExisting(newClientCertificate);

                    // Update slave thumbprint
                    existingSlave = _slaveManager.Update(existingSlave.Id, slave =>
                    {
                        slave.ThumbprintSha256 = certificateThumprintSha256;
                    });

                    // Remove previous certificate
                    CleanupPinnedCertificate(oldThumbprint);

                    _logger.TraceInformation($"Master certificate pinned (ThumbprintSha256={certificateThumprintSha256})");

                }

                // Trace for an existing slave: Pending with the same certificate gets its name and
                // LastSync refreshed, its state overwritten with the newly computed state, and
                // then falls through to pinning and notification; Approved with the same
                // certificate only gets the refresh; Rejected or a different certificate returns
                // the stored state untouched.
                switch (existingSlave.EnrollmentState)
                {
                    case SlaveEnrollmentState.Pending:
                    case SlaveEnrollmentState.Approved:
                        {
                            // Validate certificate thumbprint
                            if (!existingSlave.ThumbprintSha256.Equals(certificateThumprintSha256, StringComparison.OrdinalIgnoreCase))
                            {
                                // A different certificate for an existing non-master slave changes
                                // nothing; certificate changes for such slaves go through
                                // UpdateSlaveCertificate.
                                return existingSlave.EnrollmentState;
                            }
                            else
                            {
                                _slaveManager.Update(existingSlave.Id, slave =>
                                {
                                    slave.Name = newSlave.Name;
                                    slave.LastSync = newSlave.LastSync;
                                });
                            }

                            // existingSlave still holds the state read before the updates above,
                            // which only touched name and LastSync.
                            if (existingSlave.EnrollmentState == SlaveEnrollmentState.Approved)
                            {
                                // Ignore approved property, because it's managed automatically by enrollment and approval process
                                return existingSlave.EnrollmentState;
                            }

                            // A pending slave that now qualifies for auto-approval moves to
                            // Approved here; one that does not stays Pending.
                            _slaveManager.Update(existingSlave.Id, slave =>
                            {
                                slave.EnrollmentState = newSlave.EnrollmentState;
                            });

                            break;
                        }
                    case SlaveEnrollmentState.Rejected:
                        {
                            return existingSlave.EnrollmentState;
                        }
                    default:
                        {
                            // Reached for states such as Unknown, which enrollment does not
                            // handle.
                            throw new ArgumentOutOfRangeException();
                        }
                }
            }

            // Reached for a newly added slave or an existing pending slave presenting the same
            // certificate; the pin is active only when the state is Approved, so a pending slave's
            // certificate is stored but inactive until Approve activates it.
            var newClientPinnedCertificate = new ClientPinnedCertificate
            {
                ThumbprintSha256 = certificateThumprintSha256,
                Certificate = slaveEnrollmentRequest.Certificate,
                Active = slaveEnrollmentState == SlaveEnrollmentState.Approved
            };

            _clientCertificateManager.AddOrReplaceExisting(newClientPinnedCertificate);

            // slaveEnrollmentState can only be Pending or Approved at this point, so no other case
            // is needed.
            switch (slaveEnrollmentState)
            {
                case SlaveEnrollmentState.Pending:
                    // The stored request is what TryAutoApproveSlaves later reads to recover the
                    // server id of a pending slave.
                    _slaveEnrollmentRequestManager.AddOrReplaceExisting(slaveEnrollmentRequest);
                    break;
                case SlaveEnrollmentState.Approved:
                    // Any request stored by an earlier pending enrollment is dropped, and the
                    // slave is told through the hub that it is approved.
                    _slaveEnrollmentRequestManager.Remove(slaveEnrollmentRequest.GusId);
                    _masterHub.SendEnrollmentState(slaveEnrollmentRequest.GusId, SlaveEnrollmentState.Approved);
                    break;
            }

            return slaveEnrollmentState;
        }


        /// <summary>
        /// Returns false when the slave id is unknown, true when the certificate is already current
        /// or was replaced; throws for a non-master machine, blank id, null certificate, rejected
        /// slave or invalid certificate.
        /// </summary>
        public bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate)
        {
            if (_gusTypeManager.GetGusType() != GusType.Master)
            {
                throw new ValidationException((int)SlaveCertificateUpdateValidationErrorType.MachineIsNotMaster, "Machine is not Master");
            }

            if (string.IsNullOrWhiteSpace(slaveId))
            {
                throw new ArgumentNullException(nameof(slaveId));
            }

            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            var existingSlave = _slaveManager.GetSingle(slaveId);
            if (existingSlave == null)
            {
                return false;
            }

            if (existingSlave.EnrollmentState == SlaveEnrollmentState.Rejected)
            {
                throw new ValidationException((int)SlaveCertificateUpdateValidationErrorType.SlaveRejected, "Slave is rejected");
            }

            var newThumbprintSha256 = certificate.GetCertificateThumbprintSha256();
            var existingThumbprintSha256 = existingSlave.ThumbprintSha256;

            // Skip if certificate thumbprints are same. Slave might have sent the same certificate
            if (existingThumbprintSha256.Equals(newThumbprintSha256, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Same wrapping as in Enroll, but with the certificate-update error type.
            try
            {
                EnsureCertificateIsValid(certificate);
            }
            catch (Exception e)
            {
                var details = e.Message;
                var errMsg = "Slave certificate is invalid" + Environment.NewLine
                             + "Details: " + details;
                throw new ValidationException((int)SlaveCertificateUpdateValidationErrorType.InvalidCertificate, errMsg);
            }

            // Pin certificate
            var newClientPinnedCertificate = new ClientPinnedCertificate
            {
                ThumbprintSha256 = newThumbprintSha256,
                Certificate = certificate,
                Active = true
            };

            // Pinned as active immediately, using the add-or-get call rather than the replace call
            // that Enroll uses.
            _clientCertificateManager.AddOrGetExisting(newClientPinnedCertificate);

            var updatedSlave = _slaveManager.Update(slaveId, slave =>
            {
                slave.ThumbprintSha256 = newThumbprintSha256;
            });

            // A null result from Update is treated as the slave having vanished since GetSingle
            // above, and surfaces as a generic exception.
            if (updatedSlave == null)
            {
                throw new Exception($"Unable to update slave (GusId={slaveId})");
            }

            // We might cleanup previous certificate
            CleanupPinnedCertificate(existingThumbprintSha256);

            return true;
        }

        /// <summary>
        /// Returns true on success; every refusal is a MachineEnrollmentException with a
        /// MachineEnrollmentErrorType code, so the method never returns false.
        /// </summary>
        public bool Approve(string slaveId)
        {
            if (_gusTypeManager.GetGusType() != GusType.Master)
            {
                throw new MachineEnrollmentException((int) MachineEnrollmentErrorType.MachineOperationNotAllowed, "Unable to process approval request from a non Main GUS");
            }

            if (string.IsNullOrWhiteSpace(slaveId))
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.EmptyMachineId, "Unable to approve machine because machine id is empty");
            }

            var existingSlave = _slaveManager.GetSingle(slaveId);

            if (existingSlave == null)
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineIdNotFound, "Unable to approve machine because machine was not found");
            }

            // An untrusted connection is refused before the enrollment state is even examined.
            if (existingSlave.ConnectionStatus == ConnectionStatus.UntrustedConnection)
            {
                throw new MachineEnrollmentException((int) MachineEnrollmentErrorType.InvalidMachineCertificate, "Unable to approve machine because machine certificate is invalid");
            }

            switch (existingSlave.EnrollmentState)
            {
                case SlaveEnrollmentState.Approved:
                    throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineAlreadyApproved, "Unable to approve machine because machine is already approved");
                case SlaveEnrollmentState.Rejected:
                    throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineRejected, "Unable to approve machine because machine is rejected");
                case SlaveEnrollmentState.Unknown:
                    throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineOperationNotAllowed, "Unable to approve machine because machine has no enrollment state");
                // Only a pending slave that is currently online can be approved; this is why
                // TryAutoApproveSlaves leaves offline slaves pending until a later run.
                case SlaveEnrollmentState.Pending:
                    if (existingSlave.ConnectionState != ConnectionState.Online)
                    {
                        throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineNotOnline, "Unable to approve machine because machine is offline");
                    }

                    // The pinned certificate is activated before the slave is marked Approved; a
                    // null result means no certificate is pinned under the slave's thumbprint.
                    var pinnedCertificate = _clientCertificateManager.Update(existingSlave.ThumbprintSha256, x =>
                    {
                        x.Active = true;
                    });

                    if (pinnedCertificate == null)
                    {
                        throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineOperationNotAllowed, "Unable approve machine because pinned certificate could not be updated");
                    }

                    // Matches by predicate with case-insensitive id comparison, unlike the
                    // id-based Update overload used elsewhere.
                    var updatedSlave = _slaveManager.Update(x => x.Id.Equals(existingSlave.Id, StringComparison.OrdinalIgnoreCase), slave =>
                    {
                        slave.EnrollmentState = SlaveEnrollmentState.Approved;
                    });

                    if (updatedSlave == null)
                    {
                        throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineOperationNotAllowed, "Unable to approve machine because machine could note be updated");
                    }

                    // The hub is notified with the stored state after the update, and the pending
                    // request is then discarded since it is no longer needed for approval.
                    _masterHub.SendEnrollmentState(updatedSlave.Id, updatedSlave.EnrollmentState);
                    _slaveEnrollmentRequestManager.Remove(updatedSlave.Id);

                    return true;

                default:
                    throw new ArgumentOutOfRangeException("Unable to approve machine because machine has invalid enrollment state");
            }
        }

        /// <summary>
        /// Returns true on success; all failures throw MachineEnrollmentException, including the
        /// master's own id, an unknown id and an already rejected slave.
        /// </summary>
        public bool Reject(string slaveId)
        {
            if (_gusTypeManager.GetGusType() != GusType.Master)
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineOperationNotAllowed, "Unable to process rejection request from a non Main GUS");
            }

            if (string.IsNullOrWhiteSpace(slaveId))
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.EmptyMachineId, "Unable to reject machine because machine id is empty");
            }

            if (_updaterServiceParameters.UniqueIdentifier.Equals(slaveId, StringComparison.OrdinalIgnoreCase))
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.CannotRejectMasterGus, CommonResources.STE_CANNOT_REJECT_MAIN_GUS);
            }

            // The state check runs inside the update callback, so an already rejected slave throws
            // from within Update; Unknown, Pending and Approved all become Rejected.
            var updatedSlave = _slaveManager.Update(slaveId, slave =>
            {
                switch (slave.EnrollmentState)
                {
                    case SlaveEnrollmentState.Unknown:
                    case SlaveEnrollmentState.Pending:
                    case SlaveEnrollmentState.Approved:
                        slave.EnrollmentState = SlaveEnrollmentState.Rejected;
                        break;
                    case SlaveEnrollmentState.Rejected:
                        throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineAlreadyRejected, "Unable to reject machine because machine is already rejected");
                    default:
                        throw new ArgumentOutOfRangeException("Unable to reject machine because machine has invalid enrollment state");
                }
            });

            // A null result from Update is taken to mean no slave with this id exists.
            if (updatedSlave == null)
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineIdNotFound, "Unable to reject machine because machine was not found");
            }

            // The rejected state is pushed to the slave and any stored enrollment request is
            // dropped so it cannot be auto-approved later.
            _masterHub.SendEnrollmentState(updatedSlave.Id, updatedSlave.EnrollmentState);
            _slaveEnrollmentRequestManager.Remove(updatedSlave.Id);

            return true;
        }

        /// <summary>
        /// Returns true on success; a blank id, the master's own id or an unknown id throws
        /// MachineEnrollmentException.
        /// </summary>
        public bool Delete(string slaveId)
        {
            if (string.IsNullOrWhiteSpace(slaveId))
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.EmptyMachineId, "Unable to delete machine because machine id is empty");
            }

            if (IsMaster(slaveId))
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.CannotRejectMasterGus, CommonResources.STE_CANNOT_DELETE_MAIN_GUS);
            }

            // The record is read before removal so its thumbprint is still available for
            // certificate cleanup afterwards.
            var slave = _slaveManager.GetSingle(slaveId);

            if (slave == null)
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineIdNotFound, "Unable to delete machine because machine was not found");
            }

            // Remove slave
            if (_slaveManager.Remove(slaveId) == false)
            {
                throw new MachineEnrollmentException((int)MachineEnrollmentErrorType.MachineIdNotFound, "Unable to delete machine because machine was not found");
            }

            // Cleanup must follow removal: while the record exists it still references the
            // thumbprint and CleanupPinnedCertificate would keep the certificate.
            CleanupPinnedCertificate(slave.ThumbprintSha256);
            // A deleted slave is told it is Rejected, since there is no separate deleted state to
            // send.
            _masterHub.SendEnrollmentState(slaveId, SlaveEnrollmentState.Rejected);
            _slaveEnrollmentRequestManager.Remove(slave.Id);

            return true;
        }

        public void DeleteAll()
        {
            // The master's own record is filtered out so Delete never hits its
            // CannotRejectMasterGus guard.
            var slaves = _slaveManager
                .GetMultiple(s => !IsMaster(s.Id))
                .Select(s => s.Id);
            
            foreach (var slaveId in slaves)
            {
                try
                {
                    Delete(slaveId);
                }
                catch (Exception e)
                {
                    _logger.TraceError(e, $"An error occured while deleting slave. (SlaveId={slaveId})");
                    // The first failure is logged and rethrown, stopping the loop; slaves already
                    // handled stay deleted and the remaining ones are left in place.
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when the slave is unknown or has a blank thumbprint; otherwise whatever the
        /// certificate manager holds for that thumbprint.
        /// </summary>
        public PinnedCertificate GetPinnedCertificate(string slaveId)
        {
            if (string.IsNullOrWhiteSpace(slaveId))
            {
                throw new ArgumentNullException(nameof(slaveId));
            }

            var slave = _slaveManager.GetSingle(slaveId);

            return string.IsNullOrWhiteSpace(slave?.ThumbprintSha256)
                ? null
                : _clientCertificateManager.GetSingle(slave.ThumbprintSha256);
        }

        /// <summary>
        /// Returns false only when reading the pending slaves or evaluating them throws; individual
        /// approval failures are ignored and still count as success.
        /// </summary>
        public bool TryAutoApproveSlaves()
        {
            try
            {
                var slaveEnrollmentPending = _slaveManager.GetMultiple(x => x.EnrollmentState == SlaveEnrollmentState.Pending);
                foreach (var slave in slaveEnrollmentPending)
                {
                    // The server id comes from the stored enrollment request; when none is stored
                    // it is null and eligibility falls back to the previous-enrollment check.
                    if (EligibleForAutoApprovalOrDefault(slave.Id, GetServerIdFromEnrollmentRequestOrDefault(slave.Id)))
                    {
                        try
                        {
                            // Approve throws for offline or untrusted slaves among others; such
                            // slaves stay Pending and are retried on the next call.
                            Approve(slave.Id);
                        }
                        catch
                        {
                            // Failed for whatever reason
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to auto approve slaves.");

                return false;
            }
        }

        /// <summary>
        /// Case-insensitive comparison of a gus id with this machine's own unique identifier.
        /// </summary>
        private bool IsMaster(string gusId)
        {
            return _updaterServiceParameters.UniqueIdentifier.Equals(gusId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Throws a plain Exception describing the problem; callers convert it into their own
        /// ValidationException.
        /// </summary>
        private void EnsureCertificateIsValid(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new Exception("Client Certificate is required");
            }

            // Ensure certificate contain client auth EKU
            if (!certificate.HasEnhancedKeyUsage("1.3.6.1.5.5.7.3.2"))
            {
                throw new Exception($"Client Certificate should contain EKU \"Client Authentication (1.3.6.1.5.5.7.3.2)\"");
            }
        }

        /// <summary>
        /// Removes the pinned certificate only when no slave record references the thumbprint, so a
        /// certificate shared by several slaves survives until the last of them moves away or is
        /// deleted.
        /// </summary>
        private void CleanupPinnedCertificate(string thumbprintSha256)
        {
            var keepPinnedCertificate = _slaveManager
                .GetMultiple(x => x.ThumbprintSha256.Equals(thumbprintSha256, StringComparison.OrdinalIgnoreCase))
                .Any();

            if (keepPinnedCertificate)
            {
                return;
            }

            _clientCertificateManager.Remove(thumbprintSha256);
        }

        /// <summary>
        /// Returns false instead of throwing: any exception is logged and treated as not eligible.
        /// </summary>
        private bool EligibleForAutoApprovalOrDefault(string gusId, Guid? serverId)
        {
            try
            {
                // Without a server id, eligibility depends only on whether the backup manager
                // reports this workstation as previously enrolled.
                if (!serverId.HasValue)
                {
                    return _slaveBackupManager.IsWorkstationPreviouslyEnrolled(gusId);
                }

                // Stored requests carrying the same server id; the request being evaluated in
                // Enroll is not yet stored at this point, while a pending slave's own earlier
                // request is.
                var slaveEnrollmentRequests = _slaveEnrollmentRequestManager.GetMultiple(x => x.ServerId.HasValue && x.ServerId.Value.Equals(serverId));

                // Check if another slave enrollment request was made using the same server id
                if (slaveEnrollmentRequests.Count() > 1)
                {
                    return false;
                }

                // Check if another slave enrollment request was made using different gus id
                var slaveEnrollmentRequest = slaveEnrollmentRequests.FirstOrDefault();
                // A single stored request for this server id is acceptable only when it came from
                // the same gus id, compared case-insensitively.
                if (slaveEnrollmentRequest != null && !slaveEnrollmentRequest.GusId.Equals(gusId, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                // Check if a slave has already enrolled using the same server id
                var slaveServerIds = _slaveManager.GetMultiple(x => GetServerIdFromProductsOrDefault(x?.Products).Equals(serverId));
                if (slaveServerIds.Count() > 0)
                {
                    return false;
                }

                // The final condition is that the server manager knows a server with this id; an
                // unknown server id gives false.
                var result = _serverManager.GetSingle(serverId.Value) != null;

                if (result)
                {
                    _logger.TraceInformation($"Server id {serverId} is eligible for auto approval.");
                }

                return result;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to validate if slave is eligible for auto approval.");
                return false;
            }
        }

        /// <summary>
        /// Returns null when products is null, when no product has the SecurityCenter id, or when
        /// that product is not a SecurityCenter instance.
        /// </summary>
        private Guid? GetServerIdFromProductsOrDefault(IEnumerable<Product> products)
        {
            return (products?.FirstOrDefault(x => x.Id == ProductIds.SecurityCenter) as SecurityCenter)?.ServerId;
        }

        private Guid? GetServerIdFromEnrollmentRequestOrDefault(string gusId)
        {
            // Null when no enrollment request is stored for this gus id or when the stored request
            // has no server id.
            return _slaveEnrollmentRequestManager.GetSingle(gusId)?.ServerId;
        }
    }
}
