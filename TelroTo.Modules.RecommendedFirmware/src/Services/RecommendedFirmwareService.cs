/*
 * Keeps firmware recommendation reports up to date on three paths. A one-shot timer fires after a
 * random delay, updates the report and reschedules itself. UpdateRecommendedFirmware goes through
 * a throttler whose callback updates the report and also pushes the timer back. Camera, door,
 * entrance and unit additions from the hub are stacked and handed to the report business after a
 * debounce, and failed batches are pushed back for another try. The hub connection is opened on
 * load when recommendations are supported, otherwise on the first timer or throttled run that
 * finds them supported.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Modules.Core.Proxies;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.RecommendedFirmware.Business;

namespace TelroTo.Modules.RecommendedFirmware.Services
{
    public class RecommendedFirmwareService : Service, IRecommendedFirmwareService
    {
        /// <summary>
        /// Unit ids waiting for the next debounced batch. The stack is concurrent, so hub handlers
        /// can push while a batch is being drained.
        /// </summary>
        internal readonly ConcurrentStack<Guid> _addedUnits;
        private readonly IOnlineLoggerService _onlineLoggerService;
        private readonly IReportBusiness _reportBusiness;
        private readonly ISecurityCenterHubManager _securityCenterHubManager;
        private readonly IRecommendedFirmwareSettingsBusiness _recommendedFirmwareSettingsBusiness;
        private readonly Random _random;

        internal Debouncer _debounceAddedUnits;
        internal Throttler _throttleUpdateMessage;

        private ITimerHelper _recommendedFirmwareTimerHelper;

        /// <summary>
        /// Set once Connect has been called, so later timer and throttled runs stop checking
        /// support and calling Connect.
        /// </summary>
        private bool _hasAlreadyTriedToConnect;
        public override string Name => "RecommendedFirmwareService";

        //Constructor to respect
        public RecommendedFirmwareService(ILogHelperFactory logHelperFactory, IReportBusiness reportBusiness, ISecurityCenterHubManager securityCenterHubManager, IOnlineLoggerService onlineLoggerService, IPublisher publisher, IRecommendedFirmwareSettingsBusiness recommendedFirmwareSettingsBusiness) : base(logHelperFactory, publisher)
        {
            _reportBusiness = reportBusiness;
            _securityCenterHubManager = securityCenterHubManager;
            _onlineLoggerService = onlineLoggerService;
            _recommendedFirmwareSettingsBusiness = recommendedFirmwareSettingsBusiness;
            _addedUnits = new ConcurrentStack<Guid>();

            _random = new Random();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _recommendedFirmwareTimerHelper?.Dispose();
                _throttleUpdateMessage?.Dispose();
                _debounceAddedUnits?.Dispose();

                _securityCenterHubManager.EntityAdded -= OnEntityAdded;
                _securityCenterHubManager.EventReceived -= OnEventReceived;
            }
        }

        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
        }

        /// <summary>
        /// Does no work itself; it triggers the throttler created in OnLoad, which in turn runs
        /// UpdateRecommendedFirmwareReportThrottled.
        /// </summary>
        public void UpdateRecommendedFirmware()
        {
            _throttleUpdateMessage.Trigger();
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnLoad()
        {
            _securityCenterHubManager.EntityAdded += OnEntityAdded;
            _securityCenterHubManager.EventReceived += OnEventReceived;

            var recommendedFirmwareSettings = _recommendedFirmwareSettingsBusiness.GetRecommendedFirmwareSettings();

            // The first timer delay is drawn at random from the settings range, e.g. Min 60000 and
            // Max 120000 give 60000 to 119999 ms.
            int recommendedFirmwareTimeoutToChange = GetRecommendedFirmwareScheduleUpdateTimeoutValue();

            //Timeout before processing added units
            var debouncedSignalrAddedUnitsMillisecondsDelay = recommendedFirmwareSettings.SignalrDebounceTimeout;

            //Throttle between each update, it had to be the minimum TimeSpan before updating the firmware report
            var throttleUpdateRecommendedFirmwareReportMillisecondsDelay = recommendedFirmwareSettings.UpdateRecommendedFirmwareReportThrottlerTimeout;

            //Time before action executed when a request added
            var executeRecommendedFirmwareActionMillisecondsDelay = recommendedFirmwareSettings.UpdateRecommendedFirmwareReportTimeBeforeAction;

            _debounceAddedUnits = new Debouncer(false, UpdateUnitsRecommendation, debouncedSignalrAddedUnitsMillisecondsDelay);
            _throttleUpdateMessage = new Throttler(false, UpdateRecommendedFirmwareReportThrottled, throttleUpdateRecommendedFirmwareReportMillisecondsDelay, executeRecommendedFirmwareActionMillisecondsDelay);
            // A period of Timeout.Infinite makes the timer one-shot. Each run re-arms it in its
            // finally block with a fresh random delay.
            _recommendedFirmwareTimerHelper = new TimerHelper(OnRecommendedFirmwareTimerElapsed, null, recommendedFirmwareTimeoutToChange, Timeout.Infinite);

            if (AreFirmwareRecommendationsSupported())
            {
                // Connecting here means later runs skip FirstTryConnectScHubManager. When
                // recommendations are unsupported, those runs keep checking support instead.
                _hasAlreadyTriedToConnect = true;
                _securityCenterHubManager.Connect();
            }
        }

        protected override void OnUnload()
        {
            _recommendedFirmwareTimerHelper?.Dispose();
        }

        /// <summary>
        /// Timer callback. Errors are logged, not rethrown, and the finally block re-arms the
        /// one-shot timer, so the schedule continues after a failure.
        /// </summary>
        internal void OnRecommendedFirmwareTimerElapsed(object state)
        {
            try
            {
                if (!_hasAlreadyTriedToConnect)
                {
                    FirstTryConnectScHubManager();
                }
                _reportBusiness.UpdateRecommendedFirmwareVersion();
                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occurred while processing recommended firmware task");
            }
            finally
            {
                int recommendedFirmwareTimeoutToChange = GetRecommendedFirmwareScheduleUpdateTimeoutValue();
                _recommendedFirmwareTimerHelper.Change(recommendedFirmwareTimeoutToChange, Timeout.Infinite);
            }
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs eventArgs)
        {
            // Only camera, door and entrance additions are queued; other entity types are ignored.
            switch (eventArgs.EntityType)
            {
                case EntityType.Camera:
                case EntityType.Door:
                case EntityType.Entrance:
                    _addedUnits.Push(eventArgs.EntityId);
                    UpdateUnitsRecommendationDebounced();
                    break;
            }
        }

        private void OnEventReceived(object sender, EventReceivedEventArgs eventArgs)
        {
            // UnitAdded events queue the unit the same way as entity additions; other event types
            // are ignored.
            if (eventArgs.EventType == EventType.UnitAdded)
            {
                _addedUnits.Push(eventArgs.EntityId);
                UpdateUnitsRecommendationDebounced();
            }
        }

        /// <summary>
        /// Pushes a failed batch back and re-triggers the debounce, so after the next debounce
        /// delay it is retried together with any units added in the meantime.
        /// </summary>
        internal void RestackAddedUnit(List<Guid> units)
        {
            Logger.TraceWarning(CommonResources.STE_RESTACK_ADDED_UNITS);
            _addedUnits.PushRange(units.ToArray());
            // Debounce added unit
            UpdateUnitsRecommendationDebounced();
        }

        /// <summary>
        /// Throttler callback. It runs the same steps as the timer callback but calls
        /// UpdateRecommendedFirmwareVersionWithoutIsNeeded. Its finally block restarts the timer,
        /// so a throttled update also moves the next scheduled run a full random delay away.
        /// </summary>
        internal void UpdateRecommendedFirmwareReportThrottled()
        {
            try
            {
                if (!_hasAlreadyTriedToConnect)
                {
                    FirstTryConnectScHubManager();
                }
                _reportBusiness.UpdateRecommendedFirmwareVersionWithoutIsNeeded();
                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occurred while processing recommended firmware task");
            }
            finally
            {
                int recommendedFirmwareTimeoutToChange = GetRecommendedFirmwareScheduleUpdateTimeoutValue();
                _recommendedFirmwareTimerHelper.Change(recommendedFirmwareTimeoutToChange, Timeout.Infinite);
            }
        }

        internal void UpdateUnitsRecommendation()
        {
            var units = new List<Guid>();
            // Drains the stack until it is empty, and a TryPop that fails just loops again.
            // Popping is LIFO, so pushes A, B, C give the list [C, B, A].
            while (!_addedUnits.IsEmpty)
            {
                Guid unit;
                if (_addedUnits.TryPop(out unit))
                {
                    units.Add(unit);
                }
            }

            // The batch can be empty if nothing was queued, and an id pushed twice appears twice.
            var success = _reportBusiness.UpdateUnitsRecommendation(units);

            if (!success)
            {
                RestackAddedUnit(units);
            }
        }

        private bool AreFirmwareRecommendationsSupported()
        {
            return _reportBusiness.AreFirmwareRecommendationsSupported();
        }

        private void FirstTryConnectScHubManager()
        {
            // Connects only when support is reported. Otherwise the flag stays false and the next
            // timer or throttled run asks again. The flag is set after Connect, so a throwing
            // Connect leaves it false for a retry.
            if (AreFirmwareRecommendationsSupported())
            {
                _securityCenterHubManager.Connect();
                _hasAlreadyTriedToConnect = true;
            }
        }

        private void UpdateUnitsRecommendationDebounced()
        {
            _debounceAddedUnits.Trigger();
        }

        private int GetRecommendedFirmwareScheduleUpdateTimeoutValue()
        {
            var recommendedFirmwareSettings = _recommendedFirmwareSettingsBusiness.GetRecommendedFirmwareSettings();
            // Settings are reread on every call. Random.Next returns Min up to but not including
            // Max, e.g. Min 300000 and Max 600000 give 300000 to 599999. Equal bounds return Min,
            // and Min above Max throws ArgumentOutOfRangeException.
            return _random.Next(recommendedFirmwareSettings.MinScheduleUpdateTimeout, recommendedFirmwareSettings.MaxScheduleUpdateTimeout);
        }
    }
}
