/*
 * Keeps a registry of schedule descriptions and writes the VertX schedule and holiday files from
 * them. Callers register descriptions under an owner and an optional tag; RegisterSchedule clones
 * each one, takes its ids from the config manager's in-memory store and records the owner, and
 * UnregisterSchedule drops owners and removes descriptions that have none left. SaveConfig reads
 * the store's schedules through SortedKnownSchedules and writes an Always schedule, every schedule
 * item and numbered holidays through SetFile. When either file is uploaded, SaveConfig cleans up
 * the store, rewrites once and adds the tasks to restart. The lockdown flag lives in the store and
 * changes both the file content and ValidUntil, and m_oLock serializes access to the list and the
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SystemError = Lantedor.Synergis.Common.Interfaces.Status.SystemError;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Represents the ".sch" file present on the VertX.
    /// </summary>
    public sealed class Schedules : IDisposable
    {
        /// <summary>
        /// Magic Schedules to insert in the .sch when a Lockdown is active.
        /// </summary>
        public const string LockdownMagicString = "ACCESSMANAGERTOKEN_LOCKDOWNACTIVATED";

        /// <summary>
        /// Schedule id of the "Always" schedule written in every schedules file.
        /// </summary>
        public const uint SCHEDULEID_ALWAYS = 200;

        /// <summary>
        /// Maximum number of bumps per day according to HID
        /// </summary>
        public const byte MaximumBumpCountPerDay = 6;

        /// <summary>
        /// Represent the maximum number of forecast days, bounded by the maximum date supported by VertX
        /// </summary>
        public static short MaximumForecastDayCount
        {
            get
            {
                // The cast truncates fractional days and anything under one day becomes 1: a
                // configured 10.7 days gives 10, and 12 hours gives 1.
                short dayCount = VertXConfiguration.Config.MaximumForecastDayCount.TotalDays < 1 ? (short)1 : (short)VertXConfiguration.Config.MaximumForecastDayCount.TotalDays;
                // Convert.ToInt16 rounds instead of truncating, so 400.6 days left before
                // s_maxDateSupportedByVertX gives 401; this cap shrinks as the clock advances.
                short maxDayCount = Convert.ToInt16(s_maxDateSupportedByVertX.Subtract(DateTime.UtcNow).TotalDays);
                // The configured count wins only while it fits before the supported maximum date;
                // otherwise the remaining day count is returned.
                if (dayCount > maxDayCount)
                {
                    dayCount = maxDayCount;
                }
                return dayCount;
            }
        }

        /// <summary>
        /// Tasks to be restarted after upload
        /// </summary>
        private static readonly GatewayTask[] s_usedByTasks = { GatewayTask.AccessManager, GatewayTask.IOLinker };

        /// <summary>
        /// Sentinel id; as uint.MaxValue it cannot collide with SCHEDULEID_ALWAYS or any id below
        /// it.
        /// </summary>
        public const uint InvalideScheduleId = uint.MaxValue;
        private readonly ConfigurationManagerBase m_oConfigManager;

        /// <summary>
        /// Descriptions that currently have at least one owner; an entry leaves only when
        /// UnregisterSchedule removes its last owner.
        /// </summary>
        private readonly List<ScheduleDescriptions> m_lstScheduleDescriptions = new List<ScheduleDescriptions>();
        /// <summary>
        /// C# locks are reentrant, so public methods holding this lock can call RegisterSchedule
        /// and UnregisterSchedule, which take it again.
        /// </summary>
        readonly object m_oLock = new object();
        /// <summary>
        /// Not readonly because Dispose swaps it for the null logger.
        /// </summary>
        Lantedor.Diagnostics.Logging.ILogger m_logger;

        public Schedules(ConfigurationManagerBase oConfigManager)
        {
            // oConfigManager must be non-null, since its VertXManager is read on the next line.
            m_oConfigManager = oConfigManager;
            m_logger = EtwLog.LogManager.CreateInstanceLogger<VertXLogger>(this, VertXLogger.Log, oConfigManager.VertXManager);
        }

        public bool ClearZoneIOLinkerSchedules()
        {
            // Returns true only if at least one description lost its last owner; descriptions that
            // other owners still hold stay registered.
            return UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.ZoneIOLinker);
        }

        public bool ClearEvent2ActionIOLinkerSchedules()
        {
            return UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.Event2Action);
        }

        public bool ClearDoorUnlockSchedules()
        {
            return UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.DoorUnlockSchedule);
        }

        public void RegisterCredentialSchedules(IDatastoreProxy oProxy, Model oModel)
        {
            // Credential ownership is dropped first, so after the loop only the model's schedule
            // groups hold Credential registrations.
            UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.Credential);

            // There should be only one Credential Schedule description per parent schedule
            foreach (ScheduleGroupInfo oSg in oModel.ScheduleGroups)
            {
                RegisterCredentialSchedules(oProxy, oSg);
            }
        }

        public void RegisterCredentialSchedules(IDatastoreProxy oProxy, CardholderGroupAccessLevel oGroup)
        {
            // Unlike the Model overload, this does not unregister first, so it adds or refreshes
            // only the groups related to one access level.
            foreach (ScheduleGroupInfo oSg in oGroup.GetRelatedScheduleGroups())
            {
                RegisterCredentialSchedules(oProxy, oSg);
            }
        }

        void RegisterCredentialSchedules(IDatastoreProxy oProxy, ScheduleGroupInfo oScheduleGroup)
        {
            ScheduleDescriptions oDescriptions = ConvertToDescription(oProxy, oScheduleGroup);
            // Registered with no identification tag, so only an untagged UnregisterSchedule call
            // releases it.
            var indexes = RegisterSchedule(oDescriptions, ScheduleDescriptions.ScheduleOwner.Credential);
            // UniqueId is set only when exactly one id comes back; with zero or several ids the
            // group keeps its previous value.
            if (indexes.Count() == 1)
            {
                oScheduleGroup.UniqueId = indexes.ElementAt(0);
            }
        }

        public static ScheduleDescriptions ConvertToDescription(IDatastoreProxy proxy, ScheduleGroupInfo oScheduleGroup)
        {
            // Positive schedules are registered as normal coverage (second argument false) and
            // negative ones as exceptions (true).
            ScheduleDescriptions oDesc = new ScheduleDescriptions(proxy);

            foreach (Guid guidPositive in oScheduleGroup.PositiveScheduleGuids)
                oDesc.RegisterSchedule(guidPositive, false, false);

            foreach (Guid guidNegative in oScheduleGroup.NegativeScheduleGuids)
                oDesc.RegisterSchedule(guidNegative, true, false);

            // The elevator auto-unlock info goes onto the description as well, so it takes part in
            // the registered description.
            oDesc.ElevatorAutoUnlockSchedules = oScheduleGroup.ElevatorAutoUnlockInfo;
            return oDesc;
        }

        /// <summary>
        /// Converts a door unlock schedule configuration in the VertX internal format and returns the indexes
        /// </summary>
        /// <param name="oProxy"></param>
        /// <param name="lstCoverages"></param>
        /// <param name="lstExceptionCoverages"></param>
        /// <param name="autoUnlockOverride"></param>
        /// <param name="sOutputUniqueId"></param>
        /// <returns>The schedule indexes</returns>
        public IEnumerable<uint> RegisterDoorAutoUnlockSchedule(IDatastoreProxy oProxy, List<Guid> lstCoverages, List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride autoUnlockOverride, string sOutputUniqueId)
        {
            // The description is built from the two coverage lists; regular coverages first, then
            // exceptions flagged true.
            ScheduleDescriptions oDesc = new ScheduleDescriptions(oProxy);
            lock (m_oLock)
            {
                // Only the entry tagged with this output id is released, so other doors' unlock
                // schedules remain registered.
                UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.DoorUnlockSchedule, sOutputUniqueId);

                foreach (Guid schedule in lstCoverages)
                {
                    oDesc.RegisterSchedule(schedule, false, false);
                }

                foreach (Guid schedule in lstExceptionCoverages)
                {
                    oDesc.RegisterSchedule(schedule, true, false);
                }

                oDesc.AutoUnlockOverride = autoUnlockOverride;
            }

            // Registration runs after the lock is released, and RegisterSchedule takes the lock
            // again itself. The same output id is used as the tag, so the next call for this
            // output unregisters exactly this entry.
            return RegisterSchedule(oDesc, ScheduleDescriptions.ScheduleOwner.DoorUnlockSchedule, sOutputUniqueId);
        }

        /// <summary>
        /// Converts an elevator unlock schedule configuration in the VertX internal format and returns a list of indexes
        /// </summary>
        /// <param name="oProxy"></param>
        /// <param name="boElevator"></param>
        /// <returns></returns>
        public IEnumerable<uint> RegisterElevatorAutoUnlockSchedule(IDatastoreProxy oProxy, IBOElevator boElevator)
        {
            IEnumerable<uint> schedules = new List<uint>();
            lock (m_oLock)
            {
                // Existing elevator unlock ownerships are released before the early returns below,
                // so a null elevator or an empty coverage list still clears them and yields an
                // empty list.
                UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.ElevatorUnlockSchedule);
                if (boElevator == null) return schedules;
                List<Guid> coverages = boElevator.UnlockingCoverages;
                if (coverages.Count <= 0) return schedules;
                ScheduleDescriptions oDesc = new ScheduleDescriptions(oProxy);
                foreach (var schedule in coverages)
                {
                    oDesc.RegisterSchedule(schedule, false, false);
                }

                foreach (var schedule in boElevator.UnlockingExceptionsCoverages)
                {
                    oDesc.RegisterSchedule(schedule, true, false);
                }

                schedules = RegisterSchedule(oDesc, ScheduleDescriptions.ScheduleOwner.ElevatorUnlockSchedule);
            }

            return schedules;
        }

        /// <summary>
        /// Takes the elevator Unlocking schedule information and returns all the floors that are currently uploaded.
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="boElevator"></param>
        /// <returns></returns>
        public Dictionary<Guid, HashSet<uint>> RegisterElevatorFloorUnlockSchedule(IDatastoreProxy proxy, IBOElevator boElevator)
        {
            // Maps each floor's entity guid to its schedule ids, and adds the elevator's own guid
            // only when every floor ended up on the same group.
            Dictionary<Guid, HashSet<uint>> oDictElevFloors = new Dictionary<Guid, HashSet<uint>>();
            // These two lists hold the coverages of the last group that was registered and are
            // what each following floor is compared against.
            List<Guid> lstUnlockingCoverages = null;
            List<Guid> lstUnlockingExceptionsCoverages = null;
            // Ids of the last registered group; it stays null until a registration returns at
            // least one id.
            HashSet<uint> oCurGrp = null;
            // Counts only children that resolve to floor access points; other children are
            // skipped.
            int nFloorCount = 0;
            bool fSameSchedForAllFloors = true;

            lock (m_oLock)
            {
                // All elevator unlock ownerships are dropped, so each call rebuilds them from the
                // floors.
                UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.ElevatorUnlockSchedule);
                if (boElevator != null)
                {
                    foreach (var floorId in boElevator.Children)
                    {
                        IBOAccessPoint boAP = proxy.EntityManager.GetEntity<IBOAccessPoint>(floorId);
                        if (boAP != null && boAP.AccessPointType == AccessPointType.Floor)
                        {
                            nFloorCount++;
                            // Workaround for a server bug where elevator floors don't always respect the elevator schedule setting,
                            // meaning  they can end up using a schedule group while their counterpart does not want to. We need to 
                            // create a new schedule group for all floors in that situation to address the problem.
                            List<Guid> lstNormalSchedules = ValidateSchedules(proxy, boAP.UnlockingCoverages);
                            // A floor with no valid normal schedule makes the whole call return an
                            // empty map, discarding floors already mapped; their new registrations
                            // stay in the registry.
                            if (lstNormalSchedules.Count == 0)
                            {
                                // Schedules were deleted by user,clear group	
                                oDictElevFloors.Clear();
                                return oDictElevFloors;
                            }
                            // An upload is needed when validation removed any guid: 3 coverages of
                            // which one is no longer Normal gives 2 valid, and 2 != 3.
                            bool isUploadRequired = lstNormalSchedules.Count != boAP.UnlockingCoverages.Count;

                            List<Guid> lstExceptionSchedules = ValidateSchedules(proxy, boAP.UnlockingExceptionsCoverages);

                            if (!isUploadRequired)
                            {
                                isUploadRequired = lstExceptionSchedules.Count != boAP.UnlockingExceptionsCoverages.Count;
                            }

                            // Floor schedules were changed by user, update Floor.
                            if (isUploadRequired)
                            {
                                // The floor entity gets the filtered lists through a queued update
                                // work item, and the call waits for it; a failed update is only
                                // logged.
                                VoidDelegate oUpdateScheduleFloor = () =>
                                {
                                    boAP.UnlockingCoverages = lstNormalSchedules;
                                    boAP.UnlockingExceptionsCoverages = lstExceptionSchedules;
                                    SystemError error;
                                    if (!proxy.EntityManager.SafeUpdateDS(out error))
                                    {
                                        m_logger.TraceInformation($"ERROR updating: {error}");
                                    }
                                };
                                proxy.EntityManager.QueueAndWaitUpdateWorkItem(oUpdateScheduleFloor);
                            }

                            // Stays true for the first floor, but the branch at 289 also needs
                            // oCurGrp, so the first floor always registers its own group.
                            bool fIsSameSchedGrp = true;
                            if (oCurGrp != null && lstUnlockingCoverages != null && lstUnlockingExceptionsCoverages != null)
                            {
                                // Two floors match when both lists have equal counts and every
                                // current guid is in the previous list: {A,B} against {B,A}
                                // matches, {A,C} does not.
                                if (lstNormalSchedules.Count == lstUnlockingCoverages.Count && lstExceptionSchedules.Count == lstUnlockingExceptionsCoverages.Count)
                                {
                                    foreach (var schedule in lstNormalSchedules)
                                    {
                                        if (!lstUnlockingCoverages.Contains(schedule))
                                        {
                                            fIsSameSchedGrp = false;
                                        }
                                    }

                                    if (fIsSameSchedGrp)
                                    {
                                        foreach (var schedule in lstExceptionSchedules)
                                        {
                                            if (!lstUnlockingExceptionsCoverages.Contains(schedule))
                                            {
                                                fIsSameSchedGrp = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fIsSameSchedGrp = false;
                                }
                            }

                            // A matching floor reuses the previous group's ids and nothing new is
                            // registered.
                            if (fIsSameSchedGrp && oCurGrp != null)
                            {
                                if (!oDictElevFloors.ContainsKey(boAP.EntityGuid))
                                {
                                    oDictElevFloors.Add(boAP.EntityGuid, new HashSet<uint>());
                                }
                                oDictElevFloors[boAP.EntityGuid].Clear();
                                foreach (uint uiScheduleGroup in oCurGrp)
                                {
                                    oDictElevFloors[boAP.EntityGuid].Add(uiScheduleGroup);
                                }
                            }
                            else if (lstNormalSchedules.Count > 0)
                            {

                                // Floors that differ, and the first floor, register a new
                                // description built from their validated lists.
                                ScheduleDescriptions oDesc = new ScheduleDescriptions(proxy);
                                foreach (var schedule in lstNormalSchedules)
                                {
                                    oDesc.RegisterSchedule(schedule, false, false);
                                }

                                foreach (var schedule in lstExceptionSchedules)
                                {
                                    oDesc.RegisterSchedule(schedule, true, false);
                                }

                                IEnumerable<uint> lstSchedules = RegisterSchedule(oDesc, ScheduleDescriptions.ScheduleOwner.ElevatorUnlockSchedule);
                                if (!oDictElevFloors.ContainsKey(boAP.EntityGuid))
                                {
                                    oDictElevFloors.Add(boAP.EntityGuid, new HashSet<uint>());
                                }
                                // The entry is cleared before filling, so the floor maps only to
                                // this registration's ids.
                                oDictElevFloors[boAP.EntityGuid].Clear();
                                foreach (uint uiScheduleGroup in lstSchedules)
                                {
                                    oDictElevFloors[boAP.EntityGuid].Add(uiScheduleGroup);
                                }

                                // A second distinct group marks the elevator as not uniform, and
                                // oCurGrp becomes the newest ids so later floors are compared
                                // against this floor.
                                if (oCurGrp != null) // One different, then all different.
                                {
                                    fSameSchedForAllFloors = false;
                                    oCurGrp.Clear();
                                    foreach (uint uiScheduleGroup in lstSchedules)
                                        oCurGrp.Add(uiScheduleGroup);
                                }
                                else if (lstSchedules.Count() > 0)
                                {
                                    // Created only when the registration returned ids; otherwise
                                    // oCurGrp stays null and the next floor registers as well.
                                    oCurGrp = new HashSet<uint>();
                                    foreach (uint uiScheduleGroup in lstSchedules)
                                        oCurGrp.Add(uiScheduleGroup);
                                }

                                // Remembered so the next floor is compared against this floor's
                                // validated lists.
                                lstUnlockingCoverages = lstNormalSchedules;
                                lstUnlockingExceptionsCoverages = lstExceptionSchedules;
                            }
                        }
                    }

                    // If the mapped floor count differs from the number of floors seen, the
                    // elevator is treated as not uniform.
                    if (oDictElevFloors.Count != nFloorCount)
                    {
                        fSameSchedForAllFloors = false;
                    }
                }

                // With 3 floors on one group the result has 4 entries, including the elevator's
                // guid; when the floors differ, iterating an empty set leaves the elevator key
                // out.
                if (oCurGrp != null)
                {
                    foreach (uint uiScheduleGroup in fSameSchedForAllFloors ? oCurGrp : new HashSet<uint>())
                    {
                        if (!oDictElevFloors.ContainsKey(boElevator.EntityGuid))
                        {
                            oDictElevFloors.Add(boElevator.EntityGuid, new HashSet<uint>());
                        }

                        oDictElevFloors[boElevator.EntityGuid].Add(uiScheduleGroup);
                    }
                }
            }

            return oDictElevFloors;
        }

        public IEnumerable<uint> RegisterSchedule(ScheduleDescriptions oDesc, ScheduleDescriptions.ScheduleOwner eOwner, object oIdentificationTag)
        {
            ScheduleDescriptions oRetVal;
            lock (m_oLock)
            {
                // The caller's description is cloned, and the store lookup returns the description
                // that carries the ids.
                oRetVal = oDesc.Clone();
                oRetVal = GetNextUniqueId(oRetVal, eOwner);

                // The owner and tag go onto the returned description before the list check, so an
                // instance already in the list gains this owner too.
                oRetVal.RegisterOwner(eOwner, oIdentificationTag);
                // IndexOf uses the description's Equals, so an equal entry is not added twice.
                if (m_lstScheduleDescriptions.IndexOf(oRetVal) == -1)
                {
                    m_lstScheduleDescriptions.Add(oRetVal);
                }
            }
            // The ids are read after the lock has been released.
            return oRetVal.ScheduleIDs;
        }
        
        public IEnumerable<uint> RegisterSchedule(ScheduleDescriptions oDesc, ScheduleDescriptions.ScheduleOwner eOwner)
        {
            return RegisterSchedule(oDesc, eOwner, null);
        }

        /// <summary>
        /// A single schedule registered as normal coverage under Event2Action with no tag, matching
        /// ClearEvent2ActionIOLinkerSchedules.
        /// </summary>
        public IEnumerable<uint> RegisterEvent2ActionSchedule(IDatastoreProxy proxy, Guid scheduleId)
        {
            lock (m_oLock)
            {
                ScheduleDescriptions oDesc = new ScheduleDescriptions(proxy);
                oDesc.RegisterSchedule(scheduleId, false, false);
                return RegisterSchedule(oDesc, ScheduleDescriptions.ScheduleOwner.Event2Action);
            }
        }

        public IEnumerable<uint> RegisterZoneSchedule(IDatastoreProxy oProxy, IEnumerable<Guid> zoneSchedules)
        {
            lock (m_oLock)
            {
                ScheduleDescriptions scheduleDescriptions = new ScheduleDescriptions(oProxy);
                // Each zone schedule guid becomes normal coverage in one shared description, so
                // all zone schedules of one call get a single registration.
                zoneSchedules.ForEach(scheduleId =>
                {
                    scheduleDescriptions.RegisterSchedule(scheduleId, false, false);
                });
                return RegisterSchedule(scheduleDescriptions, ScheduleDescriptions.ScheduleOwner.ZoneIOLinker);
            }
        }

        /// <summary>
        /// Triggers evaluation and saving of the .sch file on disk
        /// </summary>
        /// <param name="timeZone"></param>
        /// <param name="tasksToBeRestarted"></param>
        /// <param name="uploadedToVertX"></param>
        /// <returns></returns>
        public bool SaveConfig(TimeZoneInfo timeZone, ISet<GatewayTask> tasksToBeRestarted, out bool uploadedToVertX)
        {
            // The public entry point always permits one cleanup-and-rewrite pass after an upload.
            return SaveConfig(timeZone, tasksToBeRestarted, false, out uploadedToVertX);
        }

        public bool UnregisterSchedule(ScheduleDescriptions.ScheduleOwner eOwner, object oIdentificationTag)
        {
            bool fUnregistered = false;
            lock (m_oLock)
            {
                // Walking backwards keeps RemoveAt from shifting entries not yet visited.
                for (int i = m_lstScheduleDescriptions.Count - 1; i >= 0; i--)
                {
                    // Every description is asked to drop the owner; it is removed only when no
                    // owner remains.
                    m_lstScheduleDescriptions[i].UnregisterOwner(eOwner, oIdentificationTag);
                    if (!m_lstScheduleDescriptions[i].HasOwners)
                    {
                        m_lstScheduleDescriptions.RemoveAt(i);
                        fUnregistered = true;
                    }
                }
            }
            // False both when nothing matched and when owners were dropped but each description
            // still had another owner.
            return fUnregistered;
        }

        public bool UnregisterSchedule(ScheduleDescriptions.ScheduleOwner eOwner)
        {
            return UnregisterSchedule(eOwner, null);
        }

        public bool HasSchedulesOfType(ScheduleDescriptions.ScheduleOwner owner)
        {
            lock (m_oLock)
            {
                // Checks only the local registry, not the in-memory store that SaveConfig writes
                // from.
                return m_lstScheduleDescriptions.Exists(sd => sd.Owner == owner);
            }
        }

        public uint RegisterCardAndKeypadSchedule(IDatastoreProxy oProxy, Guid guid, int nReaderId)
        {
            ScheduleDescriptions oDesc = new ScheduleDescriptions(oProxy);
            // The only registration here that passes true as the third argument.
            oDesc.RegisterSchedule(guid, false, true);

            // The reader id is the tag, and the first returned id is the result; ElementAt(0)
            // throws ArgumentOutOfRangeException when no id comes back.
            return RegisterSchedule(oDesc, ScheduleDescriptions.ScheduleOwner.CardAndKeyPad, nReaderId).ElementAt(0);
        }

        public void UnregisterCardAndKeypadSchedule(int nReaderId)
        {
            // The same reader id tag is used as at registration, so only that reader's entry is
            // targeted.
            UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.CardAndKeyPad, nReaderId);
        }


        void AddToListOfTaskToBeRestarted(ICollection<GatewayTask> tasksToBeRestarted, IEnumerable<GatewayTask> newTasks)
        {
            foreach (var task in newTasks)
            {
                // SaveConfig passes an ISet, so tasks already listed are not added twice.
                tasksToBeRestarted.Add(task);
            }
        }

        /// <summary>
        /// Goes through all unlock coverage sched and remove any that does not have "Normal" schedule type.
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="schedules"></param>
        /// <returns></returns>
        List<Guid> ValidateSchedules(IDatastoreProxy proxy, List<Guid> schedules)
        {
            // Keeps input order; guids with no entity or with a schedule type other than Normal
            // are dropped, and callers compare the count with the input to detect removals.
            var validSchedules = new List<Guid>();
            foreach (var schedule in schedules)
            {
                IBOSchedule boSchedule = proxy.EntityManager.GetEntity<IBOSchedule>(schedule);
                if (boSchedule != null && boSchedule.ScheduleType == ScheduleType.Normal)
                {
                    validSchedules.Add(schedule);
                }
            }

            return validSchedules;
        }

        /// <summary>
        /// Schedules have possible expirations due to post-dated schedules.
        /// What we need here is go from VertX core items to our business objects and figure out their
        /// expirations.
        /// 
        /// The business logic is a bit twisty.. let's try to accomodate:
        ///		- a VertX schedule (.sch) can have entries that expire *or* not
        ///		- if VertX schedule is fully known and doesn't expire, it doesn't expire
        ///		- if VertX schedule is fully known and expires, it does expire
        ///		- if VertX schedule is not fully known, but has post-dated schedules
        ///			- and has no non-expiring schedules either, it expires
        ///			- and has non-expiring schedules, it does NOT expire
        ///		- if VertX schedule is not fully known and doesn't have post-dated schedules, it does NOT expire
        /// </summary>
        /// <returns></returns>
        DateTime ComputeExpiration()
        {
            // Set when any expiring, still-valid description was cropped; then the earliest
            // cropped expiration is returned.
            bool fAtLeastOneScheduleHasTruncatedInfo = false;
            DateTime earliestAmongExpiringSchedules = DateTime.MaxValue;
            // Never returned: when fHadSchedules is true with no cropped entry, at least one
            // uncropped expiration has replaced it.
            DateTime latestAmongNonExpiringSchedules = DateTime.MinValue; // invalid
            bool fHadSchedules = false;
            lock (m_oLock)
            {
                IEnumerable<ScheduleDescriptions> knownSchedules = m_oConfigManager.InMemoryStore.Schedules;

                // An empty store means the schedules never expire.
                if (knownSchedules.Count() == 0)
                    return DateTime.MaxValue; // ie. not expiring

                foreach (ScheduleDescriptions sd in knownSchedules)
                {
                    // Descriptions that will not expire, or are no longer valid for this unit, do
                    // not affect the result.
                    if (sd.WillExpire)
                    {
                        if (sd.StillValid(m_oConfigManager.Proxy, m_oConfigManager.Extension.UnitGuid.Value))
                        {
                            fHadSchedules = true;
                            if (sd.WasCropped)
                            {
                                fAtLeastOneScheduleHasTruncatedInfo = true;
                                earliestAmongExpiringSchedules = ScheduleDescriptions.MinimumDate(earliestAmongExpiringSchedules, sd.Expiration);
                            }
                            else
                            {
                                latestAmongNonExpiringSchedules = ScheduleDescriptions.MaximumDate(latestAmongNonExpiringSchedules, sd.Expiration);
                            }
                        }
                    }
                }
            }

            // Example: uncropped expirations in 10 and 40 days give 40 days; adding a cropped one
            // expiring in 25 days makes the result 25 days.
            if (!fHadSchedules)
            {
                return DateTime.MaxValue;
            }
            else
            {
                if (!fAtLeastOneScheduleHasTruncatedInfo)
                {
                    return latestAmongNonExpiringSchedules;
                }
                else
                {
                    return earliestAmongExpiringSchedules;
                }
            }
        }

        /// <summary>
        /// Upper bound that MaximumForecastDayCount counts toward; it is a public static field, not
        /// a constant.
        /// </summary>
        public static DateTime s_maxDateSupportedByVertX = new DateTime(2038, 1, 19, 3, 0, 0, DateTimeKind.Utc);

        public DateTime ValidUntil
        {
            get
            {
                // Under lockdown the files never expire, whatever the schedules say.
                if (Lockdown)
                {
                    // Do not expire.
                    return DateTime.MaxValue;
                }
                else
                {
                    DateTime candidate = ComputeExpiration();

                    // A computed expiration already in the past, for example an hour ago, is
                    // reported as never expiring.
                    if (candidate < DateTime.UtcNow)
                    {
                        // Cannot be in the past, so consider it as never expiring.
                        return System.DateTime.MaxValue;
                    }
                    else
                    {
                        return candidate;
                    }
                }
            }
        }

        /// <summary>
        /// Get/Set lockdown status.
        /// </summary>
        public bool Lockdown
        {
            // The flag is stored in the in-memory store; the setter saves the store at once but
            // does not rewrite the files, which takes a SaveConfig call.
            get { return m_oConfigManager.InMemoryStore.LockDown; }
            set
            {
                m_oConfigManager.InMemoryStore.LockDown = value;
                m_oConfigManager.InMemoryStore.Save();
            }
        }



        /// <summary>
        /// Return the ScheduleID based on the Description and adds it to the collection if it does not exist.
        /// </summary>
        /// <param name="scheduleDescriptions"></param>
        /// <param name="scheduleOwner"></param>
        /// <returns></returns>
        ScheduleDescriptions GetNextUniqueId(ScheduleDescriptions scheduleDescriptions, ScheduleDescriptions.ScheduleOwner scheduleOwner)
        {
            // Passes false as the store's third argument; RegisterSchedule continues with the
            // returned object instead of its clone.
            return m_oConfigManager.InMemoryStore.GetScheduleID(scheduleDescriptions, scheduleOwner, false);
        }

        /// <summary>
        /// Saves the schedule for the module.
        /// Will clean up, propagate changes, etc.
        /// If an upload was triggered, it will also add any task mandatory to be restarted 
        /// </summary>
        /// <param name="timeZone"></param>
        /// <param name="tasksToBeRestarted"></param>
        /// <param name="avoidRecursivity"></param>
        /// <param name="uploadedToVertX"></param>
        /// <returns></returns>
        bool SaveConfig(TimeZoneInfo timeZone, ISet<GatewayTask> tasksToBeRestarted, bool avoidRecursivity, out bool uploadedToVertX)
        {
            // False unless both SetFile calls succeed; the recursive pass's result is discarded.
            bool fNoError = false;
            lock (m_oLock)
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder sbHolidays = new StringBuilder();

                bool lockdown = this.Lockdown;

                // When the IOLinker restart blackout covers this unit's short MAC address, both
                // files start with a note and a token line.
                if (VertXConfiguration.Config.IsIOLinkerRestartBlackoutInCoverage(m_oConfigManager.VertXManager.ShortMacAddress))
                {
                    sb.AppendFormat("# This schedules file was generated automatically at {0}, but the IOLinker task was not restarted. Call Lantedor Support if you think this is causing a problem.\n", DateTime.Now.ToString("G"));
                    sb.AppendFormat("# {0}\n", "ACCESSMANAGERTOKEN_IOLINKERRESTARTSKIPPED"); // @accessmanagertoken: skip this string in munger, it's a special feature
                    sbHolidays.AppendFormat("# This holidays file was generated automatically at {0}, but the IOLinker task was not restarted. Call Lantedor Support if you think this is causing a problem.\n", DateTime.Now.ToString("G"));
                    sbHolidays.AppendFormat("# {0}\n", "ACCESSMANAGERTOKEN_IOLINKERRESTARTSKIPPED"); // @accessmanagertoken: skip this string in munger, it's a special feature
                }

                // In lockdown the schedules file carries LockdownMagicString on a comment line.
                if (lockdown)
                {
                    sb.Append("# This schedules file was generated in a lockdown situation.\n");
                    sb.AppendFormat("# {0}\n", Schedules.LockdownMagicString); // @accessmanagertoken: skip this string in munger, it's a special feature
                }

                // Under lockdown the last three fields of each Always line are 0 0 0 instead of 23
                // 59 59.
                string akwaysRange = lockdown ? "0 0 0" : "23 59 59";

                // Writes one Always line for each day index from 0 to 6.
                for (int i = 0; i < 7; ++i)
                {
                    //Add a "Always" schedule 
                    sb.AppendFormat("i {0} {1} {2} {3} {4} {5} {6}\n", SCHEDULEID_ALWAYS, i, 0, 0, 0, 0, akwaysRange);
                }

                // Maps each holiday date to one id, so the schedules file and the holidays file
                // use the same numbering.
                Dictionary<Date, uint> holidays = new Dictionary<Date, uint>();

                // Add holiday id so that Schedule File has holiday ID from 1 to n
                // and Holiday File uses the same ID.
                uint nextHolidayId = 1; // >=1 . 0 is reserved as an invalid holiday id (which should never happen)

                // Ids follow first appearance in sorted order: holiday items dated D1, D2, D1 get
                // ids 1, 2, 1, and the holidays file gets two lines.
                foreach (ScheduleItem knownSchedule in this.SortedKnownSchedules)
                {
                    uint holidayId = 0;
                    if (knownSchedule.IsHolidaySchedule)
                    {
                        if (holidays.ContainsKey(knownSchedule.Holiday))
                        {
                            holidayId = holidays[knownSchedule.Holiday];
                        }
                        else
                        {
                            holidayId = nextHolidayId;
                            ++nextHolidayId;

                            holidays.Add(knownSchedule.Holiday, holidayId);

                            // Each holiday line is id, month, day and year, ending in \n only.
                            sbHolidays.AppendFormat("{0} {1} {2} {3}\n", // no '\r' on Unix!
                                holidayId,
                                knownSchedule.Holiday.Month,
                                knownSchedule.Holiday.Day,
                                knownSchedule.Holiday.Year);
                        }
                    }

                    // Items that are not holidays are written with holiday id 0.
                    sb.Append(knownSchedule.ToString(holidayId, lockdown));
                }

                bool schUploaded = false;
                bool holidayUploaded = false;
                // SetFile reports through its out argument whether the content was uploaded.
                fNoError = m_oConfigManager.SetFile(
                    m_oConfigManager.FileLocationManager[ConfigurationFile.Schedule_Config].Folder,
                    m_oConfigManager.FileLocationManager[ConfigurationFile.Schedule_Config].FileName,
                    sb.ToString(),
                    out schUploaded
                    );

                // &= does not short-circuit, so the holidays file is written even when the
                // schedules file failed.
                fNoError &= m_oConfigManager.SetFile(
                    m_oConfigManager.FileLocationManager[ConfigurationFile.Holiday_Config].Folder,
                    m_oConfigManager.FileLocationManager[ConfigurationFile.Holiday_Config].FileName,
                    sbHolidays.ToString(),
                    out holidayUploaded
                    );


                // After an upload the store is cleaned up and both files are rewritten once;
                // avoidRecursivity is true on the nested call, so it stops there.
                if (schUploaded || holidayUploaded)
                {
                    uploadedToVertX = true;
                    if (!avoidRecursivity)
                    {
                        bool wasItUploaded;
                        m_logger.TraceDebug("Schedules: Cleaning up in-memory model and recursively saving Schedules");
                        m_oConfigManager.InMemoryStore.CleanupSchedules();
                        SaveConfig(timeZone, tasksToBeRestarted, true, out wasItUploaded);
                    }
                    // Restart tasks are added after the nested save, and only when the first pass
                    // uploaded something.
                    AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
                }
                else
                {
                    // The out argument is assigned on every path, as C# requires.
                    uploadedToVertX = false;
                }
            }

            return fNoError;
        }

        /// <summary>
        /// Gets the list of ScheduleItems sorted by ScheduleID.
        /// </summary>
        public IEnumerable<ScheduleItem> SortedKnownSchedules
        {
            get
            {
                // A new list is built on every read, so callers get a snapshot.
                List<ScheduleItem> finalList = new List<ScheduleItem>();
                lock (m_oLock)
                {
                    bool lockdown = Lockdown;
                    foreach (ScheduleDescriptions knownSchedule in m_oConfigManager.InMemoryStore.Schedules)
                    {
                        // In lockdown each description first contributes override items before its
                        // normal ones.
                        if (lockdown)
                        {
                            IEnumerable<uint> scheduleIDs = knownSchedule.ScheduleIDs;

                            if (knownSchedule.IsLockdownSchedule)
                            {
                                // Lockdown schedules get one full-day item per id for every
                                // DayOfWeek: 2 ids give 14 items.
                                finalList.AddRange(scheduleIDs.SelectMany(id => Enum<DayOfWeek>.GetValues().Select(day => new ScheduleItem(id,
                                    day,
                                    0,
                                    new Sentinel.Common.Config.Time(0, 0, 0),
                                    new Sentinel.Common.Config.Time(23, 59, 59),
                                    true))));
                            }
                            else
                            {
                                finalList.AddRange(scheduleIDs.Select(i => new ScheduleItem(i, true))); // force AlwaysOff
                            }
                        }

                        // Add "real" fallback using the ezConfig format for real DeviceTimezone schedules
                        finalList.AddRange(knownSchedule.GetVertXItems());
                    }

                    // Sorting uses ScheduleItem's own comparison.
                    finalList.Sort();
                }

                return finalList;
            }
        }


        #region IDisposable Members

        /// <summary>
        /// Makes Dispose idempotent.
        /// </summary>
        bool m_fDisposed;

        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            // There is no finalizer, so Dispose(bool) is only ever called with true.
            if (!m_fDisposed)
                Dispose(true);
        }

        /// <summary>
        /// Dispose resources.
        /// </summary>
        void Dispose(bool fDisposing)
        {
            if (m_fDisposed)
                return;

            // Set before cleanup, so a repeated call returns at once.
            m_fDisposed = true;

            if (fDisposing)
            {
                if (m_logger != null)
                {
                    m_logger.Dispose();
                    // Replaced with the null logger, so code that logs after disposal still has a
                    // logger to call.
                    m_logger = EtwLog.LogManager.NullLogger;
                }
            }
        }

        #endregion
    }
}
