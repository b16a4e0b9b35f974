/*
 * Client-side entry point for unit certificate management, which forwards each operation to the
 * UnitAssistant role or to entity storage. Generating a CSR, applying a certificate and reading a
 * device's certificate are request/response calls sent to the role's ID, with a timeout taken from
 * the UnitAssistant settings. Each of these calls is tied to RoleOfflineCts, so a cancellation
 * becomes a CertificateManagementException with RequestFailed. Renewals go out as fire-and-forget
 * actions through the event manager, and forced updates also write an audit trail and an activity
 * trail per unit. Certificate reads fall back to the certificate stored on the unit entity when
 * the device request fails, and that stored certificate is also the source of CSR parameters.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using Lantedor.Platform.Common.Core.Helpers;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;
using Lantedor.Threading.Tasks;
using Lantedor.UnitAssistant.Interface.Common;
using Lantedor.UnitAssistant.Interface.Provider;
using Lantedor.UnitAssistant.Interface.Routables;
using Lantedor.UnitAssistant.Interface.Settings;
using Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model;
using Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Routables;

#nullable enable

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    public sealed class CertificateManagementFacade : UnitAssistantFacade, ICertificateSigningRequestGenerator, ICertificateConfigurator, ICertificateInquirer, ICertificateManagementCapabilitiesInquirer, ICertificateUpdater, IUnitCertificateSigningRequestParametersInquirer
    {
        /// <summary>
        /// Builds the default settings facade and localized string provider from the same proxy;
        /// the internal constructor lets both be supplied instead.
        /// </summary>
        public CertificateManagementFacade(IDatastoreProxy proxy)
            : this(proxy, new UnitAssistantSettingsFacade(proxy), new PlatformLocalizedStringProvider())
        {
        }

        internal CertificateManagementFacade(IDatastoreProxy proxy, IUnitAssistantSettingsFacade settingsFacade, ILocalizedStringProvider localizedStringProvider)
            : base(proxy)
        {
            m_settingsFacade = settingsFacade;
            m_localizedStringProvider = localizedStringProvider;
        }

        public async Task<string> GenerateCertificateSigningRequestAsync(Guid unitGuid, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason certificateUpdateReason)
        {
            try
            {
                var generateCsrRequest = new GenerateCertificateSigningRequest(unitGuid, csrParameters, certificateUpdateReason);
                // The timeout is read from settings on every call, so a settings change takes
                // effect on the next request.
                var requestTimeout = await GetRequestTimeoutAsync();
                // The role's reply is awaited together with RoleOfflineCts.Token; if that token is
                // canceled first, the OperationCanceledException is rewrapped below with
                // RequestFailed.
                return await TaskEx.WithCancellation(Proxy.RequestManager.SendRequestAsync<string>(Proxy.EntityManager.SystemConfiguration.UnitAssistantId, generateCsrRequest, requestTimeout), RoleOfflineCts.Token);
            }
            catch (OperationCanceledException e)
            {
                throw new CertificateManagementException("Action was canceled because the UnitAssistant role is unavailable.", e, CertificateManagementErrorCode.RequestFailed);
            }
        }

        public async Task ApplyCertificateAsync(Guid unitGuid, X509Certificate2 certificate, CertificateUpdateReason certificateUpdateReason)
        {
            try
            {
                var applyCertificateRequest = new ApplyCertificate(unitGuid, certificate, certificateUpdateReason);
                var requestTimeout = await GetRequestTimeoutAsync();
                // NoResponse means only completion or failure is awaited, with no result.
                await TaskEx.WithCancellation(Proxy.RequestManager.SendRequestAsync<NoResponse>(Proxy.EntityManager.SystemConfiguration.UnitAssistantId, applyCertificateRequest, requestTimeout), RoleOfflineCts.Token);
            }
            catch (OperationCanceledException e)
            {
                throw new CertificateManagementException("Action was canceled because the UnitAssistant role is unavailable.", e, CertificateManagementErrorCode.RequestFailed);
            }
        }

        /// <summary>
        /// Any exception from the device request, including a null reply or role cancellation,
        /// falls back to the certificate recorded on the unit entity. That fallback throws a
        /// CertificateManagementException when the unit or its certificate is missing.
        /// </summary>
        public async Task<X509Certificate2?> GetCertificateAsync(Guid unitGuid)
        {
            try
            {
                return await GetDeviceCertificateAsync(unitGuid);
            }
            catch (Exception)
            {
                return await GetLastUploadedCertificateAsync(unitGuid);
            }
        }

        public async Task<bool> IsCertificateManagementSupportedAsync(Guid unitGuid)
        {
            // The lookup runs as an entity-manager work item; a missing unit throws UnitNotFound
            // rather than answering false.
            return await Proxy.EntityManager.DoWorkItemAsync(() =>
            {
                var boUnit = Proxy.EntityManager.GetEntity<IBOUnit>(unitGuid);
                if (boUnit != null)
                {
                    return boUnit.SupportsCertificateManagement;
                }

                throw new CertificateManagementException($"The BOUnit {unitGuid} could not be retrieved.", CertificateManagementErrorCode.UnitNotFound);
            });
        }

        public Task UpdateExpiringCertificateAsync(Guid unitGuid, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason reason, TimeSpan certificateRenewalPeriod, CertificateUpdateParametersSource parametersSource)
        {
            // Passes the caller's renewal period unchanged. Unlike UpdateCertificatesAsync, this
            // writes no audit or activity trail, and the returned task is already complete once
            // the action is sent.
            SendRenewCertificateAction(unitGuid, csrParameters, reason, certificateRenewalPeriod, parametersSource);
            return Task.CompletedTask;
        }

        public Task UpdateCertificateAsync(Guid unitGuid, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason reason, CertificateUpdateParametersSource parametersSource)
        {
            return UpdateCertificatesAsync(new[] { unitGuid }, csrParameters, reason, parametersSource);
        }

        /// <summary>
        /// One action covers all units; an empty collection still sends an action but logs nothing.
        /// Example: three units give one action, three audit entries, three activity entries and
        /// three UpdateDS calls.
        /// </summary>
        public Task UpdateCertificatesAsync(IReadOnlyCollection<Guid> unitGuids, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason reason, CertificateUpdateParametersSource parametersSource)
        {
            // Here, we set the renewal period to max, so that all certificates are force refreshed
            var renewalPeriod = TimeSpan.MaxValue;

            SendRenewCertificateAction(unitGuids, csrParameters, reason, renewalPeriod, parametersSource);

            // Leave audit trail and activity feed.
            var stringId = 18676;

            foreach (var unitGuid in unitGuids)
            {
                // The old value is left empty.
                LogAuditTrail(unitGuid, Guid.Parse("B268F27B-CB48-4555-A8D4-F4473378C8C5"), string.Empty, m_localizedStringProvider.GetString(stringId));
                UnitCertificateActivityTrailHelper.LogActivityTrail(unitGuid, stringId, KnownActivityTypes.UpdateUnitCertificate, Proxy);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the stored certificate, not the device's, and copies its subject, duration and
        /// extensions. A missing unit or certificate throws instead of returning null.
        /// </summary>
        public async Task<CertificateSigningRequestParameters?> GetUnitCertificateSigningRequestParametersAsync(Guid unitGuid)
        {
            return CertificateSigningRequestParametersExtractor.ExtractParameters(await GetLastUploadedCertificateAsync(unitGuid));
        }

        /// <summary>
        /// Each call commits with UpdateDS, so a batch of units commits once per unit.
        /// </summary>
        private void LogAuditTrail(Guid unitGuid, Guid auditAttributeGuid, string oldValue, string newValue)
        {
            Proxy.AuditTrailsManager.AddAuditTrail(unitGuid, auditAttributeGuid, oldValue, newValue);
            Proxy.EntityManager.UpdateDS();
        }

        private void SendRenewCertificateAction(Guid unitGuid, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason reason, TimeSpan certificateRenewalPeriod, CertificateUpdateParametersSource parametersSource)
        {
            SendRenewCertificateAction(new Guid[] { unitGuid }, csrParameters, reason, certificateRenewalPeriod, parametersSource);
        }

        private void SendRenewCertificateAction(IReadOnlyCollection<Guid> unitGuids, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason reason, TimeSpan certificateRenewalPeriod, CertificateUpdateParametersSource parametersSource)
        {
            // The action is built for TargetedEntities.Units and sent without waiting for any
            // reply.
            var action = ActionHelper.CreateActionRenewExpiringCertificates(Proxy, unitGuids, csrParameters, certificateRenewalPeriod, parametersSource, reason, TargetedEntities.Units);
            Proxy.EventManager.SendAction(action);
        }

        private async Task<TimeSpan> GetRequestTimeoutAsync()
        {
            var settings = await m_settingsFacade.GetSettingsAsync();

            // DeviceCommandTimeOut is nullable; when it is unset, GetValueOrDefault yields
            // TimeSpan.Zero, which is passed to SendRequestAsync as is.
            return settings.AdvancedSettings.DeviceCommandTimeOut.GetValueOrDefault();
        }

        private async Task<X509Certificate2> GetDeviceCertificateAsync(Guid unitGuid)
        {
            try
            {
                var getCertificateRequest = new GetDeviceCertificate(unitGuid);
                var requestTimeout = await GetRequestTimeoutAsync();
                var certificate = await TaskEx.WithCancellation(Proxy.RequestManager.SendRequestAsync<X509Certificate2>(Proxy.EntityManager.SystemConfiguration.UnitAssistantId, getCertificateRequest, requestTimeout), RoleOfflineCts.Token);
                // A null reply from the role becomes an Unexpected exception, which
                // GetCertificateAsync turns into a fallback.
                return certificate ?? throw new CertificateManagementException($"Certificate could not be retrieved from device {unitGuid}.", CertificateManagementErrorCode.Unexpected);
            }
            catch (OperationCanceledException e)
            {
                throw new CertificateManagementException("Action was canceled because the UnitAssistant role is unavailable.", e, CertificateManagementErrorCode.RequestFailed);
            }
        }

        private async Task<X509Certificate2> GetLastUploadedCertificateAsync(Guid unitGuid)
        {
            // The lambda is async, so the work item yields a Task<Task<X509Certificate2>>. Unwrap
            // lets the caller await the certificate itself and see the exceptions thrown inside.
            return await Proxy.EntityManager.DoWorkItemAsync<Task<X509Certificate2>>(async () =>
            {
                var boUnit = Proxy.EntityManager.GetEntity<IBOUnit>(unitGuid);
                if (boUnit == null)
                {
                    throw new CertificateManagementException($"The BOUnit {unitGuid} could not be retrieved.", CertificateManagementErrorCode.UnitNotFound);
                }

                X509Certificate2? x509Certificate;
                try
                {
                    // Any lookup failure is wrapped with Unexpected and kept as the inner
                    // exception; a null result is reported with the same message but no inner
                    // exception.
                    x509Certificate = await Proxy.WFCertificate.GetX509CertificateAsync(boUnit.CertificateId, false);
                }
                catch (Exception e)
                {
                    throw new CertificateManagementException($"Certificate could not be retrieved from BOUnit {unitGuid}.", e, CertificateManagementErrorCode.Unexpected);
                }

                if (x509Certificate == null)
                {
                    throw new CertificateManagementException($"Certificate could not be retrieved from BOUnit {unitGuid}.", CertificateManagementErrorCode.Unexpected);
                }

                return x509Certificate;
            }).Unwrap();
        }

        private readonly ILocalizedStringProvider m_localizedStringProvider;
        private readonly IUnitAssistantSettingsFacade m_settingsFacade;
    }
}
