/*
 * Turns the logical zones of one access control unit into text logic rules and zone linking
 * mappings. Compute walks the unit's zones. AddZone keeps a zone only when its input access points
 * sit on this unit, trims its event-to-action list to output behavior and buzzer actions on the
 * same unit, and builds a ZoneLogic for it. ZoneLogic draws five event ids, writes the armed,
 * state and event lines in RegisterIOLinking, and adds one LogicBlock per matching action in
 * RegisterEvent, with timer terms supplied by RuleBlockGenerator. The text comes from ToString;
 * LogicBlock.ToString calls back into the manager for disarm presets of other blocks on the same
 * output, so those lines cover only zones added by then. Every timer id taken is added to the
 * caller's timersInUse set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq;
using System.Text;

using Lantedor.Collections;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Unit;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Owns the ZoneLogic list for the unit given to the constructor; the schedule and timer
    /// providers are handed to every ZoneLogic it builds, so all zones draw ids from the same pair
    /// of providers.
    /// </summary>
    public class ZoneManager
    {
        /// <summary>
        /// Set once in the constructor and checked for null there, so every later lookup through it
        /// can rely on a proxy being present.
        /// </summary>
        private readonly IDatastoreProxy m_oProxy;
        private readonly Guid m_guidUnit;
        private readonly Schedules m_oScheduleProvider;
        private readonly TimerProvider m_oTimerProvider;

        public Schedules ScheduleProvider
        {
            get { return m_oScheduleProvider; }
        }

        public TimerProvider TimerProvider
        {
            get { return m_oTimerProvider; }
        }

        public IDatastoreProxy Proxy
        {
            get { return m_oProxy; }
        }

        /// <summary>
        /// Grows with each zone that AddZone accepts; nothing in this class removes entries, and
        /// ToString and GetDisarmExpressions read every entry.
        /// </summary>
        private readonly List<ZoneLogic> m_lstZoneLogics = new List<ZoneLogic>();

        /// <summary>
        /// Only the proxy is checked for null; the unit guid and both providers are stored as given
        /// and are used later by ZoneLogic and RuleBlockGenerator.
        /// </summary>
        public ZoneManager(IDatastoreProxy oProxy, Guid guidUnit, Schedules oScheduleProvider, TimerProvider oTimerProvider)
        {
            if (oProxy == null)
            {
                throw new ArgumentNullException();
            }

            m_oProxy = oProxy;
            m_guidUnit = guidUnit;
            m_oScheduleProvider = oScheduleProvider;
            m_oTimerProvider = oTimerProvider;
            oProxy.EntityManager.GetEntity<IBOAccessControlUnit>(guidUnit);
        }

        /// <summary>
        /// Returns the five mappings of the new ZoneLogic. It returns null when the entity is not a
        /// Zone, when the zone does not belong to this unit, or when the unit's board type gives no
        /// interface id. On success the logic is kept, htZoneMapping receives the mappings keyed by
        /// MessageId, and the zone's shared state entry receives the generated event ids.
        /// </summary>
        public List<XmlUnit.ZoneLinkingMapping> AddZone(IBOZone boZone, EventMessageIdProvider oProvider,
                                                        Hashtable htZoneMapping, ref HashSet<uint> timersInUse,
                                                        VertXIOLinkingUniqueValueProvider uniqueValueProvider)
        {
            if (boZone == null || boZone.Type != EntityType.Zone)
            {
                return null;
            }

            bool zoneBelongsToUnit = false;
            int normalEvent = boZone.ZoneNormalEvent;
            int activeEvent = boZone.ZoneActiveEvent;
            int troubleEvent = boZone.ZoneTroubleEvent;

            // Only input access points whose device resolves take part in this check. The first
            // such device whose physical parent is another unit rejects the whole zone at once. A
            // zone with no resolvable input device is rejected after the loop.
            foreach (Guid apGuid in boZone.Children)
            {
                IBOAccessPoint accessPoint = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(apGuid);
                if (accessPoint != null && accessPoint.AccessPointType == AccessPointType.Input)
                {
                    IBODevice device = m_oProxy.EntityManager.GetEntity<IBODevice>(accessPoint.Device);
                    if (device != null)
                    {
                        Guid boardParentGuid = device.PhysicalParent;
                        if (boardParentGuid.Equals(m_guidUnit))
                        {
                            zoneBelongsToUnit = true;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }

            if (!zoneBelongsToUnit)
            {
                return null;
            }

            Collection<IActionEventInfo> colActions;
            // The zone's own actions come first; the system-wide actions are appended to the same
            // collection so that both pass through the filter below.
            boZone.GetEvent2Action(true, out colActions);
            // Add the system actions
            Collection<IActionEventInfo> systemActions;
            m_oProxy.EntityManager.SystemConfiguration.GetEvent2Action(true, out systemActions);
            foreach (IActionEventInfo anIt in systemActions)
            {
                colActions.Add(anIt);
            }

            // Walks backwards so that RemoveAt never shifts an item that has not been visited yet.
            // Only SetOutputBehavior, Buzzer and BuzzerActiveIndefinitely actions survive, and
            // each survivor must target hardware on this unit.
            for (int i = colActions.Count - 1; i >= 0; i--)
            {
                if (colActions[i].Action.ActionType != ActionType.SetOutputBehavior
                    && colActions[i].Action.ActionType != ActionType.Buzzer
                    && colActions[i].Action.ActionType != ActionType.BuzzerActiveIndefinitely)
                {
                    colActions.RemoveAt(i);
                }
                else if (colActions[i].Action.ActionType == ActionType.SetOutputBehavior)
                {
                    // The recipient of an output behavior action is the output device. The action
                    // is kept only when that device resolves and its physical parent is this unit;
                    // otherwise the RemoveAt after the inner block drops it.
                    Guid outputGuid = ((RoutableAction)((GuidAction)colActions[i].Action)).Recipient;
                    IBODevice outputDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(outputGuid);
                    if (outputDevice != null)
                    {
                        Guid boardParentGuid = outputDevice.PhysicalParent;
                        if (boardParentGuid.Equals(m_guidUnit))
                        {
                            continue;
                        }
                    }

                    colActions.RemoveAt(i);
                }
                else
                {
                    // For buzzer actions DoorHelper derives a buzzer device from the recipient; an
                    // empty guid, or a buzzer on another unit, removes the action.
                    Guid buzzer = DoorHelper.GetBuzzerDeviceGuid(colActions[i].Action.Recipient, m_oProxy);
                    if (buzzer == Guid.Empty ||
                        !UnitHelper.DeviceBelongsToUnit(buzzer, m_guidUnit, m_oProxy))
                    {
                        colActions.RemoveAt(i);
                    }
                }
            }

            IBOAccessControlUnit parentUnit = m_oProxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_guidUnit);

            int interfaceId = -1;
            if (parentUnit != null)
            {
                // The unit's extension XML is read through the device extension manager. The board
                // type chosen here fixes the interface id that is written into every event line of
                // the zone.
                Descriptor descriptor = DeviceExtensionManager.Instance.GetDescriptor(3, parentUnit.SpecificExtensionXml) as Descriptor;
                if (descriptor != null)
                {
                    // CV_1100 maps to 32, while CV_300 and both CV_1200 variants map to 0. Any
                    // other board type, or a missing unit or descriptor, leaves -1 and the zone is
                    // rejected below.
                    switch (descriptor.BoardType)
                    {
                        case Common.Enumerations.BoardType.CV_1100:
                            interfaceId = 32;
                            break;
                        case Common.Enumerations.BoardType.CV_300:
                        case Common.Enumerations.BoardType.CV_1200:
                        case Common.Enumerations.BoardType.CV_1200_Network:
                            interfaceId = 0;
                            break;
                    }
                }
            }

            if (interfaceId == -1)
            {
                return null;
            }

            ZoneLogic oLogic = new ZoneLogic(boZone.EntityGuid, normalEvent, activeEvent, troubleEvent, boZone.Schedules,
                                             oProvider, ScheduleProvider, Proxy, TimerProvider, interfaceId, this);
            // The expression tree is set before RegisterIOLinking, which reads it to write the
            // normal, active and trouble lines; without a tree those three lines are left out.
            oLogic.InputExpression = ZoneHelper.DecompileFormula(boZone.ZoneFormula);
            oLogic.RegisterEvent(boZone.EntityGuid, colActions, ref timersInUse, uniqueValueProvider);
            oLogic.RegisterIOLinking(ref timersInUse, uniqueValueProvider);

            // Kept so that later ToString calls and disarm lookups include this zone.
            m_lstZoneLogics.Add(oLogic);

            List<XmlUnit.ZoneLinkingMapping> mappings = oLogic.Mappings;
            // A MessageId that is already present is overwritten, so the last zone to use an id
            // wins; Compute later hands the whole table to the extension.
            foreach (XmlUnit.ZoneLinkingMapping zlm in mappings)
            {
                if (htZoneMapping.ContainsKey(zlm.MessageId))
                {
                    htZoneMapping[zlm.MessageId] = zlm;
                }
                else htZoneMapping.Add(zlm.MessageId, zlm);
            }

            ZoneStateInfo zsi;
            // ZoneStates is shared through ExtensionBase and keyed by zone guid. An existing entry
            // is reused; an entry that is not a ZoneStateInfo yields null from the cast and is
            // left untouched.
            if (!ExtensionBase.ZoneStates.ContainsKey(boZone.EntityGuid))
            {
                zsi = new ZoneStateInfo();
                ExtensionBase.ZoneStates.Add(boZone.EntityGuid, zsi);
            }
            else
            {
                zsi = ExtensionBase.ZoneStates[boZone.EntityGuid] as ZoneStateInfo;
            }

            if (zsi != null)
            {
                // The state entry stores the ids in their string form, as exposed by ZoneLogic.
                zsi.ActiveEventId = oLogic.ActiveEventId;
                zsi.NormalEventId = oLogic.NormalEventId;
                zsi.TroubleEventId = oLogic.TroubleEventId;
                zsi.ArmedEventId = oLogic.ArmedEventId;
                zsi.DisarmedEventId = oLogic.DisarmedEventId;
            }
            return mappings;
        }

        /// <summary>
        /// Collects, from every zone held, the disarm presets of blocks other than ruleBlock that
        /// drive the same output. A fresh list is returned on each call, so callers may add to it
        /// freely.
        /// </summary>
        public List<string> GetDisarmExpressions(LogicBlock ruleBlock)
        {
            var result = new List<string>();
            foreach (var oLogic in m_lstZoneLogics)
            {
                result.AddRange(oLogic.GetDisarmExpressions(ruleBlock));
            }
            return result;
        }

        /// <summary>
        /// Concatenates each zone's text with a newline after each. The LogicBlock text inside
        /// calls back into GetDisarmExpressions, so it reflects every zone added up to that point.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var oLogic in m_lstZoneLogics)
            {
                sb.AppendFormat("{0}\n", oLogic.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the mappings for every logical zone of the unit and returns how many were
        /// produced; two accepted zones give 5 + 5 = 10. The datastore write is wrapped in a
        /// delegate and handed to pFuncUpdateDs, which decides when it runs.
        /// </summary>
        public int Compute(VoidDelegate<VoidDelegate> pFuncUpdateDs, ExtensionBase oExtension, HashSet<uint> timersInUse, VertXIOLinkingUniqueValueProvider uniqueValueProvider)
        {
            List<XmlUnit.ZoneLinkingMapping> lstMappings = new List<XmlUnit.ZoneLinkingMapping>();
            Hashtable htZoneMapping = new Hashtable();
            if (m_oProxy != null)
            {
                IBOAccessControlUnit boUnit = m_oProxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_guidUnit);
                if (boUnit != null)
                {
                    // One provider serves the whole pass, so each ZoneLogic takes its five ids
                    // from it in turn.
                    EventMessageIdProvider oProvider = new EventMessageIdProvider();
                    foreach (Guid zoneGuid in boUnit.Zones)
                    {
                        IBOZone boZone = m_oProxy.EntityManager.GetEntity<IBOZone>(zoneGuid);
                        // Zones of other types and guids that do not resolve are skipped. AddZone
                        // may still reject a logical zone by returning null, which adds nothing.
                        if (boZone != null && boZone.ZoneType == ZoneType.Logical)
                        {
                            List<XmlUnit.ZoneLinkingMapping> partialMappings = AddZone(boZone, oProvider, htZoneMapping, ref timersInUse, uniqueValueProvider);
                            if (partialMappings != null && partialMappings.Count > 0)
                            {
                                lstMappings.AddRange(partialMappings);
                            }
                        }
                    }
                }

                if (pFuncUpdateDs != null)
                {
                    // The delegate captures boUnit and lstMappings. If pFuncUpdateDs runs it
                    // later, the write uses the list as it stands at that time. Exceptions raised
                    // during the write are caught inside the delegate.
                    VoidDelegate myUpdateDsFunc = delegate
                    {
                        try
                        {
                            if (boUnit != null)
                            {
                                boUnit.SetZoneLinkingMappings(ListConverter.ConvertTo<IZoneLinkingMapping>(lstMappings));
                            }
                        }
                        catch { }
                    };
                    pFuncUpdateDs.Invoke(myUpdateDsFunc);
                }
            }

            // The old table is cleared before the reference is replaced by the table filled during
            // this pass, so any other holder of the old table sees it emptied.
            oExtension.ZoneIOLinkingMappings.Clear();
            oExtension.ZoneIOLinkingMappings = htZoneMapping;

            return lstMappings.Count;
        }

        /// <summary>
        /// Contains all the necessary info to create a logic rule.
        /// </summary>
        public sealed class RuleBlockGenerator
        {
            #region Properties

            /// <summary>
            /// Timer preset that LogicBlock writes as "&lt;preset&gt; = &lt;input&gt;"; null when
            /// the behavior needs no timer.
            /// </summary>
            public string ArmLogic
            {
                get { return m_sArmLogic; }
            }

            private string m_sArmLogic;

            /// <summary>
            /// Extra lines emitted as they are between the preset lines and the output line; null
            /// for a pulse without delay and for every state behavior.
            /// </summary>
            public string Logic
            {
                get { return m_sLogic; }
            }

            private string m_sLogic;

            /// <summary>
            /// Right side of the output line. When it is null or empty, LogicBlock writes
            /// InputFilter applied to the input expression instead.
            /// </summary>
            public string OutputTrigger
            {
                get { return m_sOutputTrigger; }
            }

            private string m_sOutputTrigger;

            public string InputFilter
            {
                get { return m_sInputFilter; }
            }

            private string m_sInputFilter;

            /// <summary>
            /// Zero-time timer presets that the other LogicBlocks on the same output write against
            /// their own input expression.
            /// </summary>
            public List<string> DisarmExpressions { get { return m_lstDisarmLogic; } }

            public List<string> LogicalOutputs { get { return m_lstLogicalOutputs; } }

            private readonly List<string> m_lstDisarmLogic = new List<string>();
            private readonly List<string> m_lstLogicalOutputs = new List<string>();

            #endregion

            /// <summary>
            /// Instances are made only by the static factories below, which fill every field.
            /// </summary>
            private RuleBlockGenerator()
            {
            }

            /// <summary>
            /// Dispatches on the behavior type: StateActive and StateInactive go to GetStateInfo,
            /// Pulse goes to GetPulseInfo and Periodic goes to GetPeriodicInfo. A null behavior or
            /// any other type returns null, which makes LogicBlock.Build return null so that the
            /// action adds no block.
            /// </summary>
            public static RuleBlockGenerator GetInfo(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid,
                                                     XmlOutputBehavior xmlOB, TimerProvider oTimerProvider, ref HashSet<uint> timersInUse)
            {
                RuleBlockGenerator info = null;
                if (xmlOB != null)
                {
                    switch (xmlOB.OutputBehaviorType)
                    {
                        case XmlOutputBehavior.EOutputBehaviorType.StateActive:
                        case XmlOutputBehavior.EOutputBehaviorType.StateInactive:
                            info = GetStateInfo(zoneGuid, outputGuid, outputBehaviorGuid, xmlOB, oTimerProvider, ref timersInUse);
                            break;
                        case XmlOutputBehavior.EOutputBehaviorType.Pulse:
                            info = GetPulseInfo(zoneGuid, outputGuid, outputBehaviorGuid, xmlOB, oTimerProvider, ref timersInUse);
                            break;
                        case XmlOutputBehavior.EOutputBehaviorType.Periodic:
                            info = GetPeriodicInfo(zoneGuid, outputGuid, outputBehaviorGuid, xmlOB, oTimerProvider, ref timersInUse);
                            break;
                    }
                }
                return info;
            }

            /// <summary>
            /// Builds a repeating on/off pattern. Each millisecond value is rounded to the nearest
            /// second by adding 500 before the integer division by 1000. Timer slots 1 and 2 are
            /// taken in every branch; slot 3 is taken in all branches except the one with neither
            /// delay nor end, and slot 4 only when there are both.
            /// </summary>
            public static RuleBlockGenerator GetPeriodicInfo(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid, XmlOutputBehavior xmlOB, TimerProvider oTimerProvider, ref HashSet<uint> timersInUse)
            {
                // Example: Period 2000 with Duty 25 gives active (500 + 500) / 1000 = 1 and
                // inactive (1500 + 500) / 1000 = 2. Delay 400 gives start 0, while Delay 1500
                // gives 2. A Duration of -1 is kept as -1 and selects the branches without an end.
                int start = (xmlOB.Delay + 500) / 1000;
                int active = (xmlOB.Period * xmlOB.Duty / 100 + 500) / 1000;
                int inactive = (xmlOB.Period * (100 - xmlOB.Duty) / 100 + 500) / 1000;
                int stop = xmlOB.Duration == -1 ? -1 : (xmlOB.Duration + 500) / 1000;


                // A zero Duty or a Duty of 100 makes active or inactive round to zero, as does a
                // short Period; so does a Duration under 500 ms. In each of these cases no block
                // is built.
                if (active == 0 || inactive == 0 || stop == 0)
                {
                    return null;
                }

                RuleBlockGenerator info = new RuleBlockGenerator();
                // The last argument picks a separate slot for the same zone, output and behavior.
                // Each id is added to timersInUse so the caller can see every timer that was
                // taken.
                uint startTimerId = oTimerProvider.GetValueForPeriodicOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 1);
                timersInUse.Add(startTimerId);

                uint internalTimerId = oTimerProvider.GetValueForPeriodicOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 2);
                timersInUse.Add(internalTimerId);
                // Four shapes follow, chosen by whether there is a delay (start not 0) and whether
                // there is an end (stop not -1).
                if (start == 0)
                {
                    if (stop == -1)
                    {
                        // No delay and no end: two timers. With start id 10, internal id 11,
                        // active 1 and inactive 2, Logic reads "T(11,3,TI) <= [/]T(10)" and then
                        // "T(10,1,DI) <= T(11)", and the output line is "T(10)".
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", startTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,TI)", internalTimerId));

                        info.m_sArmLogic = string.Format("T({0},{1},DI)", startTimerId, active);
                        info.m_sInputFilter = "[/]";
                        info.m_sLogic = string.Format("T({0},{1},TI) <= [/]T({2})\nT({2},{3},DI) <= T({0})", internalTimerId, active + inactive, startTimerId, active);
                        info.m_sOutputTrigger = string.Format("T({0})", startTimerId);
                    }
                    else
                    {
                        // No delay but a finite end: stop timer slot 3 is added. The arm preset
                        // loads the start timer with stop seconds, and the output needs both the
                        // start and the internal timer.
                        uint stopTimerId = oTimerProvider.GetValueForPeriodicOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 3);
                        timersInUse.Add(stopTimerId);
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", startTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", internalTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", stopTimerId));

                        info.m_sArmLogic = string.Format("T({0},{1},DI)", startTimerId, stop);
                        info.m_sInputFilter = "[/]";
                        info.m_sLogic = string.Format("T({0},{1},DI) <= [/]T({2})\nT({3},{4},DI) <= ~[\\]T({0})\nT({0},{1},DI) <= ~[\\]T({3}) & T({2})", internalTimerId, active, startTimerId, stopTimerId, inactive);
                        info.m_sOutputTrigger = string.Format("T({0}) & T({1})", startTimerId, internalTimerId);
                    }
                }
                else
                {
                    // Delayed start and no end: the arm preset loads the start timer with the
                    // delay using TI. The internal and stop timers then feed each other with
                    // active and active + inactive seconds, and the output line is the internal
                    // timer alone.
                    if (stop == -1)
                    {
                        // delay
                        uint stopTimerId = oTimerProvider.GetValueForPeriodicOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 3);
                        timersInUse.Add(stopTimerId);

                        info.m_lstDisarmLogic.Add(string.Format("T({0}, 0, TI)", startTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0}, 0, DI)", internalTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0}, 0, TI)", stopTimerId));

                        info.m_sArmLogic = string.Format("T({0},{1},TI)", startTimerId, start);
                        info.m_sInputFilter = "[/]";
                        info.m_sLogic = string.Format("T({0},{1},DI) <= T({2})\nT({3},{4},TI) <= [/]T({0})\nT({0},{1},DI) <= T({3})", internalTimerId, active, startTimerId, stopTimerId, inactive + active);
                        info.m_sOutputTrigger = string.Format("T({0})", internalTimerId);
                    }
                    else
                    {
                        // Delayed start with a finite end uses all four slots. The internal timer
                        // is loaded with stop seconds, the stop timer with active seconds and the
                        // reset timer with inactive seconds; the output needs both the internal
                        // and the stop timer.
                        uint stopTimerId = oTimerProvider.GetValueForPeriodicOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 3);
                        timersInUse.Add(stopTimerId);
                        uint resetTimerId = oTimerProvider.GetValueForPeriodicOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 4);
                        timersInUse.Add(resetTimerId);
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,TI)", startTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", internalTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", stopTimerId));
                        info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", resetTimerId));
                        info.m_sArmLogic = string.Format("T({0},{1},TI)", startTimerId, start);
                        info.m_sInputFilter = "[/]";
                        info.m_sLogic = string.Format("T({0},{1},DI) <= T({2})\nT({3},{4},DI) <= T({2})\nT({5},{6},DI) <= ~[\\]T({3})\nT({3},{4},DI) <= ~[\\]T({5}) & T({0})", internalTimerId, stop, startTimerId, stopTimerId, active, resetTimerId, inactive);
                        info.m_sOutputTrigger = string.Format("T({0}) & T({1})", internalTimerId, stopTimerId);
                    }
                }
                return info;
            }

            /// <summary>
            /// Returns Generator data for one time on/off behaviors.
            /// </summary>
            public static RuleBlockGenerator GetPulseInfo(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid, XmlOutputBehavior xmlOB, TimerProvider oTimerProvider, ref HashSet<uint> timersInUse)
            {
                RuleBlockGenerator info = new RuleBlockGenerator();
                // Rounded to whole seconds as in GetPeriodicInfo. Example: Delay 2000 and Duration
                // 3000 give start 2, stop 3 and delayStop 5, so the second timer is loaded with 5
                // from the first timer's ActiveFilter term.
                int start = (xmlOB.Delay + 500) / 1000;
                int stop = (xmlOB.Duration + 500) / 1000;
                int delayStop = (xmlOB.Duration + xmlOB.Delay + 500) / 1000;

                uint startTimerId = oTimerProvider.GetValueForPulseOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 1);
                timersInUse.Add(startTimerId);

                // Without a delay a single timer is armed for the pulse length and alone forms the
                // output line; there are no extra logic lines.
                if (start == 0)
                {
                    info.m_sArmLogic = string.Format("T({0},{1},DI)", startTimerId, stop);
                    info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", startTimerId));
                    info.m_sInputFilter = "[/]";
                    info.m_sLogic = null;
                    info.m_sOutputTrigger = string.Format("T({0})", startTimerId);
                }
                else
                {
                    // With a delay a second timer, slot 2, is taken. Both timers get zero-time
                    // disarm presets, and the output line combines the negated first timer with
                    // the second.
                    uint stopTimerId = oTimerProvider.GetValueForPulseOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid, 2);
                    timersInUse.Add(stopTimerId);
                    info.m_sArmLogic = string.Format("T({0},{1},DI)", startTimerId, start);
                    info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", startTimerId));
                    info.m_lstDisarmLogic.Add(string.Format("T({0},0,DI)", stopTimerId));
                    info.m_sInputFilter = "[/]";
                    info.m_sLogic = string.Format("T({0},{1},DI) <= [/]T({2})", stopTimerId, delayStop, startTimerId);
                    info.m_sOutputTrigger = string.Format("!T({0}) & T({1})", startTimerId, stopTimerId);
                }
                return info;
            }

            /// <summary>
            /// Returns logic rule data for an On/Off behavior.
            /// </summary>
            private static RuleBlockGenerator GetStateInfo(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid, XmlOutputBehavior xmlOB, TimerProvider oTimerProvider, ref HashSet<uint> timersInUse)
            {
                RuleBlockGenerator info = new RuleBlockGenerator();
                int start = (xmlOB.Delay + 500) / 1000;
                // StateActive uses no prefix and StateInactive uses "~". With no delay no timer is
                // taken, and LogicBlock writes "<output> = <prefix>(<input>)". With a delay one
                // timer, loaded with the delay in seconds, is taken and the prefix moves onto that
                // timer in the output trigger.
                string notSymbol = xmlOB.OutputBehaviorType == XmlOutputBehavior.EOutputBehaviorType.StateActive ? string.Empty : "~";
                if (start == 0)
                {
                    info.m_sArmLogic = null;
                    info.m_sInputFilter = notSymbol;
                    info.m_sLogic = null;
                    info.m_sOutputTrigger = null;
                }
                else
                {
                    // delayed 
                    uint startTimerId = oTimerProvider.GetValueForStateOutputBehavior(zoneGuid, outputGuid, outputBehaviorGuid);
                    timersInUse.Add(startTimerId);
                    info.m_sArmLogic = string.Format("T({0},{1},TI)", startTimerId, start);
                    info.m_lstDisarmLogic.Add(string.Format("T({0},0,TI)", startTimerId));
                    info.m_sInputFilter = string.Empty;
                    info.m_sLogic = null;
                    info.m_sOutputTrigger = string.Format("{0}T({1})", notSymbol, startTimerId);
                }
                return info;
            }
        }

        /// <summary>
        /// LogicBlock contains the info to generate the text logic and is able to generate the text logic.
        /// </summary>
        public sealed class LogicBlock
        {
            /// <summary>
            /// The generator supplies the timer text; the parent ZoneLogic gives access to the
            /// manager when disarm presets from other blocks are gathered.
            /// </summary>
            private readonly RuleBlockGenerator m_oGenerator;
            private readonly string m_sInputExpression;
            private readonly string m_sOutputExpression;
            private readonly ZoneLogic m_oParent;

            public string OutputExpression
            {
                get { return m_sOutputExpression; }
            }

            /// <summary>
            /// List of PR statement disabling the ruleblock.  One PR per pulse reset and set.
            /// </summary>
            public IEnumerable<string> DisarmExpressions
            {
                get { return m_oGenerator.DisarmExpressions; }
            }

            /// <summary>
            /// Reached only through Build, after the generator has been created successfully.
            /// </summary>
            private LogicBlock(RuleBlockGenerator oRuleGen, string sInputExpression, string sOutputExpression, ZoneLogic oParent)
            {
                m_oParent = oParent;
                m_oGenerator = oRuleGen;
                m_sInputExpression = sInputExpression;
                m_sOutputExpression = sOutputExpression;
            }

            /// <summary>
            /// Returns null whenever RuleBlockGenerator.GetInfo does, for example for a periodic
            /// behavior whose on time rounds to zero, so callers must check the result before
            /// adding the block.
            /// </summary>
            public static LogicBlock Build(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid, string sOutputExpression, XmlOutputBehavior oXmlOB, TimerProvider oTimerProvider, string sInputExpression, ZoneLogic oParent, ref HashSet<uint> timersInUse)
            {
                RuleBlockGenerator oGen = RuleBlockGenerator.GetInfo(zoneGuid, outputGuid, outputBehaviorGuid, oXmlOB, oTimerProvider, ref timersInUse);
                if (oGen == null) return null;
                return new LogicBlock(oGen, sInputExpression, sOutputExpression, oParent);
            }

            /// <summary>
            /// Emits, in order: one line per disarm preset of the other blocks on the same output
            /// and then the arm preset, each assigned this block's input expression; then the Logic
            /// lines; then the output line. Example for a delayed StateActive block with timer 7
            /// and a 3-second delay: "T(7,3,TI) = &lt;input&gt;" followed by "&lt;output&gt; =
            /// T(7)".
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // The manager builds a new list, so appending ArmLogic here leaves the generator's
                // own lists unchanged.
                var zonePR = m_oParent.ZoneManager.GetDisarmExpressions(this);
                if (!string.IsNullOrEmpty(m_oGenerator.ArmLogic))
                {
                    zonePR.Add(m_oGenerator.ArmLogic);
                }
                foreach(var sPR in zonePR)
                {
                    sb.AppendFormat("{0} = {1}\n", sPR, m_sInputExpression);
                }
                if (!string.IsNullOrEmpty(m_oGenerator.Logic))
                {
                    sb.AppendFormat("{0}\n", m_oGenerator.Logic);
                }
                if (string.IsNullOrEmpty(m_oGenerator.OutputTrigger))
                {
                    sb.AppendFormat("{0} = {1}({2})\n", m_sOutputExpression, m_oGenerator.InputFilter, m_sInputExpression);
                }
                else
                {
                    sb.AppendFormat("{0} = {1}\n", m_sOutputExpression, m_oGenerator.OutputTrigger);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// ZoneLogic combines multiple LogicBlock to produce the output logic rule
        /// </summary>
        public sealed class ZoneLogic
        {
            /// <summary>
            /// Filter prefixes used in the generated text: the arm event and the plain state events
            /// use ActiveFilter, while the disarm event and the countdown deactivation lines use
            /// NormalFilter.
            /// </summary>
            private const string NormalFilter = "[\\]";
            private const string ActiveFilter = "[/]";

            #region Properties

            private readonly IDatastoreProxy m_oProxy;
            private readonly Guid m_guidZone;
            private readonly ZoneManager m_oZoneManager;

            /// <summary>
            /// Configured event numbers of the zone; RegisterEvent and GetGracePeriodExpression
            /// compare action source events against them.
            /// </summary>
            private readonly int m_nActiveEvent;
            private readonly int m_nNormalEvent;
            private readonly int m_nTroubleEvent;

            /// <summary>
            /// Ids drawn in the constructor and written as the first argument of the E(...) lines
            /// in RegisterIOLinking.
            /// </summary>
            private readonly uint m_nActiveEventId;
            private readonly uint m_nNormalEventId;
            private readonly uint m_nTroubleEventId;
            private readonly uint m_nArmEventId;
            private readonly uint m_nDisarmEventId;

            /// <summary>
            /// Schedule ids registered from the zone's schedules at construction; they form the
            /// armed line when the zone is not armed by an input.
            /// </summary>
            private readonly IEnumerable<uint> m_listScheduleId;

            public ExpressionTree InputExpression
            {
                get { return m_oExpressionTree; }
                set { m_oExpressionTree = value; }
            }

            /// <summary>
            /// Builds a new list on each read with five entries, pairing each of the zone's event
            /// numbers with its generated id. The arm and disarm entries use the fixed numbers 4618
            /// and 4619 and leave out the last argument.
            /// </summary>
            public List<XmlUnit.ZoneLinkingMapping> Mappings
            {
                get
                {
                    return new List<XmlUnit.ZoneLinkingMapping>()
                               {
                                   new XmlUnit.ZoneLinkingMapping(this.m_guidZone, this.m_nNormalEvent, this.m_nNormalEventId.ToString(), true),
                                   new XmlUnit.ZoneLinkingMapping(this.m_guidZone, this.m_nActiveEvent, this.m_nActiveEventId.ToString(), true),
                                   new XmlUnit.ZoneLinkingMapping(this.m_guidZone, this.m_nTroubleEvent, this.m_nTroubleEventId.ToString(), true),
                                   new XmlUnit.ZoneLinkingMapping(this.m_guidZone, 4618, this.m_nArmEventId.ToString()),
                                   new XmlUnit.ZoneLinkingMapping(this.m_guidZone, 4619, this.m_nDisarmEventId.ToString())
                               };

                }
            }

            public ZoneManager ZoneManager
            {
                get { return m_oZoneManager; }
            }

            /// <summary>
            /// String forms of the generated ids, which AddZone copies into the shared zone state.
            /// </summary>
            public string ActiveEventId
            {
                get { return m_nActiveEventId.ToString(); }
            }

            public string NormalEventId
            {
                get { return m_nNormalEventId.ToString(); }
            }

            public string TroubleEventId
            {
                get { return m_nTroubleEventId.ToString(); }
            }

            public string ArmedEventId
            {
                get { return m_nArmEventId.ToString(); }
            }

            public string DisarmedEventId
            {
                get { return m_nDisarmEventId.ToString(); }
            }

            #endregion

            /// <summary>
            /// The initializer is replaced by the constructor argument on every construction, so
            /// the value used in event lines is the one AddZone chose from the board type.
            /// </summary>
            private readonly int m_nInterfaceId = 32;
            private ExpressionTree m_oExpressionTree;
            /// <summary>
            /// Holds the blocks from RegisterEvent and the countdown block from RegisterIOLinking;
            /// GetDisarmExpressions and ToString read all of them.
            /// </summary>
            public List<LogicBlock> m_lstLogicBlocks = new List<LogicBlock>();
            private readonly TimerProvider m_oTimerProvider;
            private readonly Schedules m_oScheduleProvider;
            /// <summary>
            /// Set by RegisterIOLinking. Until that runs it is null, which StringBuilder.Append
            /// adds as nothing, so ToString starts with the blocks.
            /// </summary>
            private string m_armingExpression;

            /// <summary>
            /// The five ids are drawn in the order normal, active, trouble, arm, disarm; changing
            /// that order changes which id each event gets. The zone schedules are registered here,
            /// and RegisterEvent registers them again for its own expressions.
            /// </summary>
            public ZoneLogic(Guid guidZone, int nNormalEvent, int nActiveEvent, int nTroubleEvent,
                IEnumerable<Guid> zoneSchedules, EventMessageIdProvider oEventIdProvider,
                Schedules oScheduleProvider, IDatastoreProxy oProxy,
                TimerProvider oTimerProvider, int nInterfaceId, ZoneManager oManager)
            {
                m_oZoneManager = oManager;
                m_oTimerProvider = oTimerProvider;
                m_guidZone = guidZone;
                m_oScheduleProvider = oScheduleProvider;
                m_oProxy = oProxy;
                m_nInterfaceId = nInterfaceId;
                m_nNormalEvent = nNormalEvent;
                m_nActiveEvent = nActiveEvent;
                m_nTroubleEvent = nTroubleEvent;

                m_nNormalEventId = oEventIdProvider.GetNextValue();
                m_nActiveEventId = oEventIdProvider.GetNextValue();
                m_nTroubleEventId = oEventIdProvider.GetNextValue();

                m_nArmEventId = oEventIdProvider.GetNextValue();
                m_nDisarmEventId = oEventIdProvider.GetNextValue();

                m_listScheduleId = oScheduleProvider.RegisterZoneSchedule(oProxy, zoneSchedules);
            }

            /// <summary>
            /// Writes the arming text first and then each block followed by an extra newline. Block
            /// text already ends in a newline, so consecutive blocks are separated by an empty
            /// line.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(m_armingExpression);
                foreach (var it in m_lstLogicBlocks)
                {
                    sb.Append(it.ToString());
                    sb.Append("\n");
                }
                return sb.ToString();
            }
            /// <summary>
            /// List of PR statement to disable other logic blocks that target the same output
            /// </summary>
            /// <param name="ruleBlock"></param>
            /// <returns></returns>
            public IEnumerable<string> GetDisarmExpressions(LogicBlock ruleBlock)
            {
                // Matches blocks by equal OutputExpression text and skips ruleBlock itself by
                // reference. Two blocks on the same output therefore each receive only the other's
                // disarm presets.
                var result = new List<string>();
                foreach (var it in m_lstLogicBlocks)
                {
                    if (it.OutputExpression.Equals(ruleBlock.OutputExpression) && !ReferenceEquals(it, ruleBlock))
                    {
                        result.AddRange(it.DisarmExpressions);
                    }
                }
                return result;
            }

            /// <summary>
            /// For each action this resolves the target output and behavior and works out the
            /// source event number. When that number equals one of the zone's three events, it
            /// builds a LogicBlock whose input expression is the edge of the matching logical
            /// value, narrowed by the zone and action schedules. Actions with an unresolved
            /// behavior or another event are skipped, and a zone guid that no longer resolves
            /// throws.
            /// </summary>
            public void RegisterEvent(Guid zoneGuid, Collection<IActionEventInfo> colActions, ref HashSet<uint> timersInUse, VertXIOLinkingUniqueValueProvider uniqueValueProvider)
            {
                foreach (var it in colActions)
                {
                    Guid outputGuid = Guid.Empty;
                    Event oEvent = it.Action.SourceEvent;
                    XmlOutputBehavior oXmlOB = null;
                    Guid outputBehaviorGuid = Guid.Empty;
                    int nSourceEventType;
                    // Buzzer uses the fixed On behavior with the ActiveOutputBehavior guid, and
                    // BuzzerActiveIndefinitely uses Off with NormalOutputBehavior. For
                    // SetOutputBehavior the behavior entity named in the payload is deserialized;
                    // if it is missing, oXmlOB stays null and no block is built.
                    switch (it.Action.ActionType)
                    {
                        case ActionType.Buzzer:
                            outputGuid = DoorHelper.GetBuzzerDeviceGuid(it.Action.Recipient, m_oProxy);
                            oXmlOB = XmlOutputBehavior.On;
                            outputBehaviorGuid = Guids.ActiveOutputBehavior;
                            break;
                        case ActionType.BuzzerActiveIndefinitely:
                            outputGuid = DoorHelper.GetBuzzerDeviceGuid(it.Action.Recipient, m_oProxy);
                            oXmlOB = XmlOutputBehavior.Off;
                            outputBehaviorGuid = Guids.NormalOutputBehavior;
                            break;
                        case ActionType.SetOutputBehavior:
                            {
                                outputGuid = it.Action.Recipient;
                                Guid outputBehaviorGuidPayload = ((GuidAction)it.Action).GuidPayload;

                                IBOOutputBehavior outputBehaviorEntity = m_oProxy.EntityManager.GetEntity<IBOOutputBehavior>(outputBehaviorGuidPayload);
                                if (outputBehaviorEntity != null)
                                {
                                    oXmlOB = XmlOutputBehavior.Deserialize(outputBehaviorEntity.XmlData);
                                    outputBehaviorGuid = outputBehaviorEntity.EntityGuid;
                                }
                            }
                            break;
                    }

                    // A custom event is represented by its negated CustomEventId, any other event
                    // by the integer value of its EventType. This number is then compared with the
                    // zone's three configured event numbers.
                    if (oEvent.Type == EventType.Custom)
                    {
                        nSourceEventType = -(oEvent as CustomEvent).CustomEventId;
                    }
                    else nSourceEventType = (int)oEvent.Type;

                    if (m_nActiveEvent == nSourceEventType ||
                        m_nNormalEvent == nSourceEventType ||
                        m_nTroubleEvent == nSourceEventType)
                    {
                        // Skip event types that don't exist
                        uint logicValueId = 0;
                        // Active is tested first, then normal, then trouble, so if two configured
                        // event numbers are equal the first match decides which logical value is
                        // used.
                        if (m_nActiveEvent == nSourceEventType)
                        {
                            logicValueId = uniqueValueProvider.GetId(VertXValues.ActiveLogicalValue, m_guidZone);
                        }
                        else if (m_nNormalEvent == nSourceEventType)
                        {
                            logicValueId = uniqueValueProvider.GetId(VertXValues.NormalLogicalValue, m_guidZone);
                        }
                        else if (m_nTroubleEvent == nSourceEventType)
                        {
                            logicValueId = uniqueValueProvider.GetId(VertXValues.TroubleLogicalValue, m_guidZone);
                        }
                        if (logicValueId != 0)
                        {
                            IBOZone zone = m_oProxy.EntityManager.GetEntity<IBOZone>(zoneGuid);
                            
                            if (zone == null)
                            {
                                throw new NullReferenceException(string.Format("Zone with id {0} was not found. Action {1} cannot be registered", zoneGuid, it.Action.ActionType));
                            }

                            var zoneSchedules = zone.Schedules;
                            string sourceEventsPR;

                            // The zone schedule clause is added only when the zone's schedules do
                            // not include AlwaysSchedule. Example: schedule ids 5 and 7 build
                            // "(S(5)|S(7)", then " & " is put in front and ")" after, giving " &
                            // (S(5)|S(7))"; an empty id list adds nothing.
                            if (!zoneSchedules.Exists(scheduleId => scheduleId == Guids.AlwaysSchedule))
                            {
                                StringBuilder sbZoneSchedule = new StringBuilder();                               
                                
                                foreach (var uiSchedID in m_oScheduleProvider.RegisterZoneSchedule(m_oProxy, zoneSchedules))
                                {
                                    sbZoneSchedule.AppendFormat(sbZoneSchedule.Length > 0 ? "|S({0})" : "(S({0})", uiSchedID);
                                }
                                
                                if (sbZoneSchedule.Length > 0)
                                {
                                    sbZoneSchedule.Insert(0, " & ");
                                    sbZoneSchedule.Append(")");
                                }
                                // With a grace period, the grace expression replaces the plain
                                // "[/]L(id)" term. Without one GetGracePeriodExpression returns an
                                // empty string and the plain term is used.
                                var graceExpression = GetGracePeriodExpression(nSourceEventType, uniqueValueProvider);
                                if (!string.IsNullOrEmpty(graceExpression))
                                {
                                    sourceEventsPR = string.Format("{0}{1}", graceExpression, sbZoneSchedule);
                                }
                                else
                                {
                                    sourceEventsPR = string.Format("{0}L({1}){2}", ActiveFilter, logicValueId, sbZoneSchedule);
                                }
                            }
                            else
                            {
                                sourceEventsPR = GetGracePeriodExpression(nSourceEventType, uniqueValueProvider);
                                if (string.IsNullOrEmpty(sourceEventsPR))
                                {
                                    sourceEventsPR = string.Format("{0}L({1})", ActiveFilter, logicValueId);
                                }
                            }

                            // The action's own schedule is ANDed on in the same way unless it is
                            // AlwaysSchedule, so the final expression can carry both a zone clause
                            // and an action clause.
                            Guid actionScheduleGuid = it.Action.Schedule;
                            if (actionScheduleGuid != Guids.AlwaysSchedule)
                            {
                                StringBuilder sbActionSchedule = new StringBuilder();
                                foreach (var uiSchedID in m_oScheduleProvider.RegisterZoneSchedule(m_oProxy, new List<Guid>() { actionScheduleGuid }))
                                {
                                    sbActionSchedule.AppendFormat(sbActionSchedule.Length > 0 ? "|S({0})" : "(S({0})", uiSchedID);
                                }
                                if (sbActionSchedule.Length > 0)
                                {
                                    sbActionSchedule.Insert(0, " & ");
                                    sbActionSchedule.Append(")");
                                    sourceEventsPR += sbActionSchedule.ToString();
                                }
                            }

                            if (oXmlOB != null)
                            {
                                // The output's IO signature becomes the block's output expression,
                                // which GetDisarmExpressions later compares across blocks. A block
                                // that GetInfo rejects is dropped.
                                LogicBlock oLogic = LogicBlock.Build(zoneGuid, outputGuid, outputBehaviorGuid,
                                                                    ConvertGuidToIOSignature(outputGuid), oXmlOB,
                                                                    m_oTimerProvider, sourceEventsPR,
                                                                    this, ref timersInUse);
                                if (oLogic != null)
                                {
                                    m_lstLogicBlocks.Add(oLogic);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds the IO linking configuration
            /// This consists of multiple rule blocks
            /// </summary>
            public void RegisterIOLinking(ref HashSet<uint> timersInUse, VertXIOLinkingUniqueValueProvider uniqueValueProvider)
            {
                // Writes the zone's armed, state and event lines into m_armingExpression,
                // replacing any earlier text. Each logical value id is requested from
                // uniqueValueProvider by kind and zone guid, the same requests RegisterEvent and
                // GetGracePeriodExpression make for these values.
                StringBuilder sbIOMapping = new StringBuilder();
                uint normalLogicalValueId = uniqueValueProvider.GetId(VertXValues.NormalLogicalValue, m_guidZone);
                uint activeLogicalValueId = uniqueValueProvider.GetId(VertXValues.ActiveLogicalValue, m_guidZone);
                uint troubleLogicalValueId = uniqueValueProvider.GetId(VertXValues.TroubleLogicalValue, m_guidZone);
                uint armedLogicalValueId = uniqueValueProvider.GetId(VertXValues.ArmedLogicalValue, m_guidZone);
                var zone = m_oProxy.EntityManager.GetEntity<IBOZone>(m_guidZone);
                // A zone armed by input follows its arming input; a zone not armed by input is
                // armed by any of its registered schedules. A zone armed by input but with no
                // arming input set gets no armed line.
                if (zone.OnInput)
                {
                    if (zone.ArmingInput != Guid.Empty)
                    {
                        string sIOSignature = ConvertGuidToIOSignature(zone.ArmingInput);
                        // With an arming delay, a countdown timer is loaded from the ActiveFilter
                        // edge of the input, and the armed value is written as "!T(countdown) &
                        // input". The delay is truncated to whole seconds, so 2.7 seconds becomes
                        // 2.
                        if (zone.ArmingDelayOn && zone.ArmingDelay != TimeSpan.Zero)
                        {
                            uint countdownId = m_oTimerProvider.GetValueForZoneArmingDelay(zone.EntityGuid);
                            int delay = (int)zone.ArmingDelay.TotalSeconds;
                            timersInUse.Add(countdownId);
                            sbIOMapping.AppendFormat(
                                "T({0},{1},DI) = {2}{3}\n",
                                countdownId,
                                delay,
                                ActiveFilter,
                                sIOSignature);

                            sbIOMapping.AppendFormat(
                                "L({0}) = (!T({1}) & {2})\n",
                                armedLogicalValueId,
                                countdownId,
                                sIOSignature);

                            // A countdown sounder with an output behavior gets its own LogicBlock,
                            // whose input is the countdown timer ANDed with the arming input. Each
                            // of its disarm presets is bound to the NormalFilter form of either
                            // the timer or the input.
                            if (zone.OutputBehavior != Guid.Empty && zone.CountDownSounder != Guid.Empty)
                            {
                                IBOOutputBehavior outputBehaviorEntity = m_oProxy.EntityManager.GetEntity<IBOOutputBehavior>(zone.OutputBehavior);
                                if (outputBehaviorEntity != null)
                                {
                                    string countdownExpression = string.Format("(T({0}) & {1})", countdownId, sIOSignature);
                                    LogicBlock countdownOutputLogicBlock = LogicBlock.Build(zone.EntityGuid, zone.CountDownSounder,
                                                                        zone.OutputBehavior,
                                                                        ConvertGuidToIOSignature(zone.CountDownSounder),
                                                                        XmlOutputBehavior.Deserialize(outputBehaviorEntity.XmlData),
                                                                        m_oTimerProvider, countdownExpression,
                                                                        this, ref timersInUse);
                                    if (countdownOutputLogicBlock != null)
                                    {
                                        m_lstLogicBlocks.Add(countdownOutputLogicBlock);
                                        foreach (var deactivationExpression in countdownOutputLogicBlock.DisarmExpressions)
                                        {
                                            sbIOMapping.AppendFormat("{0} = ({1}T({2}) | {1}{3})\n", deactivationExpression, NormalFilter, countdownId, sIOSignature);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            sbIOMapping.AppendFormat("L({0}) = {1}\n", armedLogicalValueId, sIOSignature);
                        }
                    }
                }
                else
                {
                    // Example: schedule ids 3 and 4 give "L(armed) = S(3)|S(4)"; with no schedules
                    // the right side is left empty.
                    StringBuilder sbSchedules = new StringBuilder();
                    foreach (var scheduleId in m_listScheduleId)
                    {
                        sbSchedules.AppendFormat(sbSchedules.Length > 0 ? "|S({0})" : "S({0})", scheduleId);
                    }
                    sbIOMapping.AppendFormat("L({0}) = {1}\n", armedLogicalValueId, sbSchedules.ToString());
                }

                // The three state lines are written only when the zone has devices and a formula
                // tree. The formula is translated twice: once with device signatures and its own
                // operators, and once with trouble signatures joined only by "|". Normal and
                // active both exclude the trouble expression and require the armed value.
                if (zone.Devices.Count > 0 && m_oExpressionTree != null)
                {
                    string sNormalConditionPR = m_oExpressionTree.Translate(ConvertGuidToIOSignature, ConvertOpToString);
                    string sTroubleConditionPR = m_oExpressionTree.TranslateTrouble(ConvertGuidToTroubleIOSignature, ConvertOpToTroubleString);

                    sbIOMapping.AppendFormat("L({0}) = (!({1}) & !({2}) & L({3}))\n", normalLogicalValueId, sNormalConditionPR, sTroubleConditionPR, armedLogicalValueId);
                    sbIOMapping.AppendFormat("L({0}) = (({1}) & !({2}) & L({3}))\n", activeLogicalValueId, sNormalConditionPR, sTroubleConditionPR, armedLogicalValueId);
                    sbIOMapping.AppendFormat("L({0}) = (({1}) & L({2}))\n", troubleLogicalValueId, sTroubleConditionPR, armedLogicalValueId);
                }

                // With a grace period, four timers in slots 0 to 3 are taken. Each state timer is
                // loaded from its own logical value and the fourth from any of the three. Each
                // event needs the armed value and either its own timer or the fourth timer
                // together with its value. Seconds are truncated, so 90.5 becomes 90.
                if (zone.ArmedGracePeriodOn && zone.ArmedGracePeriod != TimeSpan.Zero)
                {
                    uint normalTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 0);
                    uint activeTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 1);
                    uint troubleTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 2);
                    uint deactivateTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 3);
                    timersInUse.Add(normalTimerId);
                    timersInUse.Add(activeTimerId);
                    timersInUse.Add(troubleTimerId);
                    timersInUse.Add(deactivateTimerId);

                    sbIOMapping.AppendFormat("T({0},{1},TU) = L({2})\n", normalTimerId, (uint)zone.ArmedGracePeriod.TotalSeconds, normalLogicalValueId);
                    sbIOMapping.AppendFormat("T({0},{1},TU) = L({2})\n", activeTimerId, (uint)zone.ArmedGracePeriod.TotalSeconds, activeLogicalValueId);
                    sbIOMapping.AppendFormat("T({0},{1},TU) = L({2})\n", troubleTimerId, (uint)zone.ArmedGracePeriod.TotalSeconds, troubleLogicalValueId);
                    sbIOMapping.AppendFormat("T({0},{1},TI) = L({2}) | L({3}) | L({4})\n", deactivateTimerId,
                                             (uint)zone.ArmedGracePeriod.TotalSeconds, normalLogicalValueId, activeLogicalValueId, troubleLogicalValueId);

                    sbIOMapping.AppendFormat("E({0},{1},{2}) = L({3}) & (T({4}) | (T({5}) & L({6})))\n",
                                             m_nNormalEventId, m_nInterfaceId, 20,
                                             armedLogicalValueId, normalTimerId, deactivateTimerId, normalLogicalValueId);

                    sbIOMapping.AppendFormat("E({0},{1},{2}) = L({3}) & (T({4}) | (T({5}) & L({6})))\n",
                                             m_nActiveEventId, m_nInterfaceId, 20,
                                             armedLogicalValueId, activeTimerId, deactivateTimerId, activeLogicalValueId);

                    sbIOMapping.AppendFormat("E({0},{1},{2}) = L({3}) & (T({4}) | (T({5}) & L({6})))\n",
                                             m_nTroubleEventId, m_nInterfaceId, 20,
                                             armedLogicalValueId, troubleTimerId, deactivateTimerId, troubleLogicalValueId);
                }
                else
                {
                    // Without a grace period, each state event is raised on the ActiveFilter form
                    // of its logical value. The interface id and the value 20 are passed through
                    // unchanged.
                    sbIOMapping.AppendFormat("E({0},{2},{3}) = {1}L({4})\n",
                        m_nNormalEventId, ActiveFilter, m_nInterfaceId, 20, normalLogicalValueId);

                    sbIOMapping.AppendFormat("E({0},{2},{3}) = {1}L({4})\n",
                        m_nActiveEventId, ActiveFilter, m_nInterfaceId, 20, activeLogicalValueId);

                    sbIOMapping.AppendFormat("E({0},{2},{3}) = {1}L({4})\n",
                        m_nTroubleEventId, ActiveFilter, m_nInterfaceId, 20, troubleLogicalValueId);
                }

                // The arm and disarm events both watch the armed value, with ActiveFilter for arm
                // and NormalFilter for disarm, and they are written whether or not there is a
                // grace period.
                sbIOMapping.AppendFormat("E({0},{2},{3}) = {1}L({4})\n",
                    m_nArmEventId, ActiveFilter, m_nInterfaceId,
                    20, armedLogicalValueId);

                sbIOMapping.AppendFormat("E({0},{2},{3}) = {1}L({4})\n",
                    m_nDisarmEventId, NormalFilter, m_nInterfaceId,
                    20, armedLogicalValueId);

                m_armingExpression = sbIOMapping.ToString();
            }

            private string GetInputsSignature(List<Guid> devices)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("(");
                foreach (var selectedDevice in devices)
                {
                    sb.Append(ConvertGuidToIOSignature(selectedDevice));
                }
                sb.Append(")");
                return sb.ToString();
            }

            private string GetTroubleInputsSignature(List<Guid> devices)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("(");
                foreach (var selectedDevice in devices)
                {
                    sb.Append(ConvertGuidToTroubleIOSignature(selectedDevice));
                }
                sb.Append(")");
                return sb.ToString();
            }

            /// <summary>
            /// Returns the IO signature of a trouble input.
            /// </summary>
            private string ConvertGuidToTroubleIOSignature(Guid guidDevice)
            {
                // Only input devices resolve. The descriptor's InputID is written one higher, so
                // InputID 0 on interface 2 gives "I(2,1)". Any other device type, an unresolved
                // guid or a missing descriptor returns null.
                var device = m_oProxy.EntityManager.GetEntity<IBODevice>(guidDevice);
                string sRet = null;
                if (device != null && device.DeviceType == DeviceType.Input)
                {
                    var inputDescriptor = DeviceExtensionManager.Instance.GetInput(3, device.XmlData) as InputDescriptor;
                    if (inputDescriptor != null)
                    {
                        sRet = string.Format("I({0},{1})",
                            inputDescriptor.InterfaceID,
                            inputDescriptor.InputID + 1);
                    }
                }
                return sRet;
            }

            /// <summary>
            /// Every operator maps to "|", so the trouble expression joins all trouble signatures
            /// with "|" whatever operators the formula itself uses.
            /// </summary>
            private string ConvertOpToTroubleString(Enum e)
            {
                return "|";
            }

            /// <summary>
            /// Decodes the IO signature of a device entity
            /// </summary>
            /// <param name="guidDevice"></param>
            /// <returns>string containing io signature</returns>
            private string ConvertGuidToIOSignature(Guid guidDevice)
            {
                // Inputs and outputs are read through the device extension manager and yield the
                // descriptor's IOSignature. Other device types, unresolved guids and a null
                // descriptor give null.
                var device = m_oProxy.EntityManager.GetEntity<IBODevice>(guidDevice);
                if (device != null)
                {
                    IIOSignature oSignature = null;
                    switch (device.DeviceType)
                    {
                        case DeviceType.Input:
                            oSignature = (IIOSignature)DeviceExtensionManager.Instance.GetInput(3, device.XmlData);
                            break;
                        case DeviceType.Output:
                            oSignature = (IIOSignature)DeviceExtensionManager.Instance.GetOutput(3, device.XmlData);
                            break;
                    }

                    if (oSignature != null)
                    {
                        return oSignature.IOSignature;
                    }
                }
                return null;
            }

            /// <summary>
            /// Maps OR to "|", AND to "&amp;" and NOT to "!". Any other operator value throws
            /// NotSupportedException, and any other enum type throws ArgumentException, which stops
            /// the translation.
            /// </summary>
            private static string ConvertOpToString(Enum e)
            {
                if (e is ExpressionTree.BinaryOperator)
                {
                    switch ((ExpressionTree.BinaryOperator)e)
                    {
                        case ExpressionTree.BinaryOperator.OR:
                            return "|";
                        case ExpressionTree.BinaryOperator.AND:
                            return "&";
                        default:
                            throw new NotSupportedException();
                    }
                }
                if (e is ExpressionTree.UnaryOperator)
                {
                    switch ((ExpressionTree.UnaryOperator)e)
                    {
                        case ExpressionTree.UnaryOperator.NOT:
                            return "!";
                        default:
                            throw new NotSupportedException();
                    }
                }
                throw new ArgumentException("Operator type not supported");
            }

            /// <summary>
            /// Rebuilds the grace-period event condition that RegisterIOLinking writes for the
            /// matching event, prefixed with ActiveFilter. The ids are requested with the same keys
            /// and slot numbers as there. Returns empty when the zone is missing, the grace period
            /// is off or zero, or the event matches none of the three; active is tested before
            /// normal and trouble.
            /// </summary>
            private string GetGracePeriodExpression(int eventType, VertXIOLinkingUniqueValueProvider uniqueValueProvider)
            {
                string retVal = string.Empty;
                var zone = m_oProxy.EntityManager.GetEntity<IBOZone>(m_guidZone);

                if (zone != null && zone.ArmedGracePeriodOn && zone.ArmedGracePeriod != TimeSpan.Zero)
                {
                    uint normalLogicalValueId = uniqueValueProvider.GetId(VertXValues.NormalLogicalValue, m_guidZone);
                    uint activeLogicalValueId = uniqueValueProvider.GetId(VertXValues.ActiveLogicalValue, m_guidZone);
                    uint troubleLogicalValueId = uniqueValueProvider.GetId(VertXValues.TroubleLogicalValue, m_guidZone);
                    uint armedLogicalValueId = uniqueValueProvider.GetId(VertXValues.ArmedLogicalValue, m_guidZone);
                    uint normalTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 0);
                    uint activeTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 1);
                    uint troubleTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 2);
                    uint deactivateTimerId = m_oTimerProvider.GetValueForZoneGracePeriod(m_guidZone, 3);

                    if (m_nActiveEvent == eventType)
                    {
                        retVal = string.Format("{0}(L({1}) & (T({2}) | (T({3}) & L({4}))))", ActiveFilter,
                                            armedLogicalValueId, activeTimerId, deactivateTimerId, activeLogicalValueId);
                    }
                    else if (m_nNormalEvent == eventType)
                    {
                        retVal = string.Format("{0}(L({1}) & (T({2}) | (T({3}) & L({4}))))", ActiveFilter,
                                            armedLogicalValueId, normalTimerId, deactivateTimerId, normalLogicalValueId);
                    }
                    else if (m_nTroubleEvent == eventType)
                    {
                        retVal = string.Format("{0}(L({1}) & (T({2}) | (T({3}) & L({4}))))", ActiveFilter,
                                            armedLogicalValueId, troubleTimerId, deactivateTimerId, troubleLogicalValueId);
                    }
                }
                return retVal;
            }

        }
    }
}
