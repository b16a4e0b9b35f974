/*
 * Drives an SMC door output by turning each framework call into requests passed to an
 * IRequestSender. Grant, deny and maintenance-mode changes are fired without waiting for a reply.
 * Output state goes out as a PUT of "true" or "false" to the descriptor's Href. Offline
 * auto-unlock schedules go out as ConfigureDoorDelta requests whose errors are ignored. Grant
 * times, relock delay and normally-open are accepted as successful without sending anything. Two
 * pieces of state shape this: the promiscuous flag suppresses output-state changes, and the
 * descriptor can be swapped for a clone carrying new XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public class SMCOutputExtension : OutputExtensionBase
    {
        /// <summary>
        /// Returns whichever descriptor is current, so after WithSpecificSetting it is the clone
        /// that holds the new XML.
        /// </summary>
        public override IOutput Descriptor => SMCOutputDescriptor;
        public override bool PromiscuousMode => m_fPromiscuous;

        public bool UnlockedBySchedule { get; set; }
        protected SMCOutputDescriptor SMCOutputDescriptor { get; set; }
        /// <summary>
        /// Starts at DateTime.MaxValue, and ClearOfflineAutoUnlockScheduleAsync resets it to that
        /// value.
        /// </summary>
        protected DateTime m_dtAutoUnlockExpiration = DateTime.MaxValue;

        /// <summary>
        /// When true, SetOutputState sends nothing. It changes only in SetPromiscuousMode, after
        /// the maintenance-mode request has been fired.
        /// </summary>
        protected bool m_fPromiscuous;

        readonly IRequestSender m_requestSender;

        internal SMCOutputExtension(IRequestSender requestSender, IOutPortOfExtensionEvents eventTarget, SMCOutputDescriptor oDesc)
            : base(eventTarget, oDesc.UniqueID)
        {
            m_requestSender = requestSender;
            SMCOutputDescriptor = oDesc;
        }

        /// <summary>
        /// Sends the same schedule sync as SetOfflineAutoUnlockScheduleAsync, but with empty
        /// positive and negative lists and a new XmlDoorAutoUnlockOverride.
        /// </summary>
        public override Task<bool> ClearOfflineAutoUnlockScheduleAsync(Guid doorGuid)
        {
            m_dtAutoUnlockExpiration = DateTime.MaxValue;

            // SetResult is called synchronously inside SetOfflineAutoUnlockSchedule.
            // RunContinuationsAsynchronously makes continuations on the returned task run on the
            // thread pool instead of inline in that call.
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            SetOfflineAutoUnlockSchedule(tcs.SetResult, SMCOutputDescriptor, doorGuid, new List<Guid>(), new List<Guid>(), new XmlDoorAutoUnlockOverride());
            return tcs.Task;
        }

        public override void DenyAccess(DateTime datetimeEvent, Guid doorGuid, AccessPointSide side)
        {
            // The request is wrapped in NoRetryRequest and fired without waiting for a result, so
            // the caller never learns whether the device applied it.
            IRequest denyAccessRequest = Protocol.DenyAccess.Create(doorGuid, side);
            m_requestSender.FireAndForgetRequest(new NoRetryRequest(denyAccessRequest));
        }

        public override void GrantAccess(GrantAccessArguments args)
        {
            // The door Guid is checked before any request is built, so no grant request exists for
            // an empty door id.
            Guard.NotEmptyGuid(args.DoorGuid, nameof(args.DoorGuid));
            IRequest grantAccessRequest = Protocol.GrantAccess.Create(args);

            m_requestSender.FireAndForgetRequest(new NoRetryRequest(grantAccessRequest));
        }

        public override Task<bool> SetDoorGrantTimesAsync(uint standardTime, uint extendedTime)
        {
            // We don't support overriding grant time on SMC for now.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Like the grant-time setter above, this reports success without changing anything on the
        /// device, and so does SetNormallyOpenAsync.
        /// </summary>
        public override Task<bool> SetDoorRelockDelayAsync(uint doorRelockDelay)
        {
            return Task.FromResult(true);
        }

        public override Task<bool> SetNormallyOpenAsync(bool fNormallyOpen)
        {
            return Task.FromResult(true);
        }


        /// <summary>
        /// Builds the unlock-schedule requests for one door and dispatches each one without
        /// awaiting it. It then reports true through the callback right away. A true result
        /// therefore means the requests were handed to the sender, not that the device accepted
        /// them.
        /// </summary>
        private void SetOfflineAutoUnlockSchedule(VoidDelegate<bool> pfCallback, SMCOutputDescriptor strike,
            Guid guidDoor, List<Guid> positiveSchedules, List<Guid> negativeSchedules, IDoorAutoUnlockOverride unlockOverride)
        {
            Diagnostics.Logging.GlobalLogManager.NullLogger.Info?
                .Trace("Syncing door {0}'s unlocking rules setting (changed on outputDescriptor {1})", guidDoor, strike);

            // The NoRetryRequest wrappers are created lazily as the foreach below enumerates this
            // query.
            var requests = ConfigureDoorDelta.CreateUnlockSchedules(guidDoor, positiveSchedules, negativeSchedules, unlockOverride)
                .Select(r => new NoRetryRequest(r));

            foreach (var req in requests)
            {
                // A failure of one request does not stop the others from being sent, and it is not
                // reflected in the reported result.
                m_requestSender.SendRequestIgnoringError(req).FireAndForget();
            }

            // Both callers pass a TaskCompletionSource's SetResult, so the null check matters only
            // for other callers.
            pfCallback?.Invoke(true);
        }


        public override Task<bool> SetOfflineAutoUnlockScheduleAsync(Guid doorGuid, List<Guid> lstCoverages, List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride unlockOverride)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            SetOfflineAutoUnlockSchedule(tcs.SetResult, SMCOutputDescriptor, doorGuid, lstCoverages, lstExceptionCoverages, unlockOverride);
            return tcs.Task;
        }

        /// <summary>
        /// Does nothing while promiscuous. Otherwise it PUTs "true" or "false" to the output's
        /// Activated resource, with low-latency settings and a 15-second timeout. Example: with
        /// Href "outputs/7" and fActive true, the body "true" is sent to
        /// "outputs/7/Activated?reason=" followed by the reason's enum name.
        /// </summary>
        public override void SetOutputState(bool fActive, DateTime datetimeEvent, OutputStateChangeReason reason)
        {
            if (!m_fPromiscuous)
            {
                string href = SMCOutputDescriptor.Href + "/Activated?reason=" + reason.ToString();

                var request = new RequestWithPlainBody(
                    DateTime.UtcNow,
                    Method.Put,
                    href,
                    RequestSettings.LowLatency.With(timeout: TimeSpan.FromSeconds(15)),
                    fActive
                        ? "true"
                        : "false");
                m_requestSender.SendRequest(request);
            }
        }

        /// <param name="doorGuid">public API is <see cref="OutputExtensionBase.SetPromiscuousMode"/>, but doesn't pass along door LogicalID!</param>
        public override void SetPromiscuousMode(Guid doorGuid, bool isPromiscuous)
        {
            // An unchanged value returns early, so repeated calls send no duplicate
            // maintenance-mode request.
            if (m_fPromiscuous == isPromiscuous)
            {
                return;
            }

            m_requestSender.FireAndForgetRequest(
                ConfigureDoorDelta.CreateMaintenanceMode(doorGuid, isPromiscuous)
                );

            // The flag is updated once the request has been fired, whatever the device later does
            // with it.
            m_fPromiscuous = isPromiscuous;
        }

        public override void SetUnlockedBySchedule(bool unlockedBySchedule)
        {
            this.UnlockedBySchedule = unlockedBySchedule;
        }

        /// <summary>
        /// The current descriptor is cloned, the clone gets the new XML, and the clone replaces the
        /// current one. Anyone holding the old descriptor keeps the old XML. Unlike the input
        /// extension, this replaces the descriptor unconditionally and reports nothing.
        /// </summary>
        public void WithSpecificSetting(String strXmlData)
        {
            SMCOutputDescriptor descriptor = SMCOutputDescriptor.Clone() as SMCOutputDescriptor;
            descriptor.XmlData = strXmlData;
            SMCOutputDescriptor = descriptor;
        }
    }
}
