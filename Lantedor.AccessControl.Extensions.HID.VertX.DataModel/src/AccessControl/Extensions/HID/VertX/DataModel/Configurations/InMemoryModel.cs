/*
 * Keeps allocation state for one controller: the lockdown flag, schedule descriptions with their
 * VertX schedule IDs, IOLinker timer IDs and logical variable IDs. It stores this as
 * InMemoryModel.xml in a folder named after the controller's MAC under the VertX file cache. Load
 * deserializes that file or starts empty, then attaches the MAC, datastore proxy and unit that
 * Save, CleanupSchedules and the allocators need. The public array properties are the XML surface:
 * getters copy snapshots under m_lock, and setters rebuild the internal sets and maps, including
 * the indexes of IDs in use. Each Get method reuses the ID already held for an equal key;
 * otherwise it allocates the lowest free ID in its range and saves the file.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Carries the schedules that CleanupSchedules dropped to SchedulesWereRemoved handlers; the
    /// sequence is that method's own removal list.
    /// </summary>
    public class RemovedSchedulesEventArgs : EventArgs
    {
        public IEnumerable<ScheduleDescriptions> RemovedSchedules
        {
            get; private set;
        }

        public RemovedSchedulesEventArgs(IEnumerable<ScheduleDescriptions> removedSchedules)
        {
            RemovedSchedules = removedSchedules;

        }
    }

    [Serializable]
    [XmlRoot("InMemoryModel")]
    public class InMemoryModel
    {
        /// <summary>
        /// Guards every collection below. C# lock is reentrant, so locked methods can call Save,
        /// CleanupSchedules and the allocators, which take the lock again.
        /// </summary>
        object m_lock = new object();
        private const string m_memoryModelFilename = "InMemoryModel.xml";

        /// <summary>
        /// Stored schedules and the union of their VertX schedule IDs; AllocateNewScheduleID scans
        /// the second set to find a free ID.
        /// </summary>
        HashSet<ScheduleDescriptions> m_listSchedules = new HashSet<ScheduleDescriptions>();
        HashSet<UInt32> m_listScheduleIdInUse = new HashSet<UInt32>();
        /// <summary>
        /// Runtime context set by Load. XmlSerializer skips non-public fields, so these are not
        /// stored and must be attached after deserializing.
        /// </summary>
        string m_fullMac;
        string m_fullFilePath;
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy m_proxy;
        Guid m_unitGuid;

        [XmlElement(ElementName = "Lockdown")]
        public bool LockDown
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Schedules")]
        public ScheduleDescriptions[] Schedules
        {
            get
            {
                // Returns a snapshot array, so callers and the serializer never enumerate the live
                // set.
                lock (m_lock)
                {
                    ScheduleDescriptions[] schedules = new ScheduleDescriptions[m_listSchedules.Count];
                    m_listSchedules.CopyTo(schedules, 0);
                    return schedules;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_listSchedules.Clear();
                    m_listScheduleIdInUse.Clear();
                    if (value != null)
                    {
                        foreach (var item in value)
                        {
                            // Entries without a valid owner or without any schedule ID are dropped
                            // on load, and their IDs are not marked in use.
                            if (item.OwnerValid && item.ScheduleIDs.Count() > 0)
                            {
                                m_listSchedules.Add(item);
                                foreach (var id in item.ScheduleIDs)
                                {
                                    m_listScheduleIdInUse.Add(id);

                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Maps each timer key to its IOLinker ID; the set beside it holds the IDs taken, and
        /// GetTimerID scans that set.
        /// </summary>
        Dictionary<TimerIdentifier, uint> m_mapTimerId = new Dictionary<TimerIdentifier, uint>();
        HashSet<uint> m_mapTimerIdUsage = new HashSet<uint>();
        [XmlElement(ElementName = "Timers")]
        public TimerIdentifier[] Timers
        {
            get
            {
                lock (m_lock)
                {
                    TimerIdentifier[] timers = new TimerIdentifier[m_mapTimerId.Keys.Count];
                    m_mapTimerId.Keys.CopyTo(timers, 0);
                    return timers;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_mapTimerId.Clear();
                    m_mapTimerIdUsage.Clear();
                    if (value != null)
                    {
                        foreach (var item in value)
                        {
                            // Dictionary.Add throws on a repeated timer key, while a repeated ID
                            // is simply absorbed by the HashSet. During Load such an exception
                            // lands in its catch and yields an empty model.
                            m_mapTimerId.Add(item, item.IOLinkingID);
                            m_mapTimerIdUsage.Add(item.IOLinkingID);

                        }
                    }
                }
            }
        }

        [XmlIgnore]
        public bool HasIOLinkerLogicalId
        {
            get
            {
                lock (m_lock)
                {
                    // True once at least one logical variable has been allocated or loaded.
                    return m_mapLogicalVariablesUsage.Count() > 0;
                }
            }
        }

        /// <summary>
        /// Two inverse maps: mapping to ID for GetLogicalValue, and ID to mapping for
        /// GetClueForLogicalValue and AllocateNewLogicalId. Every change updates both.
        /// </summary>
        Dictionary<VertXIOLinkingUniqueValueProvider.LogicalValueMapping, uint> m_mapLogicalVariables = new Dictionary<VertXIOLinkingUniqueValueProvider.LogicalValueMapping, uint>();
        Dictionary<uint, VertXIOLinkingUniqueValueProvider.LogicalValueMapping> m_mapLogicalVariablesUsage = new Dictionary<uint, VertXIOLinkingUniqueValueProvider.LogicalValueMapping>();
        [XmlElement(ElementName = "LogicalVariables")]
        public VertXIOLinkingUniqueValueProvider.LogicalValueMapping[] LogicalVariables
        {
            get
            {
                lock (m_lock)
                {
                    VertXIOLinkingUniqueValueProvider.LogicalValueMapping[] items = new VertXIOLinkingUniqueValueProvider.LogicalValueMapping[m_mapLogicalVariables.Keys.Count];
                    m_mapLogicalVariables.Keys.CopyTo(items, 0);
                    return items;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_mapLogicalVariables.Clear();
                    m_mapLogicalVariablesUsage.Clear();
                    if (value != null)
                    {
                        foreach (var item in value)
                        {
                            // Either Add throws on a repeated mapping or a repeated ID.
                            m_mapLogicalVariables.Add(item, item.Id);
                            m_mapLogicalVariablesUsage.Add(item.Id, item);
                        }
                    }
                }
            }
        }


        private static String RootFilePath
        {
            get
            {
                return VertXFileLocation.GetVertXFileCachePath(true);
            }
        }

        /// <summary>
        /// Load the content of the memory file, or create a new one if cannot find the file or cannot load it.
        /// </summary>
        public static InMemoryModel Load(string fullMac, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Guid unitGuid, CfgFile fileLocationManager)
        {
            // This call sits outside the try, so a MAC that GetFullFilePath rejects throws
            // IOException to the caller instead of falling back. The call also creates the per-MAC
            // folder.
            var memoryFileFullPath = GetFullFilePath(fullMac);

            InMemoryModel loadedMemoryModel;
            if (File.Exists(memoryFileFullPath))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(InMemoryModel));
                    Object obj;
                    using (FileStream fs = File.OpenRead(memoryFileFullPath))
                    {
                        obj = serializer.Deserialize(fs);
                    }


                    // A root element that is not an InMemoryModel yields an empty model rather
                    // than null.
                    loadedMemoryModel = (obj as InMemoryModel) ?? new InMemoryModel();

                    var schedulesPath = CachedSchedulesFilePath(fullMac, fileLocationManager);
                    var holidaysPath = CachedHolidaysFilePath(fullMac, fileLocationManager);

                    // Schedule items are rebuilt from the cached schedules and holidays text only
                    // when both files exist; otherwise the schedules keep only what the XML held.
                    if (File.Exists(schedulesPath) && File.Exists(holidaysPath))
                    {
                        var fileSchedulesContent = File.ReadAllText(schedulesPath);
                        var fileHolidaysContent = File.ReadAllText(holidaysPath);
                        foreach (var schedule in loadedMemoryModel.m_listSchedules)
                        {
                            schedule.LoadVertXItemsFromCache(fileSchedulesContent, fileHolidaysContent);
                        }
                    }
                }
                catch
                {
                    // Any failure while reading, deserializing or rebuilding schedules discards
                    // all stored state and starts empty.
                    loadedMemoryModel = new InMemoryModel();
                }
            }
            else
            {
                loadedMemoryModel = new InMemoryModel();
            }

            // Runtime context is attached in every branch, because Save, CleanupSchedules and the
            // allocators rely on it.
            loadedMemoryModel.m_fullMac = fullMac;
            loadedMemoryModel.m_fullFilePath = memoryFileFullPath;
            loadedMemoryModel.m_proxy = proxy;
            loadedMemoryModel.m_unitGuid = unitGuid;

            return loadedMemoryModel;
        }

        /// <summary>
        /// Save the current content of the file on the disk
        /// </summary>
        public void Save()
        {
            var filePath = m_fullFilePath;

            // The path is recomputed from the MAC only when Load never set it; otherwise the
            // folder is created again in case it was removed since Load.
            if (filePath == null)
            {
                filePath = GetFullFilePath(m_fullMac);
                m_fullFilePath = filePath;
            }
            else
            {
                VertXFileLocation.CreateFolderIfNecessary(System.IO.Path.GetDirectoryName(m_fullFilePath));
            }

            XmlSerializer serializer = new XmlSerializer(typeof(InMemoryModel));

            // File.Create replaces the whole file. Serializing reads each property through its
            // locked getter, one property after another.
            using (FileStream fs = File.Create(filePath))
            {
                serializer.Serialize(fs, this);
            }

        }

        public event EventHandler<RemovedSchedulesEventArgs> SchedulesWereRemoved;
        /// <summary>
        /// Asks each schedule whether it is StillValid with the datastore proxy and unit, frees the
        /// IDs of those that are not, and drops them. Removal waits for a second loop because a
        /// HashSet cannot change while it is enumerated. Only when something was removed are
        /// handlers raised, still inside the lock, and the file saved.
        /// </summary>
        public void CleanupSchedules()
        {
            bool atLeastOneRemoved = false;
            lock (m_lock)
            {
                List<ScheduleDescriptions> listToRemove = new List<ScheduleDescriptions>();
                foreach (var schedule in m_listSchedules)
                {
                    if (!schedule.StillValid(m_proxy, m_unitGuid))
                    {
                        listToRemove.Add(schedule);
                        foreach (var id in schedule.ScheduleIDs)
                        {
                            m_listScheduleIdInUse.Remove(id);
                        }
                        atLeastOneRemoved = true;
                    }
                }

                foreach (var item in listToRemove)
                {
                    m_listSchedules.Remove(item);
                }

                if (atLeastOneRemoved)
                {
                    if (SchedulesWereRemoved != null)
                    {
                        SchedulesWereRemoved(this, new RemovedSchedulesEventArgs(listToRemove));
                    }
                    Save();
                }
            }
        }

        /// <summary>
        /// Fills descriptions.ScheduleIDs for this owner, reusing the stored equal entry when there
        /// is one, and returns the same descriptions object.
        /// </summary>
        public ScheduleDescriptions GetScheduleID(ScheduleDescriptions descriptions, ScheduleDescriptions.ScheduleOwner scheduleOwner, bool lockDown)
        {
            int schedulesPerOwner;

            switch (scheduleOwner)
            {
                case ScheduleDescriptions.ScheduleOwner.DoorUnlockSchedule:
                    schedulesPerOwner = (int)VertXConfiguration.Config.MaximumSchedulesPerDoor;
                    break;

                case ScheduleDescriptions.ScheduleOwner.ElevatorUnlockSchedule:
                    schedulesPerOwner = (int)VertXConfiguration.Config.MaximumSchedulesPerElevator;
                    break;

                case ScheduleDescriptions.ScheduleOwner.ZoneIOLinker:
                    schedulesPerOwner = (int)VertXConfiguration.Config.MaximumSchedulesPerZone;
                    break;

                case ScheduleDescriptions.ScheduleOwner.Event2Action:
                    schedulesPerOwner = (int)VertXConfiguration.Config.MaximumSchedulesPerEvent2Action;
                    break;

                default:
                    // fallback operation
                    schedulesPerOwner = 1;
                    break;
            }

            // A zero or negative configured maximum, like any owner not listed above, ends up at 1
            // schedule per owner.
            if (schedulesPerOwner < 1)
            {
                schedulesPerOwner = 1;
            }

            // Owner is set before the lookup, so the search and any stored clone carry it.
            descriptions.Owner = scheduleOwner;
            lock (m_lock)
            {
                if (m_listSchedules.Contains(descriptions))
                {
                    // HashSet.Contains only answers yes or no, so the stored equal instance is
                    // fetched and the work is done on it rather than on the caller's copy.
                    ScheduleDescriptions schedule = m_listSchedules.Where(x => x.Equals(descriptions)).ElementAt(0);
                    // The stored schedule recomputes its items, drawing new IDs through
                    // AllocateNewScheduleID and freeing old ones through ReleaseScheduleID. The
                    // file is rewritten only when the schedule reports a change.
                    var changed = schedule.CalculateVertXItems(m_proxy, m_unitGuid, lockDown, schedulesPerOwner, AllocateNewScheduleID, ReleaseScheduleID);
                    descriptions.ScheduleIDs = schedule.ScheduleIDs;

                    if (changed)
                    {
                        Save();
                    }
                }
                else
                {
                    // A new entry stores a clone rather than the caller's object, and the file is
                    // always saved.
                    ScheduleDescriptions newSchedule = descriptions.Clone();
                    newSchedule.CalculateVertXItems(m_proxy, m_unitGuid, lockDown, schedulesPerOwner, AllocateNewScheduleID, ReleaseScheduleID);
                    descriptions.ScheduleIDs = newSchedule.ScheduleIDs;

                    m_listSchedules.Add(newSchedule);
                    Save();
                }

                return descriptions;
            }
        }

        public UInt32 GetTimerID(TimerProvider.TimerType timerType, Guid guid1, Guid guid2, Guid guid3, int timerIndex)
        {
            // IOLinkingID is left unset for the lookup and assigned only when a new ID is
            // allocated.
            TimerIdentifier identifier = new TimerIdentifier() { Guid1 = guid1, Guid2 = guid2, Guid3 = guid3, TimerType = timerType, Index = timerIndex };
            lock (m_lock)
            {
                if (m_mapTimerId.ContainsKey(identifier))
                {
                    return m_mapTimerId[identifier];
                }

                // Takes the lowest free ID from 65 to 65534 and saves at once. When all 65470 are
                // in use, the method throws OfflineSyncException.
                for (UInt32 i = 65; i < 65535; i++)
                {
                    if (!m_mapTimerIdUsage.Contains(i))
                    {
                        identifier.IOLinkingID = i;
                        m_mapTimerId.Add(identifier, i);
                        m_mapTimerIdUsage.Add(i);
                        Save();
                        return i;
                    }
                }
            }

            throw new Workflows.OfflineSyncException("Could not allocate a new timer ID for the IOLinker");
        }

        /// <summary>
        /// Frees every timer whose ID is absent from listActuallyUsed, so an empty list frees all
        /// of them. Entries are collected first because a Dictionary cannot change while it is
        /// enumerated, and the file is saved only when something was removed.
        /// </summary>
        public void CommitIOLinkerTimers(IEnumerable<UInt32> listActuallyUsed)
        {
            lock (m_lock)
            {
                List<KeyValuePair<TimerIdentifier, uint>> listToRemove = new List<KeyValuePair<TimerIdentifier, uint>>();

                foreach (var item in m_mapTimerId)
                {
                    if (!listActuallyUsed.Contains(item.Value))
                    {
                        listToRemove.Add(item);
                    }
                }

                if (listToRemove.Count > 0)
                {

                    foreach (var item in listToRemove)
                    {
                        m_mapTimerId.Remove(item.Key);
                        m_mapTimerIdUsage.Remove(item.Value);
                    }

                    Save();
                }
            }
        }

        public UInt32 GetLogicalValue(VertXValues valueType, string clue, Guid ownerEntity)
        {
            lock (m_lock)
            {
                VertXIOLinkingUniqueValueProvider.LogicalValueMapping mapping = new VertXIOLinkingUniqueValueProvider.LogicalValueMapping()
                {
                    Clue = clue,
                    ValueType = valueType,
                    OwnerEntity = ownerEntity,
                };

                // The same value type, clue and owner always map back to the ID already given.
                if (m_mapLogicalVariables.ContainsKey(mapping))
                {
                    return m_mapLogicalVariables[mapping];
                }

                // AllocateNewLogicalId does not reserve the ID, so it is entered in both maps here
                // under the same lock. A 0 returned when nothing could be freed is stored and
                // returned as is.
                mapping.Id = AllocateNewLogicalId();
                m_mapLogicalVariables.Add(mapping, mapping.Id);
                m_mapLogicalVariablesUsage.Add(mapping.Id, mapping);
                Save();
                return mapping.Id;
            }
        }

        /// <summary>
        /// Reverse lookup through the ID map; an unknown ID gives an empty string, not null.
        /// </summary>
        public string GetClueForLogicalValue(UInt32 id)
        {
            lock (m_lock)
            {
                if (m_mapLogicalVariablesUsage.ContainsKey(id))
                {
                    return m_mapLogicalVariablesUsage[id].Clue;
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// Builds the path as cache root, then the MAC folder in path-safe form, then
        /// InMemoryModel.xml, and creates the folder as a side effect. A null, empty or all-zero
        /// MAC throws IOException.
        /// </summary>
        static string GetFullFilePath(string fullMac)
        {
            if (string.IsNullOrEmpty(fullMac) || fullMac.Equals("00:00:00:00:00:00"))
            {
                throw new System.IO.IOException("Could not create the VertX File Cache folder");
            }

            var filePath = Path.Combine(RootFilePath, VertXFileLocation.ConvertMacAddressToValidPathFormat(fullMac));
            VertXFileLocation.CreateFolderIfNecessary(filePath);

            filePath = Path.Combine(filePath, m_memoryModelFilename);

            return filePath;
        }

        /// <summary>
        /// NOTE: Must be lock before operating this function
        /// </summary>
        private uint AllocateNewScheduleID(uint lowerLimitOfScheduleID)
        {
            // The new ID is above the given limit and at least 201. A limit of 0 starts the search
            // at 201, and a limit of 250 starts it at 251. The ID found is marked in use before it
            // is returned.
            lowerLimitOfScheduleID++;
            if (lowerLimitOfScheduleID <= 200)
                lowerLimitOfScheduleID = 201; // shared scheduleIDs MUST BE LESS THAN OR EQUAL TO 200

            lock (m_lock)
            {
                // check if there are IDs free
                for (uint i = lowerLimitOfScheduleID; i < uint.MaxValue; i++)
                {
                    if (!m_listScheduleIdInUse.Contains(i))
                    {
                        m_listScheduleIdInUse.Add(i);
                        return i;
                    }
                }

                // When nothing is free above the limit, invalid schedules are cleaned up, which
                // saves the file and raises SchedulesWereRemoved, and the search restarts from
                // 201, ignoring the limit.
                CleanupSchedules();

                // after the cleanup, try again
                for (uint i = 201; i < uint.MaxValue; i++)
                {
                    if (!m_listScheduleIdInUse.Contains(i))
                    {
                        m_listScheduleIdInUse.Add(i);
                        return i;
                    }
                }
            }

            // we should newer reach that line
            throw new Exception("Error while allocating a new schedule ID");
        }


        /// <summary>
        /// Passed as a callback to ScheduleDescriptions for IDs it drops; releasing an ID that is
        /// not in use does nothing.
        /// </summary>
        private void ReleaseScheduleID(uint scheduleId)
        {
            lock (m_lock)
            {
                m_listScheduleIdInUse.Remove(scheduleId);
            }
        }

        /// <summary>
        /// One leading slash or backslash is removed so the configured path is relative; a rooted
        /// second argument would make Path.Combine drop the cache root and MAC folder. Example:
        /// /a/b becomes a/b under root/MAC.
        /// </summary>
        private static String CachedSchedulesFilePath(String fullMac, CfgFile fileLocationManager)
        {
            var filePath = RootFilePath;
            var path = fileLocationManager[Common.Enumerations.ConfigurationFile.EventSchedulesFile].FilePath;
            if (path.StartsWith("\\") || path.StartsWith("/"))
                path = path.Remove(0, 1);

            return System.IO.Path.Combine(System.IO.Path.Combine(filePath, VertXFileLocation.ConvertMacAddressToValidPathFormat(fullMac)), path);
        }

        /// <summary>
        /// Same layout as CachedSchedulesFilePath, for the holidays file.
        /// </summary>
        private static String CachedHolidaysFilePath(String fullMac, CfgFile fileLocationManager)
        {
            var filePath = RootFilePath;
            var path = fileLocationManager[Common.Enumerations.ConfigurationFile.TimeHolidays].FilePath;
            if (path.StartsWith("\\") || path.StartsWith("/"))
                path = path.Remove(0, 1);
            return System.IO.Path.Combine(System.IO.Path.Combine(filePath, VertXFileLocation.ConvertMacAddressToValidPathFormat(fullMac)), path);
        }

        /// <summary>
        /// NOTE: Must be lock before operating this function
        /// </summary>
        private uint AllocateNewLogicalId()
        {
            lock (m_lock)
            {
                for (UInt32 i = 1000; i < 65535; i++)
                {
                    if (!m_mapLogicalVariablesUsage.ContainsKey(i))
                    {
                        return i;
                    }
                }


                //
                // Cleaning up the variables 
                //

                // Step 1 : Finding all logical variables that are no more valid
                List<UInt32> listToRemove = new List<UInt32>();

                foreach (var mapping in m_mapLogicalVariables.Keys)
                {
                    if (!Guid.Empty.Equals(mapping.OwnerEntity))
                    {
                        if (!m_proxy.EntityManager.EntityExist(mapping.OwnerEntity, true))
                        {
                            listToRemove.Add(mapping.Id);
                        }
                    }
                }

                if (listToRemove.Count == 0)
                {
                    // no more available ID
                    return 0;
                }

                // Step 2 : Remove all variables associated with invalid owners
                foreach (var item in listToRemove)
                {
                    var mapping = m_mapLogicalVariablesUsage[item];
                    m_mapLogicalVariables.Remove(mapping);
                    m_mapLogicalVariablesUsage.Remove(item);
                }

                // Step 3 : Use one of those deleted IDs
                return listToRemove[0];
            }
        }
    }
}
