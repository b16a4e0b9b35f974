/*
 * Builds the text of IOLinker event-to-action rules for one access control unit from the
 * event-to-action settings held in the datastore. Compute loads the unit and its doors and gathers
 * door-level and system-level event-to-actions. It keeps only trigger-output actions for supported
 * event types whose recipient output sits on this unit, and passes each one to Process, once per
 * door. Process combines a reader status input, an optional schedule suffix, a transient logical
 * id and an output-behavior expression into a logical rule, any timer rules and an output rule,
 * and appends the ones not already collected. The joined rules end up in Event2ActionRules, and
 * timers allocated along the way are added to the caller's usedTimers set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Between runs an instance keeps only the last computed rule text and the disposed flag;
    /// Dispose just sets that flag, after which Compute throws ObjectDisposedException.
    /// </summary>
    public class Event2ActionIOLinkerRuleGenerator : IDisposable
    {
        #region private fields

        private ILogger m_logger;
        /// <summary>
        /// Only events of these six types pass the filter in GetSupportedEvent2Actions, and
        /// GetBoardStatusBit maps each of them to a status bit.
        /// </summary>
        private readonly List<EventType> m_supportedTypes = new List<EventType>{ EventType.AccessDenied, EventType.AccessGranted, EventType.DoorHeldOpen, EventType.DoorShunted, EventType.DoorForcedSecure, EventType.TamperDetected};
        /// <summary>
        /// Prefixed to log messages and exception texts so they can be traced back to this
        /// generator.
        /// </summary>
        private const string s_loggerPrefix = "E2ARuleGenerator - ";

        #endregion

        #region ctor

        public Event2ActionIOLinkerRuleGenerator(ILogger logger)
        {
            m_logger = logger;
        }

        #endregion

        #region public members

        /// <summary>
        /// Null until a Compute run gets through its rule loop; a later run that fails before the
        /// final join leaves the previous text in place.
        /// </summary>
        public string Event2ActionRules { get; private set; }

        /// <summary>
        /// True if object is disposed. False otherwise.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// This method releases all native or <see cref="T:System.IDisposable">IDisposable</see> resources allocated in this object.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            // Only the flag changes; the logger and other fields are left as they are, so repeated
            // calls do nothing more.
            IsDisposed = true;
        }


        /// <summary>
        /// Computes all rules for the event2action on the VertX controller
        /// </summary>
        public void Compute(IDatastoreProxy proxy,  ExtensionBase extension, Schedules scheduleManager, Guid unitId, TimerProvider timerProvider, HashSet<UInt32> usedTimers)
        {
            // All arguments are checked before the try block, so a bad argument reaches the caller
            // as an exception instead of being logged.
            if (IsDisposed)
            {
                throw new ObjectDisposedException("Event2ActionIOLinkerRuleGenerator");
            }
            if (proxy == null)
            {
                throw new ArgumentNullException("proxy");
            }
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }
            if (scheduleManager == null)
            {
                throw new ArgumentNullException("scheduleManager");
            }
            if (unitId == Guid.Empty)
            {
                throw new ArgumentException("unitId");
            }
            if (timerProvider == null)
            {
                throw new ArgumentNullException("timerProvider");
            }
            if (usedTimers == null)
            {
                throw new ArgumentNullException("usedTimers");
            }
            
            m_logger.TraceInformation("{0}Computation started.", s_loggerPrefix);
            // From here on every exception, including an unknown unit, is caught and logged rather
            // than thrown, so callers only see the failure in the log and in an Event2ActionRules
            // that was not rebuilt.
            try
            {
                var unit = proxy.EntityManager.GetEntity<IBOAccessControlUnit>(unitId);
                if (unit == null)
                {
                    throw new Exception(string.Format("Failed to get unit with identifier [{0}]", unitId));
                }
                // Each door id of the unit is resolved once, and the list is reused both to gather
                // door event-to-actions and to fan out actions whose source is not a door.
                List<IBODoor> doors = unit.Doors.Select(doorId => proxy.EntityManager.GetEntity<IBODoor>(doorId)).ToList();
                var eventActionInfos = GetSupportedEvent2Actions(proxy, unit, doors);
                var rules = new List<String>();
                foreach (var info in eventActionInfos)
                {
                    // A failure for one event-to-action is logged and the loop goes on, so its
                    // rules are missing but rules already added, including those for earlier doors
                    // in a fan-out, stay in the list.
                    try
                    {
                        var door = proxy.EntityManager.GetEntity<IBODoor>(info.Action.SourceEvent.SourceEntity);
                        // When the source entity does not resolve to a door, the action is applied
                        // to every door of the unit, each door producing its own rules.
                        if (door == null)
                        {
                            foreach (var doorOnUnit in doors)
                            {
                                Process(proxy, extension, scheduleManager, timerProvider, usedTimers, doorOnUnit, info, rules);
                            }
                        }
                        else
                        {
                            Process(proxy, extension, scheduleManager, timerProvider, usedTimers, door, info, rules);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_logger.TraceInformation("Error: {0} Rule computation failed for door id [{1}]. {2}",s_loggerPrefix, info.Action.SourceEvent.SourceEntity, ex);
                    }
                }
                var sb = new StringBuilder();
                // Every rule, the last one included, is followed by a single newline; with no
                // rules the result is an empty string.
                rules.ForEach((rule) => sb.Append(rule).Append("\n"));
                Event2ActionRules = sb.ToString();
            }
            catch (Exception ex)
            {
                m_logger.TraceInformation("Error: {0}Computation failed. {1}", s_loggerPrefix, ex);
            }
            finally
            {
                // Runs after success and failure alike; after a failure it prints whatever
                // Event2ActionRules held before this run.
                m_logger.TraceDebug("{0}IOLinker event2action final computation created\n{1}", s_loggerPrefix, Event2ActionRules);
                m_logger.TraceInformation("{0}Computation ended.", s_loggerPrefix);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds the rules for one door and one event-to-action in a local list and merges them
        /// into the shared list afterwards, keeping the order: logical rule, then timer and block
        /// rules, then the output rule.
        /// </summary>
        private void Process(
            IDatastoreProxy proxy,
            ExtensionBase extension,
            Schedules scheduleManager,
            TimerProvider timerProvider,
            HashSet<UInt32> usedTimers,
            IBODoor eventDoor,
            IActionEventInfo actionEventInfo,
            List<String> rules)
        {
            var localRules = new List<string>();

            m_logger.TraceDebug("{0}Computation started for door '{1}' event '{2} - action '{3}'", s_loggerPrefix, eventDoor.Name, actionEventInfo.Action.SourceEvent, actionEventInfo.Action.ToString());

            // Doors without readers are skipped with only a debug trace, because the event input
            // is taken from a reader's status bit.
            if (!eventDoor.Readers.Any())
            {
                m_logger.TraceDebug("{0}Computation skipped for door '{1}' event '{2} - action '{3}'. Readerless doors are not supported.", s_loggerPrefix, eventDoor.Name, actionEventInfo.Action.SourceEvent, actionEventInfo.Action.ToString());
                return;
            }

            // get i/o signature expression
            var vertXOutputSignatureExpression = GetVertXOutputSignatureExpression(proxy, extension, actionEventInfo);
            // get mapping expression
            var vertXEventExpression = GetVertXEventExpression(proxy, eventDoor, extension, actionEventInfo);
            // get schedule expression
            var vertXScheduleExpression = GetVertXScheduleExpression(proxy, scheduleManager, actionEventInfo);
            // transform event into a transient logical identifier
            var logicalId = extension.VertxUniqueIdProvider.GetId(VertXValues.NormalLogicalValue, String.Format("e2a{0}-{1}", actionEventInfo.Action.SourceEvent.SourceEntity, actionEventInfo.Action.SourceEvent.Type));

            // Filled by GetVertXOutputBehaviorExpression with timer and pulse or periodic rules
            // that must sit between the logical rule and the output rule. As an example,
            // AccessGranted on reader position 0 of interface 3 with schedule id 7 gives a logical
            // rule of L(id)=I(3,24) & S(7).
            var timerExpressions = new List<string>(); 
            // get output behavior expression
            var vertXOutputBehaviorExpression = GetVertXOutputBehaviorExpression(proxy, actionEventInfo, logicalId,vertXScheduleExpression, timerProvider, usedTimers, timerExpressions);

            // add transient logical identifier rule
            localRules.Add(String.Format("L({0})={1}{2}", logicalId, vertXEventExpression, vertXScheduleExpression));
            // output behavior rules
            if (timerExpressions.Any())
            {
                localRules.AddRange(timerExpressions);
            }
            // add event 2 action output rule
            localRules.Add(String.Format("{0}={1}", vertXOutputSignatureExpression, vertXOutputBehaviorExpression));

            foreach (var rule in localRules)
            {
                // Exact duplicates are dropped; these appear when several actions or doors produce
                // the same logical or timer rule. The check is a linear scan of the shared list
                // for each rule.
                if (!rules.Contains(rule))
                {
                    m_logger.TraceDebug("{0}Computation for door '{1}' event '{2}': '{3}", s_loggerPrefix, eventDoor.Name, actionEventInfo.Action.SourceEvent, rule);
                    rules.Add(rule);
                }
            }
        }

        /// <summary>
        /// Compute the output behavior expression
        /// </summary>
        private static ZoneManager.RuleBlockGenerator GetBehaviorBlock(
            XmlOutputBehavior.EOutputBehaviorType outputBehaviorType,
            Guid sourceEntity,
            Guid recipient,
            Guid entityGuid,
            XmlOutputBehavior xmlOutputBehavior,
            TimerProvider timerProvider,
            HashSet<uint> usedTimers)
        {
            // It is only reached from the Pulse and Periodic cases of
            // GetVertXOutputBehaviorExpression; any other type throws ArgumentException. The
            // ZoneManager generators receive the caller's timer set to record the timers they use.
            switch (outputBehaviorType)
            {
                case XmlOutputBehavior.EOutputBehaviorType.Pulse:
                    return ZoneManager.RuleBlockGenerator.GetPulseInfo(sourceEntity, recipient, entityGuid, xmlOutputBehavior, timerProvider, ref usedTimers);
                case XmlOutputBehavior.EOutputBehaviorType.Periodic:
                    return ZoneManager.RuleBlockGenerator.GetPeriodicInfo(sourceEntity, recipient, entityGuid, xmlOutputBehavior, timerProvider, ref usedTimers);
                default:
                    throw new ArgumentException("invalid output behavior type", "outputBehaviorType");
            }
        }

        /// <summary>
        /// Get the VertX BS or RP status bit for the given event
        /// </summary>
        private static int GetBoardStatusBit(BoardType boardType, byte readerPosition, EventType eventId)
        {
            // Each check below is independent and sets the bit for one reader position and event
            // pair. If none matches, 0 is returned, for example for reader position 2 on an edge
            // board or position 1 on a V100 or V200 board.
            int bit = 0;
            switch (boardType)
            {
                // Position 0 maps AccessGranted to 24, AccessDenied to 25, held open and shunted
                // to 12, and tamper and forced to 8. Position 1 uses each of those plus 2, giving
                // 26, 27, 14 and 10.
                case BoardType.VERTX_EDGE_E_2_BOARD: // BS
                    if (readerPosition == 0 && eventId == EventType.AccessGranted)
                    {
                        bit = 24;
                    }
                    if (readerPosition == 1 && eventId == EventType.AccessGranted)
                    {
                        bit = 26;
                    }
                    if (readerPosition == 0 && eventId == EventType.AccessDenied)
                    {
                        bit = 25;
                    }
                    if (readerPosition == 1 && eventId == EventType.AccessDenied)
                    {
                        bit = 27;
                    }
                    if (readerPosition == 0)
                    {
                        if (eventId == EventType.DoorHeldOpen || eventId == EventType.DoorShunted)
                        {
                            bit = 12;
                        }
                    }
                    if (readerPosition == 1)
                    {
                        if (eventId == EventType.DoorHeldOpen || eventId == EventType.DoorShunted)
                        {
                            bit = 14;
                        }
                    }
                    if (readerPosition == 0)
                    {
                        if ( eventId == EventType.TamperDetected || eventId == EventType.DoorForcedSecure)
                        {
                            bit = 8;
                        }
                    }
                    if (readerPosition == 1)
                    {
                        if (eventId == EventType.TamperDetected || eventId == EventType.DoorForcedSecure)
                        {
                            bit = 10;
                        }
                    }
                    break;
                // Same mapping as the board type above, for both reader positions.
                case BoardType.VERTX_EDGE_V_1_EP_BOARD: // BS
                    if (readerPosition == 0 && eventId == EventType.AccessGranted)
                    {
                        bit = 24;
                    }
                    if (readerPosition == 1 && eventId == EventType.AccessGranted)
                    {
                        bit = 26;
                    }
                    if (readerPosition == 0 && eventId == EventType.AccessDenied)
                    {
                        bit = 25;
                    }
                    if (readerPosition == 1 && eventId == EventType.AccessDenied)
                    {
                        bit = 27;
                    }
                    if (readerPosition == 0)
                    {
                        if (eventId == EventType.DoorHeldOpen || eventId == EventType.DoorShunted)
                        {
                            bit = 12;
                        }
                    }
                    if (readerPosition == 1)
                    {
                        if (eventId == EventType.DoorHeldOpen || eventId == EventType.DoorShunted)
                        {
                            bit = 14;
                        }
                    }
                    if (readerPosition == 0)
                    {
                        if (eventId == EventType.TamperDetected || eventId == EventType.DoorForcedSecure)
                        {
                            bit = 8;
                        }
                    }
                    if (readerPosition == 1)
                    {
                        if (eventId == EventType.TamperDetected || eventId == EventType.DoorForcedSecure)
                        {
                            bit = 10;
                        }
                    }
                    break;
                // These two board types share one mapping, defined for reader position 0 only.
                case BoardType.VERTX_V_100_BOARD: // BS
                case BoardType.VERTX_V_200_BOARD: // BS
                    if (readerPosition == 0 && eventId == EventType.AccessGranted)
                    {
                        bit = 24;
                    }
                    if (readerPosition == 0 && eventId == EventType.AccessDenied)
                    {
                        bit = 25;
                    }
                    if (readerPosition == 0)
                    {
                        if (eventId == EventType.DoorHeldOpen || eventId == EventType.DoorShunted)
                        {
                            bit = 12;
                        }
                    }
                    if (readerPosition == 0)
                    {
                        if (eventId == EventType.TamperDetected || eventId == EventType.DoorForcedSecure)
                        {
                            bit = 8;
                        }
                    }
                    break;
                // An unknown board type throws; Compute logs this per event-to-action and goes on
                // with the next one.
                default:
                    throw new Exception(string.Format(
                                            "{0}Invalid information: board [{1}] readerPosition [{2}] event [{3}]",
                                            s_loggerPrefix, boardType, readerPosition, eventId));
            }
            return bit;
        }

        /// <summary>
        /// Get the reader to use as the event source
        /// </summary>
        private static IBODevice GetReferenceReader(IDatastoreProxy proxy, IBODoor door)
        {
            // With one reader that reader is used. With several, the first one whose first access
            // point is on the Entry side is used. The result is null if there are no readers or
            // none qualifies.
            IBODevice reader = null;
            if (door.Readers.Count() == 1)
            {
                reader = door.Readers.FirstOrDefault();
            }
            else if (door.Readers.Count() > 1)
            {
                reader = door.Readers.Where(dev => proxy.EntityManager.GetEntity<IBOAccessPoint>(dev.AccessPoint[0]).AccessPointSide == AccessPointSide.Entry).FirstOrDefault();
            }
            return reader;
        }

        /// <summary>
        /// Get the vertx event expression for this event
        /// </summary>
        private static string GetVertXEventExpression(IDatastoreProxy proxy, IBODoor door, Sentinel.Common.Interfaces.DeviceExtension.IDeviceExtension extension, IActionEventInfo actionEventInfo)
        {
            // This can still be null after Process skipped readerless doors, because a door with
            // several readers may have none on the Entry side.
            var reader = GetReferenceReader(proxy, door);
            if (reader == null)
            {
                throw new Exception(string.Format("{0}Computation failed. door [{1}] has no readers.", s_loggerPrefix, door.Name));
            }

            // The reader's XML is turned into a ReaderDescriptor that supplies the board type, the
            // reader position and the interface id.
            var readerDescriptor = (ReaderDescriptor)extension.DeviceExtensionDescriptor.BuildDeviceFromXml(reader.XmlData, typeof(IReader));
            var statusBit = GetBoardStatusBit(readerDescriptor.Board, readerDescriptor.ReaderPosition, actionEventInfo.Action.SourceEvent.Type);
            // As an example, interface 3, reader position 1 and AccessDenied give I(3,27).
            return string.Format("I({0},{1})", readerDescriptor.InterfaceID, statusBit);
        }

        /// <summary>
        /// Get the VertX output behavior expression
        /// </summary>
        private static string GetVertXOutputBehaviorExpression(IDatastoreProxy proxy, IActionEventInfo actionEventInfo, UInt32 logicalId, string vertXScheduleExpression, TimerProvider timerProvider, HashSet<UInt32> usedTimers, List<String> timerExpressions)
        {
            // The cast relies on GetSupportedEvent2Actions passing only actions whose ActionType
            // is TriggerOutput.
            var triggerAction = (TriggerOutputAction)actionEventInfo.Action;
            var outputBehavior = proxy.EntityManager.GetEntity<TBOOutputBehavior>(triggerAction.OutputBehavior);
            if (outputBehavior == null)
            {
                throw new Exception(string.Format( "{0}Computation failed. Failed to get output behaviour with id [{1}]", s_loggerPrefix, triggerAction.OutputBehavior));
            }

            // check if this should be inverted
            var vertXInvert = HasToInvertBehavior(actionEventInfo, outputBehavior.OutputBehaviorType) ? "~" : "";

            // State behaviors with a positive Delay add a timer rule to timerExpressions and
            // return an output that reads the timer; without a delay the output follows the
            // logical value directly. Pulse and Periodic build their blocks through ZoneManager.
            switch (outputBehavior.OutputBehaviorType)
            {
                case XmlOutputBehavior.EOutputBehaviorType.OnState:
                    if (outputBehavior.Delay > 0)
                    {
                        // there is a timer, rounded to the nearest second
                        var seconds = (outputBehavior.Delay + 500) / 1000;
                        // As an example, a Delay of 2400 gives (2400+500)/1000 = 2. With timer 7
                        // and logical id 10 the timer rule is T(7,2,TI)=L(10) plus the schedule
                        // suffix, and the output is T(7), preceded by ~ when inverted.
                        var vertXTimer = timerProvider.GetValueForStateOutputBehavior(
                            actionEventInfo.Action.SourceEvent.SourceEntity,
                            actionEventInfo.Action.Recipient,
                            outputBehavior.EntityGuid); // ZM timer
                        // Adding to the caller's set reports this timer as in use back through
                        // Compute's usedTimers argument.
                        usedTimers.Add(vertXTimer);
                        timerExpressions.Add(string.Format("T({0},{1},TI)=L({2}){3}", vertXTimer, seconds, logicalId, vertXScheduleExpression));
                        return String.Format("{0}T({1})", vertXInvert, vertXTimer);
                    }
                    else
                    {
                        return String.Format("{0}[/]L({1}){2}", vertXInvert, logicalId, vertXScheduleExpression);
                    }
                case XmlOutputBehavior.EOutputBehaviorType.OffState:
                    if (outputBehavior.Delay > 0)
                    {
                        // there is a timer, rounded to the nearest second
                        var seconds = (outputBehavior.Delay + 500) / 1000;
                        var vertXTimer = timerProvider.GetValueForStateOutputBehavior(
                            actionEventInfo.Action.SourceEvent.SourceEntity,
                            actionEventInfo.Action.Recipient,
                            outputBehavior.EntityGuid); // ZM timer
                        usedTimers.Add(vertXTimer);
                        timerExpressions.Add(string.Format("T({0},{1},TI)=~[\\]L({2}){3}", vertXTimer, seconds, logicalId, vertXScheduleExpression));
                        // Here the output is always negated with ~, whatever HasToInvertBehavior
                        // returned, and the negation inside the timer rule is fixed too.
                        return string.Format("~T({0})", vertXTimer);
                    }
                    else
                    {
                        return String.Format("{0}[\\]L({1}){2}", vertXInvert, logicalId, vertXScheduleExpression);
                    }
                case XmlOutputBehavior.EOutputBehaviorType.Pulse:
                case XmlOutputBehavior.EOutputBehaviorType.Periodic:
                    // Pulse and periodic settings live in the behavior's XML, so it is
                    // deserialized and handed to ZoneManager, which returns arm logic, optional
                    // extra logic and the output trigger.
                    var xmlOutputBehavior = XmlOutputBehavior.Deserialize(outputBehavior.XmlData);
                    var behaviorBlock = GetBehaviorBlock(outputBehavior.OutputBehaviorType,
                        actionEventInfo.Action.SourceEvent.SourceEntity,
                        actionEventInfo.Action.Recipient,
                        outputBehavior.EntityGuid,
                        xmlOutputBehavior,
                        timerProvider,
                        usedTimers);
                    // The arm rule drives the block from the logical id, inverted if needed, and
                    // the schedule suffix; any extra logic is split on newlines and follows as
                    // separate rules.
                    timerExpressions.Add(string.Format("{0}={1}L({2}){3}", behaviorBlock.ArmLogic, vertXInvert, logicalId, vertXScheduleExpression));
                    if (!String.IsNullOrEmpty(behaviorBlock.Logic))
                    {
                        timerExpressions.AddRange(behaviorBlock.Logic.Split(new char[]{'\n'}));
                    }
                    // The block's trigger is the right side of the output rule; in this case the
                    // inversion is applied only in the arm rule.
                    return behaviorBlock.OutputTrigger;
                default:
                    throw new Exception(string.Format("{0}Computation failed. Unsupported output behaviour [{1}] with id [{2}]",s_loggerPrefix, outputBehavior.OutputBehaviorType, triggerAction.OutputBehavior));
            }
        }

        /// <summary>
        /// Check if the behavior has to be inverted.
        /// </summary>
        private static bool HasToInvertBehavior(IActionEventInfo actionEventInfo, XmlOutputBehavior.EOutputBehaviorType outputBehaviorType)
        {
            // Tamper and held-open events invert every behavior type except OffState; other events
            // are never inverted, and neither is OffState for any event.
            if (actionEventInfo.Action.SourceEvent.Type == EventType.TamperDetected && outputBehaviorType != XmlOutputBehavior.EOutputBehaviorType.OffState)
            {
                return true;
            }
            if (actionEventInfo.Action.SourceEvent.Type == EventType.DoorHeldOpen && outputBehaviorType != XmlOutputBehavior.EOutputBehaviorType.OffState)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the VertX signature expression
        /// </summary>
        private static string GetVertXOutputSignatureExpression(IDatastoreProxy proxy, Sentinel.Common.Interfaces.DeviceExtension.IDeviceExtension extension, IActionEventInfo actionEventInfo)
        {
            // The recipient must be a device known to the datastore; its XML gives an
            // OutputDescriptor whose IOSignature becomes the left side of the output rule.
            var output = proxy.EntityManager.GetEntity<IBODevice>(actionEventInfo.Action.Recipient);
            if (output == null)
            {
                throw new Exception(string.Format("{0}Computation failed. Failed to get output device with id [{1}]", s_loggerPrefix, actionEventInfo.Action.Recipient));
            }
            var outputDescriptor = (OutputDescriptor) extension.DeviceExtensionDescriptor.BuildDeviceFromXml(output.XmlData, typeof(IOutput));
            return outputDescriptor.IOSignature;
        }

        /// <summary>
        /// Get the VertX schedule expression
        /// </summary>
        private static string GetVertXScheduleExpression(IDatastoreProxy proxy, Schedules scheduleManager, IActionEventInfo actionEventInfo)
        {
            Guid scheduleId = actionEventInfo.Action.Schedule;
            // The always schedule adds no schedule term, so the logical rule is just the event
            // input.
            if (scheduleId == Guids.AlwaysSchedule)
            {
                return String.Empty;
            }
            StringBuilder expression = new StringBuilder();
            // Each id returned by the schedule manager appends " & S(id)"; for example, ids 3 and
            // 4 give " & S(3) & S(4)".
            scheduleManager.RegisterEvent2ActionSchedule(proxy, scheduleId).ToList().ForEach(schId => expression.AppendFormat(" & S({0})", schId));
            return expression.ToString();
        }

        /// <summary>
        /// Check if the given device is an output of the current unit
        /// </summary>
        private static bool IsCurrentUnitsOutput(IDatastoreProxy proxy, Guid deviceId, Guid unitId)
        {
            // A missing proxy or an unknown device counts as not on this unit, so the action is
            // filtered out instead of causing a failure.
            if (proxy == null)
            {
                return false;
            }
            var device = proxy.EntityManager.GetEntity<IBODevice>(deviceId);
            if (device != null)
            {
                // A device belongs to the unit when its physical parent equals the unit id.
                return device.PhysicalParent.Equals(unitId);
            }
            return false;
        }

        /// <summary>
        /// Gets event2actions from a door
        /// </summary>
        private IEnumerable<IActionEventInfo> GetDoorEvent2Actions(IBODoor door)
        {
            // Null entries come from door ids that did not resolve in Compute and contribute
            // nothing. A false result from GetEvent2Action is logged and treated as no actions.
            if (door == null)
            {
                return Enumerable.Empty<IActionEventInfo>();
            }
            else
            {
                Collection<IActionEventInfo> eventInfos;
                if (door.GetEvent2Action(true, out eventInfos))
                {
                    return eventInfos;
                }
                else
                {
                    m_logger.TraceInformation("{0}No event 2 action on door. {1}", s_loggerPrefix, door.Name);
                }
            }
            return Enumerable.Empty<IActionEventInfo>();
        }

        /// <summary>
        /// Get all event 2 action of type TriggerOutputAction in the given doors and any event 2 actions (Sentinel and/or Access Manager) where output device belongs to current unit
        /// </summary>
        private IEnumerable<IActionEventInfo> GetSupportedEvent2Actions(IDatastoreProxy proxy, IBOAccessControlUnit unit, IEnumerable<IBODoor> unitDoors)
        {
            // System-level event-to-actions are combined with those of every door and then
            // filtered by supported event type, trigger-output action type and recipient on this
            // unit. The query is lazy, so these filters and their datastore lookups run while
            // Compute iterates it.
            Collection<IActionEventInfo> systemEventInfoCollection;
            proxy.EntityManager.SystemConfiguration.GetEvent2Action(true, out systemEventInfoCollection);

            return unitDoors.SelectMany(GetDoorEvent2Actions)
                            .Concat(systemEventInfoCollection)
                            .Where(eventInfo => m_supportedTypes.Contains(eventInfo.Action.SourceEvent.Type))
                            .Where(eventInfo => eventInfo.Action.ActionType == ActionType.TriggerOutput)
                            .Where(eventInfo => IsCurrentUnitsOutput(proxy, eventInfo.Action.Recipient, unit.EntityGuid));
        }
        #endregion
    }
}
