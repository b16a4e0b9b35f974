/*
 * Keeps the normal and exception schedule references, an optional door auto-unlock override and
 * optional elevator auto-unlock schedule groups for one owner, serializes them to XML, and turns
 * their combined coverage into numbered controller schedule items. CalculateVertXItems chooses a
 * weekly or a holiday (dated) layout; both layouts call CalculateOverallCoverage, which goes
 * through BuildCoverage and GetCoverage. Each layout then flattens the coverage, buckets it by
 * day, cuts each day into groups of at most six spans and gives every group an ID, reusing the IDs
 * in m_setScheduleId before calling the allocation delegate and releasing the IDs left unused. The
 * items are cached in m_listVertXItems, and every setter or register call that changes an input
 * resets that cache to null. LoadVertXItemsFromCache can rebuild the cache from cached text.
 * StillValid asks the datastore whether the entities of the recorded owner kind would still
 * produce an equal description.
 */
using System;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Sentinel.DSProxy.BO;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// XmlSerializer needs the parameterless constructor and the public get/set pairs below;
    /// properties marked XmlIgnore, the proxy, the owner list and the cached items are not written.
    /// </summary>
    [Serializable]
    [XmlRoot("ScheduleDescriptions")]
    public class ScheduleDescriptions
    {
        #region Nested Types

        /// <summary>
        /// Unknown is the value Owner reports when no owner is set: the setter stores null for it
        /// and the getter maps null back to Unknown, so Unknown is never held in m_scheduleOwner.
        /// </summary>
        public enum ScheduleOwner
        {
            DoorUnlockSchedule,
            ElevatorUnlockSchedule,
            ZoneIOLinker,
            CardAndKeyPad,
            Credential,
            Event2Action,
            Unknown = int.MaxValue
        };

        /// <summary>
        /// Used for the ID allocation callback, which receives the highest ID kept from the
        /// previous run (or 0) as a base and returns the new ID to use.
        /// </summary>
        public delegate uint UIntDelegate<T>(T t);

        #endregion

        #region Private Members

        /// <summary>
        /// DateTime.MaxValue means the items never need recomputing; WillExpire and
        /// CalculateVertXItems compare against it.
        /// </summary>
        private DateTime m_dtExpiration = DateTime.MaxValue;
        /// <summary>
        /// Exceptions are subtracted from the normals' coverage in BuildCoverage; RegisterSchedule
        /// keeps entries unique by guid plus negation flag.
        /// </summary>
        private List<ScheduleDescription> m_lstException = new List<ScheduleDescription>();
        private List<ScheduleDescription> m_lstNormal = new List<ScheduleDescription>();
        /// <summary>
        /// Pairs of owner kind and identification tag; changed only by
        /// RegisterOwner/UnregisterOwner, never serialized, and Clone starts the copy with an empty
        /// list.
        /// </summary>
        private List<KeyValuePair<ScheduleOwner, object>> m_lstOwners = new List<KeyValuePair<ScheduleOwner, object>>();
        /// <summary>
        /// Controller schedule IDs used by the last conversion; each conversion replaces the whole
        /// set with the IDs it actually used.
        /// </summary>
        private HashSet<uint> m_setScheduleId = new HashSet<uint>();
        private IDoorAutoUnlockOverride m_autoUnlockOverride = null;
        private ScheduleGroupInfo m_oElevatorAutoUnlockSchedules = null;
        /// <summary>
        /// Set only by the proxy constructor; CalculateOverallCoverage uses this stored proxy, not
        /// its parameter, to convert the elevator schedule groups.
        /// </summary>
        private IDatastoreProxy m_oProxy = null;
        /// <summary>
        /// Null means not computed or invalidated; GetVertXItems turns null into an empty sequence.
        /// </summary>
        private List<ScheduleItem> m_listVertXItems = null;
        private ScheduleOwner? m_scheduleOwner;

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting the override clears the cached items because the override changes the computed
        /// coverage.
        /// </summary>
        [XmlIgnore]
        public IDoorAutoUnlockOverride AutoUnlockOverride
        {
            get => m_autoUnlockOverride;
            set
            {
                m_listVertXItems = null;
                m_autoUnlockOverride = value;
            }
        }

        /// <summary>
        /// The override round-trips as a string through its own Serialize and
        /// XmlDoorAutoUnlockOverride.Deserialize; with no override the element is written empty,
        /// and an empty or null value on read leaves the current override untouched.
        /// </summary>
        [XmlElement("DoorAutoUnlockOverride")]
        public string AutoUnlockOverrideXml
        {
            get => AutoUnlockOverride != null
                            ? AutoUnlockOverride.Serialize()
                            : string.Empty;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    m_listVertXItems = null;
                    m_autoUnlockOverride = XmlDoorAutoUnlockOverride.Deserialize(value);
                }
            }
        }

        [XmlElement("ElevatorAutoUnlockSchedules")]
        public ScheduleGroupInfo ElevatorAutoUnlockSchedules
        {
            get => m_oElevatorAutoUnlockSchedules;
            set
            {
                m_listVertXItems = null;
                m_oElevatorAutoUnlockSchedules = value;
            }
        }

        /// <summary>
        /// The getter hands out a fresh array copy, so changing it does not alter this object; the
        /// setter ignores null so a missing element keeps the current list.
        /// </summary>
        [XmlElement("Exceptions")]
        public ScheduleDescription[] Exceptions
        {
            get
            {
                var retVal = new ScheduleDescription[m_lstException.Count];
                m_lstException.CopyTo(retVal);
                return retVal;
            }
            set
            {
                if (value != null)
                {
                    m_listVertXItems = null;
                    m_lstException = new List<ScheduleDescription>(value);
                }
            }
        }

        /// <summary>
        /// Tells callers whether the computed items run out at Expiration and must be recomputed.
        /// </summary>
        [XmlIgnore]
        public bool WillExpire
        {
            get
            {
                // A set holding only the Always schedule never expires, whatever the expiration
                // field says.
                var guids = GuidList;
                //Always
                if (guids.Count() == 1 && guids.Contains(Guids.AlwaysSchedule))
                    return false;

                //If we have some items in cache, we use their holiday schedule description  instead of relying on m_isHolidaySchedule
                if (m_listVertXItems != null && m_listVertXItems.Count > 0)
                    return m_listVertXItems[0].IsHolidaySchedule && m_dtExpiration != DateTime.MaxValue;

                return m_dtExpiration != DateTime.MaxValue;
            }
        }

        [XmlIgnore]
        public DateTime Expiration => m_dtExpiration;

        /// <summary>
        /// The expiration is written as raw ticks and read back with Kind set to Utc;
        /// DateTime.MaxValue round-trips to MaxValue, which still means no expiry.
        /// </summary>
        [XmlElement("Expiration")]
        public long ExpirationForXmlSerialization
        {
            get => m_dtExpiration.Ticks;
            set => m_dtExpiration = new DateTime(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// Builds a new set on each call, so duplicates across the lists collapse to one guid and
        /// the negation flags are dropped.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Guid> GuidList
        {
            get
            {
                HashSet<Guid> listGuids = new HashSet<Guid>();
                foreach (ScheduleDescription scheduleDescription in m_lstNormal)
                    listGuids.Add(scheduleDescription.ScheduleGuid);
                foreach (ScheduleDescription scheduleDescription in m_lstException)
                    listGuids.Add(scheduleDescription.ScheduleGuid);
                if (m_oElevatorAutoUnlockSchedules != null)
                {
                    foreach (Guid oListLockdownException in m_oElevatorAutoUnlockSchedules.PositiveScheduleGuids)
                        listGuids.Add(oListLockdownException);
                    foreach (Guid oListLockdownException in m_oElevatorAutoUnlockSchedules.NegativeScheduleGuids)
                        listGuids.Add(oListLockdownException);
                }
                return listGuids;
            }
        }

        [XmlIgnore]
        public bool HasOwners => m_lstOwners.Count > 0;

        /// <summary>
        /// Only the normal list is checked against the configured lockdown schedule guid; a
        /// lockdown guid among the exceptions does not count.
        /// </summary>
        [XmlIgnore]
        public bool IsLockdownSchedule
        {
            get
            {
                if (m_lstNormal != null)
                {
                    foreach (var normal in m_lstNormal)
                    {
                        if (normal.ScheduleGuid == VertXConfiguration.Config.LockdownScheduleGuid)
                        { return true; }
                    }
                }
                return false;
            }
        }

        [XmlElement("Normals")]
        public ScheduleDescription[] Normals
        {
            get
            {
                var retVal = new ScheduleDescription[m_lstNormal.Count];
                m_lstNormal.CopyTo(retVal);
                return retVal;
            }
            set
            {
                if (value != null)
                {
                    m_listVertXItems = null;
                    m_lstNormal = new List<ScheduleDescription>(value);
                }
            }
        }

        /// <summary>
        /// Unlike ScheduleIDs, this setter also clears the cached items, since cached lines are
        /// matched against these IDs; a null array leaves the set empty.
        /// </summary>
        [XmlElement("ScheduleIDs")]
        public uint[] ScheduleIdForXmlSerialization
        {
            get
            {
                var retVal = new uint[m_setScheduleId.Count];
                m_setScheduleId.CopyTo(retVal);
                return retVal;
            }
            set
            {
                m_listVertXItems = null;
                m_setScheduleId.Clear();
                if (value != null)
                {
                    foreach (var nId in value)
                    {
                        m_setScheduleId.Add(nId);
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns a new list copy, so callers can't change the set through it; the
        /// setter replaces the contents without clearing the cached items.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<uint> ScheduleIDs
        {
            get => new List<uint>(m_setScheduleId);
            set
            {
                m_setScheduleId.Clear();
                foreach (var v in value)
                {
                    m_setScheduleId.Add(v);
                }
            }
        }

        /// <summary>
        /// Set by the holiday conversion when a day needed more groups than the controller accepts;
        /// CalculateVertXItems compares it before and after a run to detect a change.
        /// </summary>
        [XmlElement("Cropped")]
        public bool WasCropped { get; set; }

        [XmlElement("Owner")]
        public ScheduleOwner Owner
        {
            get
            {
                if (m_scheduleOwner.HasValue)
                    return m_scheduleOwner.Value;
                else
                    return ScheduleOwner.Unknown;
            }
            set
            {
                if (value != ScheduleOwner.Unknown)
                    m_scheduleOwner = value;
                else
                    m_scheduleOwner = null;
            }
        }

        [XmlIgnore]
        public bool OwnerValid => m_scheduleOwner.HasValue;

        #endregion

        #region Constructor

        /// <summary>
        /// The proxy given here is kept for the elevator schedule conversion in
        /// CalculateOverallCoverage; the parameterless constructor leaves it null.
        /// </summary>
        public ScheduleDescriptions(IDatastoreProxy oProxy)
        {
            m_oProxy = oProxy;
        }

        public ScheduleDescriptions()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deep copy of the schedule lists, the ID set and the elevator groups; the override is
        /// copied through a serialize/deserialize round trip, and if that throws the clone has no
        /// override. The owner list starts empty and the cached items are not copied, so the
        /// clone's GetVertXItems is empty until it is recomputed or reloaded.
        /// </summary>
        public ScheduleDescriptions Clone()
        {
            var retVal = new ScheduleDescriptions(m_oProxy);
            retVal.m_scheduleOwner = m_scheduleOwner;
            retVal.m_dtExpiration = m_dtExpiration;
            retVal.WasCropped = WasCropped;

            retVal.m_setScheduleId = new HashSet<uint>(m_setScheduleId);

            retVal.m_lstException = new List<ScheduleDescription>(m_lstException.Count);
            retVal.m_lstNormal = new List<ScheduleDescription>(m_lstNormal.Count);
            retVal.m_lstOwners = new List<KeyValuePair<ScheduleOwner, object>>();

            foreach (var exception in m_lstException)
            {
                retVal.m_lstException.Add(exception.Clone());
            }
            foreach (var normal in m_lstNormal)
            {
                retVal.m_lstNormal.Add(normal.Clone());
            }

            if (m_oElevatorAutoUnlockSchedules != null)
            {
                retVal.m_oElevatorAutoUnlockSchedules = m_oElevatorAutoUnlockSchedules.Clone();
            }

            try
            {
                if (m_autoUnlockOverride != null)
                    retVal.m_autoUnlockOverride = XmlDoorAutoUnlockOverride.Deserialize(m_autoUnlockOverride.Serialize());
            }
            catch (Exception)
            {

            }

            return retVal;
        }

        /// <summary>
        /// Compares owner, both schedule lists ignoring order, the override and the elevator
        /// groups; expiration, schedule IDs, WasCropped and owners are not compared. For example,
        /// normals [A, B] and [B, A] with the same owner and nothing else compare equal. The
        /// StillValid checks rely on this by building a temporary description and comparing it to
        /// this one.
        /// </summary>
        public override bool Equals(object obj)
        {
            var t = obj as ScheduleDescriptions;
            if (t == null)
                return false;

            // Comparing the nullable fields makes an unset owner equal only to another unset
            // owner.
            if (m_scheduleOwner != t.m_scheduleOwner)
                return false;

            if (m_lstException.Count != t.m_lstException.Count ||
                m_lstNormal.Count != t.m_lstNormal.Count)
                return false;

            foreach (var excep in m_lstException)
            {
                if (!t.m_lstException.Contains(excep))
                    return false;
            }

            foreach (var normal in m_lstNormal)
            {
                if (!t.m_lstNormal.Contains(normal))
                    return false;
            }

            // Both null passes, both set defers to the override's own Equals, and exactly one set
            // fails.
            if (m_autoUnlockOverride != null && t.m_autoUnlockOverride != null)
            {
                if (!m_autoUnlockOverride.Equals(t.m_autoUnlockOverride))
                    return false;
            }
            else if (m_autoUnlockOverride != null || t.m_autoUnlockOverride != null)
            {
                if (m_autoUnlockOverride == null || t.m_autoUnlockOverride == null)
                    return false;
            }

            if (m_oElevatorAutoUnlockSchedules != null && t.m_oElevatorAutoUnlockSchedules != null)
            {
                if (!m_oElevatorAutoUnlockSchedules.Equals(t.m_oElevatorAutoUnlockSchedules))
                    return false;
            }
            else if (m_oElevatorAutoUnlockSchedules != null || t.m_oElevatorAutoUnlockSchedules != null)
            {
                if (m_oElevatorAutoUnlockSchedules == null || t.m_oElevatorAutoUnlockSchedules == null)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Combines with bitwise OR the hash of the first normal guid, the first exception guid and
        /// the elevator groups; an instance with none of them hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 0;
            if (m_lstNormal != null && m_lstNormal.Count > 0)
                hash = hash |= m_lstNormal[0].ScheduleGuid.GetHashCode();
            if (m_lstException != null && m_lstException.Count > 0)
                hash = hash |= m_lstException[0].ScheduleGuid.GetHashCode();
            if (m_oElevatorAutoUnlockSchedules != null)
                hash = hash |= m_oElevatorAutoUnlockSchedules.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Returns true when the description was added to the exception or normal list, false when
        /// an entry with the same guid and negation flag is already there; only an actual addition
        /// clears the cached items.
        /// </summary>
        public bool RegisterSchedule(Guid guidSchedule, bool fException, bool fNegated)
        {
            List<ScheduleDescription> l = fException ? m_lstException : m_lstNormal;

            var oSchedule = new ScheduleDescription(guidSchedule, fNegated);
            if (!l.Contains(oSchedule))
            {
                m_listVertXItems = null;
                l.Add(oSchedule);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks in order: IDs were assigned, every referenced schedule still exists, the override
        /// has not ended, and there is something to enforce; the remaining check depends on the
        /// owner kind and looks at the unit's current configuration.
        /// </summary>
        public bool StillValid(IDatastoreProxy proxy, Guid guidUnit)
        {
            if (ScheduleIDs == null)
                return false;
            // A description that has never been through a conversion has no IDs, so it is treated
            // as invalid.
            if (!ScheduleIDs.Any())
                return false;

            var setGuids = GuidList;
            foreach (Guid guidSchedule in setGuids)
            {
                if (!proxy.EntityManager.EntityExist(guidSchedule, true))
                    return false;
            }

            if (AutoUnlockOverride != null && AutoUnlockOverride.EndTime < DateTime.UtcNow)
                return false;

            // With no override and no schedule guids there is nothing left to put on the
            // controller.
            if (AutoUnlockOverride == null && !setGuids.Any())
                return false;

            var unit = proxy.EntityManager.GetEntity<IBOAccessControlUnit>(guidUnit);
            if (unit != null)
            {
                // An Unknown or unlisted owner reaches the default branch and is reported invalid.
                switch (Owner)
                {
                    case ScheduleOwner.CardAndKeyPad:
                        return StillValidOnCardAndKeypadReaders(proxy, unit);
                    case ScheduleOwner.Credential:
                        return StillValidOnAccessRules(proxy, unit);
                    case ScheduleOwner.DoorUnlockSchedule:
                        return StillValidOnDoorUnlockSchedules(proxy, unit);
                    case ScheduleOwner.ElevatorUnlockSchedule:
                        return StillValidOnElevatorsFreeAccess(proxy, unit);
                    case ScheduleOwner.ZoneIOLinker:
                        return StillValidOnZones(proxy, unit);
                    case ScheduleOwner.Event2Action:
                        return StillValidOnDoorEvent2Actions(proxy, unit);
                    default:
                        return false;
                }
            }

            //The schedule can't be validated, return true to be safe.
            return true;
        }

        /// <summary>
        /// On equal inputs the second argument is returned.
        /// </summary>
        public static DateTime MaximumDate(DateTime dt1, DateTime dt2)
        {
            if (dt1.CompareTo(dt2) > 0)
                return dt1;
            return dt2;
        }

        /// <summary>
        /// On equal inputs the first argument is returned.
        /// </summary>
        public static DateTime MinimumDate(DateTime dt1, DateTime dt2)
        {
            if (dt1.CompareTo(dt2) > 0)
                return dt2;
            return dt1;
        }

        /// <summary>
        /// Never returns null: without computed or loaded items it yields an empty array.
        /// </summary>
        public IEnumerable<ScheduleItem> GetVertXItems()
        {
            if (m_listVertXItems != null)
                return m_listVertXItems;
            return new ScheduleItem[] { };
        }

        /// <summary>
        /// Rebuilds the cached items from cached text rather than from the datastore; on any
        /// inconsistency it leaves the cache null, and success replaces it with the parsed list.
        /// </summary>
        public void LoadVertXItemsFromCache(string cachedSchedulesFile, string cachedHolidaysFile)
        {
            var strLockdownToken = string.Empty;
            // When the token occurs anywhere in the schedules text, the line pattern below
            // requires every line to begin with "# " plus the token and a whitespace character, so
            // lines without that prefix are not matched.
            if (System.Text.RegularExpressions.Regex.IsMatch(cachedSchedulesFile, "ACCESSMANAGERTOKEN_LOCKDOWNACTIVATED", System.Text.RegularExpressions.RegexOptions.Singleline))
            {
                strLockdownToken = string.Format("#\\s{0}\\s", "ACCESSMANAGERTOKEN_LOCKDOWNACTIVATED");
            }

            bool? isHoliday = null;

            var builder = new System.Text.StringBuilder();
            // Joins the current IDs into a regex alternation, e.g. IDs {3, 7} give "3|7", so only
            // lines for this object's IDs match.
            foreach (uint nItemScheduleId in m_setScheduleId)
            {
                builder.AppendFormat(builder.Length > 0 ? "|{0}" : "{0}", nItemScheduleId);
            }

            // Groups: 1 is the kind letter (i weekly, h holiday), 2 the ID, 3 the weekday or
            // holiday key, 4 the action tag, 5 to 7 the start time and 8 to 10 the end time. For
            // example "i 7 3 0 8 0 0 17 0 0" gives ID 7 on weekday 3, tag 0, from 8:00:00 to
            // 17:00:00.
            var strRegex = string.Format("^{1}([i|h])\\s({0})\\s(\\d+)\\s(\\d+)\\s(\\d+)\\s(\\d+)\\s(\\d+)\\s(\\d+)\\s(\\d+)\\s(\\d+)$",
                                       builder.ToString(), strLockdownToken);

            var lstNewItems = new List<ScheduleItem>();
            var collection = System.Text.RegularExpressions.Regex.Matches(cachedSchedulesFile, strRegex, System.Text.RegularExpressions.RegexOptions.Multiline);
            foreach (System.Text.RegularExpressions.Match match in collection)
            {
                // Every matched line must be of the same kind as the first one; a mix of weekly
                // and holiday lines makes the whole load abort.
                var isItemHoliday = string.Equals(match.Groups[1].Value, "h");
                if (!isHoliday.HasValue)
                {
                    isHoliday = isItemHoliday;
                }
                else if (isHoliday.Value != isItemHoliday)
                {
                    //Abort, the file is corrupted.
                    m_listVertXItems = null;
                    return;
                }

                var nId = uint.Parse(match.Groups[2].Value);
                var nActionTag = byte.Parse(match.Groups[4].Value);
                var nStartHour = int.Parse(match.Groups[5].Value);
                var nStartMinute = int.Parse(match.Groups[6].Value);
                var nStartSecond = int.Parse(match.Groups[7].Value);
                var nEndHour = int.Parse(match.Groups[8].Value);
                var nEndMinute = int.Parse(match.Groups[9].Value);
                var nEndSecond = int.Parse(match.Groups[10].Value);

                var startTime = new Time(nStartHour, nStartMinute, nStartSecond);
                var endTime = new Time(nEndHour, nEndMinute, nEndSecond);

                // For holiday lines group 3 is a key, resolved through a line of the form "key day
                // month year" in the holidays text; a key with no such line aborts the load.
                if (isHoliday.Value)
                {
                    var oDate = int.Parse(match.Groups[3].Value);

                    //Find the real description
                    var holidayMatch = System.Text.RegularExpressions.Regex.Match(cachedHolidaysFile, string.Format("^{0}\\s(\\d+)\\s(\\d+)\\s(\\d+)$", oDate), System.Text.RegularExpressions.RegexOptions.Multiline);
                    if (holidayMatch.Success)
                    {
                        var nDay = int.Parse(holidayMatch.Groups[1].Value);
                        var nMonth = int.Parse(holidayMatch.Groups[2].Value);
                        var nYear = int.Parse(holidayMatch.Groups[3].Value);
                        var oDesc = new Date(nYear, nDay, nMonth);

                        lstNewItems.Add(new ScheduleItem(nId, oDesc, unchecked((byte)nActionTag), startTime, endTime));
                    }
                    else
                    {
                        //Abort, the file is corrupted.
                        m_listVertXItems = null;
                        return;
                    }
                }
                else
                {
                    // The weekday number is cast to DayOfWeek, where 0 is Sunday.
                    var nDayInWeek = int.Parse(match.Groups[3].Value);

                    lstNewItems.Add(new ScheduleItem(nId, (DayOfWeek)nDayInWeek, unchecked((byte)nActionTag), startTime, endTime));
                }
            }
            // Reached only when every line parsed; no matching lines give an empty list rather
            // than null.
            m_listVertXItems = lstNewItems;
        }

        /// <summary>
        /// Recomputes the items for the unit's time zone and returns true when the controller needs
        /// an update: the expiration moved, the set of IDs changed, or the cropped state changed.
        /// The allocation and release callbacks are passed down to the chosen conversion.
        /// </summary>
        public bool CalculateVertXItems(IDatastoreProxy proxy, Guid unitGuid, bool lockdown, int maxVertXSchedulesSupported,
            UIntDelegate<uint> scheduleIdAllocation, VoidDelegate<uint> scheduleIdRelease)
        {
            // The unit entity is cast to ISupportTimeZone to get the zone the schedules are
            // evaluated in.
            var timeZone = ((ISupportTimeZone)proxy.EntityManager.GetEntity<IBOAccessControlUnit>(unitGuid)).TimeZone;
            var utcNow = DateTime.UtcNow;
            var localNow = System.TimeZoneInfo.ConvertTimeFromUtc(utcNow, timeZone);

            // The previous cropped flag is kept for comparison and reset, because only the holiday
            // conversion sets it again, and only when it crops.
            var cropped = WasCropped;
            WasCropped = false;
            var scheduleExpiration = DateTime.MaxValue;

            // Negated entries, dated coverage types or an override need dated items; otherwise a
            // weekly layout is tried.
            var isHolidayIntervalRequired = EstablishIfHolidayIntervalRequired(proxy, timeZone, utcNow, lockdown);

            // A snapshot taken before the conversion, which rewrites m_setScheduleId.
            var oldScheduleIds = new HashSet<uint>(m_setScheduleId);

            if (isHolidayIntervalRequired)
            {
                m_listVertXItems = ConvertToVertXItemsAsHolidayIntervals(proxy, timeZone, lockdown, utcNow,
                    maxVertXSchedulesSupported, out scheduleExpiration, scheduleIdAllocation, scheduleIdRelease);
            }
            else
            {
                m_listVertXItems = ConvertToVertXItemsAsWeeklyIntervals(proxy, timeZone, lockdown, utcNow,
                    maxVertXSchedulesSupported, out scheduleExpiration, scheduleIdAllocation, scheduleIdRelease);
            }

            // An expiration change alone is enough to report a change, so the ID comparison is
            // skipped.
            if (!scheduleExpiration.Equals(m_dtExpiration))
            {
                m_dtExpiration = scheduleExpiration;
                return true;
            }

            var newScheduleIds = new HashSet<uint>(m_setScheduleId);
            // With equal counts both differences are checked, e.g. old {1, 2} and new {1, 3} leave
            // 2 in the first difference and report a change.
            if (oldScheduleIds.Count == newScheduleIds.Count)
            {
                if (oldScheduleIds.Except(newScheduleIds).Any())
                    return true;
                if (newScheduleIds.Except(oldScheduleIds).Any())
                    return true;
                if (cropped != WasCropped)
                    return true;
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the pair only if no entry of the same kind already has an equal tag (a null tag
        /// matches only a null tag); the cache is cleared only on an actual addition.
        /// </summary>
        public void RegisterOwner(ScheduleOwner eOwner, object oIdentificationTag)
        {
            foreach (var owner in m_lstOwners)
            {
                if (owner.Key == eOwner)
                {
                    if ((oIdentificationTag == null && owner.Value == null) ||
                        (oIdentificationTag != null && oIdentificationTag.Equals(owner.Value)))
                        return;
                }
            }

            m_listVertXItems = null;
            m_lstOwners.Add(new KeyValuePair<ScheduleOwner, object>(eOwner, oIdentificationTag));
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip entries; a null tag removes every entry of
        /// that kind, otherwise only entries whose tag equals it.
        /// </summary>
        public void UnregisterOwner(ScheduleOwner eOwner, object oIdentificationTag)
        {
            for (int nIndex = m_lstOwners.Count - 1; nIndex >= 0; nIndex--)
            {
                if (m_lstOwners[nIndex].Key != eOwner)
                    continue;

                if (oIdentificationTag != null && !oIdentificationTag.Equals(m_lstOwners[nIndex].Value))
                    continue;

                m_listVertXItems = null;
                m_lstOwners.RemoveAt(nIndex);
            }
        }

        /// <summary>
        /// Builds the final coverage: normals minus exceptions, minus the elevator auto-unlock
        /// coverage, then with the override merged in when it unlocks or subtracted when it does
        /// not.
        /// </summary>
        SpecificCoverage CalculateOverallCoverage(IDatastoreProxy proxy, DateTime dateTimeUtc,
            DateTime dateTimeLocal, TimeZoneInfo timeZone, bool lockdown, int maximumForecastDayCount)
        {
            var outerSchedule = BuildCoverage(m_lstNormal, m_lstException, proxy, dateTimeUtc, dateTimeLocal, timeZone, lockdown, maximumForecastDayCount);

            SpecificCoverage innerSchedules = new SpecificCoverage();

            if (m_oElevatorAutoUnlockSchedules != null)
            {
                // The elevator groups become a description of their own through the stored proxy,
                // and that description's normals and exceptions go through the same BuildCoverage.
                var oElevatorAutoUnlockDescription = Schedules.ConvertToDescription(m_oProxy, m_oElevatorAutoUnlockSchedules);
                innerSchedules = BuildCoverage(oElevatorAutoUnlockDescription.m_lstNormal, oElevatorAutoUnlockDescription.m_lstException,
                    proxy, dateTimeUtc, dateTimeLocal, timeZone, lockdown, maximumForecastDayCount);
            }

            outerSchedule = outerSchedule.Substract(innerSchedules);

            if (m_autoUnlockOverride == null)
                return outerSchedule;

            var overrideCoverage = m_autoUnlockOverride.GetCoverageInternal() as SpecificCoverage;

            // An unlocking override is converted to UTC at dateTimeUtc before the merge; a
            // non-unlocking override is subtracted unconverted.
            if (m_autoUnlockOverride.IsUnlocking)
            {
                var tempCoverageSet = overrideCoverage.GetUniversalTimeCoverage(TimeZoneInfo.Utc, dateTimeUtc) as SpecificCoverage;
                outerSchedule = SpecificCoverage.Merge(outerSchedule, tempCoverageSet);
            }
            else
                outerSchedule = outerSchedule.Substract(overrideCoverage);

            return outerSchedule;
        }

        /// <summary>
        /// Turns each description into a coverage, drops dated coverages that have ended, expands
        /// daily repetitions into dated spans over the forecast window, converts everything to UTC
        /// and subtracts the exception set over maximumForecastDayCount days from dateTimeUtc.
        /// </summary>
        SpecificCoverage BuildCoverage(IList<ScheduleDescription> coverageDescriptions, IList<ScheduleDescription> exceptionDescriptions, IDatastoreProxy proxy, DateTime dateTimeUtc,
            DateTime dateTimeLocal, TimeZoneInfo timeZone, bool lockdown, int maximumForecastDayCount)
        {
            var coverageList = new List<CoverageBase>();
            var exceptionList = new List<CoverageBase>();

            foreach (var desc in coverageDescriptions)
            {
                var coverage = GetCoverage(proxy, desc, dateTimeLocal, lockdown);

                if (!IsAScheduleCompletelyInThePast(coverage, timeZone, dateTimeUtc))
                    coverageList.Add(coverage);
            }

            foreach (var desc in exceptionDescriptions)
            {
                // Exceptions are built with lockdown false, so during lockdown they yield empty
                // coverage and subtract nothing, and a lockdown guid among them always gives empty
                // coverage.
                var coverage = GetCoverage(proxy, desc, dateTimeLocal, false);

                if (!IsAScheduleCompletelyInThePast(coverage, timeZone, dateTimeUtc))
                    exceptionList.Add(coverage);
            }

            ConvertOrdinalCoverages(coverageList, dateTimeLocal, maximumForecastDayCount);
            ConvertOrdinalCoverages(exceptionList, dateTimeLocal, maximumForecastDayCount);

            ConvertToUniversalTimeCoverage(coverageList, timeZone, dateTimeLocal);
            ConvertToUniversalTimeCoverage(exceptionList, timeZone, dateTimeLocal);

            var coverageSet = new CoverageSet(coverageList);
            var ruleSet = new CoverageSet(exceptionList);
            return coverageSet.Substract(ruleSet, dateTimeUtc, new TimeSpan(maximumForecastDayCount, 0, 0, 0));
        }

        /// <summary>
        /// Only daily-repetition coverages are replaced, by dated coverage over forecastDaysCount
        /// days from localDateTime; daily, weekly and specific ones stay, unknown types become
        /// NullCoverage, and null entries are left as they are.
        /// </summary>
        void ConvertOrdinalCoverages(List<CoverageBase> coverages, DateTime localDateTime, int forecastDaysCount)
        {
            for (int i = 0; i < coverages.Count; i++)
            {
                var currentCoverage = coverages[i];
                if (currentCoverage != null)
                {
                    switch (currentCoverage.CoverageType)
                    {
                        case CoverageType.Daily:
                            break;

                        case CoverageType.Weekly:
                            break;

                        case CoverageType.Specific:
                            break;

                        case CoverageType.DailyRepetition:
                            coverages[i] = (CoverageBase)currentCoverage.ConvertToSpecific(localDateTime, new TimeSpan(forecastDaysCount, 0, 0, 0));
                            break;

                        default:
                            coverages[i] = new NullCoverage();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Each coverage is replaced in place by its UTC form, evaluated at the local time.
        /// </summary>
        void ConvertToUniversalTimeCoverage(List<CoverageBase> coverages, TimeZoneInfo localTz, DateTime oLocalNow)
        {
            for (int i = 0; i < coverages.Count; i++)
            {
                coverages[i] = coverages[i].GetUniversalTimeCoverage(localTz, oLocalNow);
            }
        }

        /// <summary>
        /// The lockdown schedule covers the whole day only while lockdown is on; while lockdown is
        /// on every other schedule is empty, so only the lockdown schedule remains. A missing
        /// schedule or one that is not a controller coverage schedule also yields empty coverage.
        /// </summary>
        CoverageBase GetCoverage(IDatastoreProxy proxy, ScheduleDescription oDesc, DateTime dtNow, bool lockdown)
        {
            CoverageBase retVal;
            if (oDesc.ScheduleGuid == VertXConfiguration.Config.LockdownScheduleGuid)
            {
                retVal = lockdown ? DailyCoverage.AllDay : DailyCoverage.Empty;
            }
            else
            {
                if (lockdown)
                {
                    retVal = DailyCoverage.Empty;
                }

                else
                {
                    var oSchedule = proxy.EntityManager.GetEntity<IBOSchedule>(oDesc.ScheduleGuid);
                    if (oSchedule != null && oSchedule.ScheduleType == ScheduleType.ControllerCoverageSchedule)
                    {
                        retVal = CoverageSerializer.Deserialize(oSchedule.XmlData);

                        // A negated schedule becomes an all-day coverage over
                        // MaximumForecastDayCount days minus its own coverage, so the result is
                        // always dated coverage over that window.
                        if (oDesc.IsNegated)
                        {
                            var allDay = ((CoverageBase)DailyCoverage.AllDay).ConvertToSpecific(dtNow, new TimeSpan(Schedules.MaximumForecastDayCount, 0, 0, 0));

                            SpecificCoverage coverage = retVal.ConvertToSpecific(dtNow, new TimeSpan(Schedules.MaximumForecastDayCount, 0, 0, 0));

                            retVal = allDay.Substract(coverage);
                        }
                    }
                    else
                        retVal = DailyCoverage.Empty;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Only specific (dated) coverage can lie wholly in the past; the flattened spans are
        /// compared with the local time, and a coverage with no spans counts as past.
        /// </summary>
        bool IsAScheduleCompletelyInThePast(CoverageBase coverage, TimeZoneInfo timeZone, DateTime utcNow)
        {
            var localTime = System.TimeZoneInfo.ConvertTimeFromUtc(utcNow, timeZone);

            if (coverage.CoverageType != CoverageType.Specific)
                return false;

            var flatCoverage = new System.Collections.ObjectModel.Collection<DateSpan>();
            coverage.GetFlattenedCoverage(flatCoverage, CoverageDateContext.FromDateTime(localTime));

            if (flatCoverage.Any())
            {
                foreach (var span in flatCoverage)
                {
                    if (span.EndDate > localTime)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Splits the spans, in order, into consecutive groups of at most six, since each item
        /// group carries at most six spans; for example 14 spans give groups of 6, 6 and 2, and 6
        /// or fewer spans come back as a single group that is the input itself. No spans give an
        /// empty list.
        /// </summary>
        IEnumerable<IEnumerable<DateSpan>> SchedulesSplittedRespectingMaximumBumpPerDay(IEnumerable<DateSpan> timeSpans)
        {
            var listOfList = new List<IEnumerable<DateSpan>>();
            if (timeSpans.Any())
            {
                //No need to bump
                if (timeSpans.Count() <= 6)
                {
                    listOfList.Add(timeSpans);
                }
                else
                {
                    var l = new List<DateSpan>();
                    listOfList.Add(l);

                    var queue = new Queue<DateSpan>(timeSpans);
                    while (queue.Count > 0)
                    {
                        l.Add(queue.Dequeue());
                        if (l.Count >= 6)
                        {
                            if (queue.Count > 0)
                            {
                                l = new List<DateSpan>();
                                listOfList.Add(l);
                            }
                        }
                    }
                }
            }
            return listOfList;
        }

        /// <summary>
        /// Counts the spans of the groups whose first span starts on utcNow's calendar date; for a
        /// single day's groups this is that day's span count when the day is today and 0 for any
        /// other day.
        /// </summary>
        int GetTotalTimeSpans(IEnumerable<IEnumerable<DateSpan>> listOfTimeSpans, DateTime utcNow)
        {
            var timeSpansUsed = 0;
            foreach (var timeSpanList in listOfTimeSpans)
            {
                if (timeSpanList.Any())
                {
                    var first = timeSpanList.ElementAt(0);
                    if (first.StartDate.Year == utcNow.Year &&
                        first.StartDate.Month == utcNow.Month &&
                        first.StartDate.Day == utcNow.Day)
                    {
                        timeSpansUsed += timeSpanList.Count();
                    }
                }
            }
            return timeSpansUsed;
        }

        /// <summary>
        /// Keeps spans ending after utcNow and drops up to timeSpansToRemove spans that already
        /// ended today; while the count is positive, spans that ended on an earlier date are also
        /// dropped without being counted. Once the count reaches zero every remaining span is kept:
        /// with 2 to remove and spans ending 8:00, 9:00, 10:00 (all past) and 15:00, the first two
        /// go and the last two stay.
        /// </summary>
        IEnumerable<DateSpan> RemovePastTimeSpansOnHolidayIntervals(DateTime utcNow, IEnumerable<DateSpan> source, int timeSpansToRemove)
        {
            var list = new List<DateSpan>();
            foreach (var timeSpan in source)
            {
                if (timeSpansToRemove > 0)
                {
                    if (timeSpan.EndDate.CompareTo(utcNow) > 0)
                    {
                        list.Add(timeSpan);
                    }
                    else if (timeSpan.EndDate.Year == utcNow.Year
                        && timeSpan.EndDate.Month == utcNow.Month
                        && timeSpan.EndDate.Day == utcNow.Day)
                    {
                        timeSpansToRemove--;
                    }
                }
                else
                {
                    list.Add(timeSpan);
                }
            }
            return list;
        }
        /// <summary>
        /// Produces dated items over MaximumForecastDayCount days, and sets the expiration to the
        /// end of that window, or to the end of the last item when a day had to be cropped.
        /// </summary>
        List<ScheduleItem> ConvertToVertXItemsAsHolidayIntervals(IDatastoreProxy proxy, TimeZoneInfo timeZone, bool lockdown,
                                DateTime utcNow, int maxVertXSchedulesSupported, out DateTime scheduleExpiration, 
                                UIntDelegate<uint> scheduleIdAllocation, VoidDelegate<uint> scheduleIdRelease)
        {
            var localNow = System.TimeZoneInfo.ConvertTimeFromUtc(utcNow, timeZone);
            
            var finalCoverage = CalculateOverallCoverage(proxy, utcNow, localNow, timeZone, lockdown, Schedules.MaximumForecastDayCount);

            var retVal = new List<ScheduleItem>();

            var currentScheduleIds = new List<uint>(m_setScheduleId);
            var newScheduleIds = new HashSet<uint>();

            // IDs are sorted and trimmed to the controller's maximum, keeping the smallest; the
            // highest kept ID, or 0, is the base passed to the allocation callback.
            currentScheduleIds.Sort();
            //Remove IDs outside the limit
            while (currentScheduleIds.Count > maxVertXSchedulesSupported)
                currentScheduleIds.RemoveAt(currentScheduleIds.Count - 1);
            var nNewIdBase = currentScheduleIds.Any() ? currentScheduleIds.Max() : 0;

            var flattenedCoverage = new System.Collections.ObjectModel.Collection<DateSpan>();
            finalCoverage.GetFlattenedCoverage(flattenedCoverage, CoverageDateContext.FromDateTime(utcNow));
            // Sorting matters: SplitFlattenIntoWeekly stops at the first span that starts beyond
            // its window.
            finalCoverage.Sort(flattenedCoverage);

            if (flattenedCoverage.Any())
            {
                var weeklyCoverages = SplitFlattenIntoWeekly(flattenedCoverage, utcNow, Schedules.MaximumForecastDayCount);

                // The loop bound is local so that a cropped day can stop the scan: later days are
                // then not sent at all.
                for (int i = 0, maxWeekDayCount = Schedules.MaximumForecastDayCount; i < maxWeekDayCount; i++)
                {
                    if (weeklyCoverages[i] != null)
                    {
                        var splitted = SchedulesSplittedRespectingMaximumBumpPerDay(weeklyCoverages[i]);

                        //That day will be cropped!
                        if (splitted.Count() > maxVertXSchedulesSupported)
                        {
                            // Capacity is maxVertXSchedulesSupported times six spans; for example
                            // with a maximum of 2 and 15 spans today, 3 spans that already ended
                            // today may be dropped. On other days the count comes out negative and
                            // nothing is dropped.
                            var totalTimeSpansPassed = GetTotalTimeSpans(splitted, utcNow) - (maxVertXSchedulesSupported * 6);
                            var relevantTimeSpans = RemovePastTimeSpansOnHolidayIntervals(utcNow, weeklyCoverages[i], totalTimeSpansPassed);

                            splitted = SchedulesSplittedRespectingMaximumBumpPerDay(relevantTimeSpans);
                            // Still too many groups: only the first maxVertXSchedulesSupported
                            // groups are kept and the day is marked as cropped.
                            if (splitted.Count() > maxVertXSchedulesSupported)
                            {
                                var newSplitted = new List<IEnumerable<DateSpan>>();
                                for (int nIndex = 0; nIndex < maxVertXSchedulesSupported; nIndex++)
                                    newSplitted.Add(splitted.ElementAt(nIndex));
                                splitted = newSplitted;
                                WasCropped = true;
                                maxWeekDayCount = i + 1;
                            }
                        }

                        // The queue is rebuilt for each day from the sorted IDs, so every day
                        // reuses IDs from the smallest up; dated items tell one day from another,
                        // and an ID allocated on one day is in the queue for the next days.
                        var queue = new Queue<uint>(currentScheduleIds);

                        foreach (var timeSpanList in splitted)
                        {
                            //Find an ID
                            uint nScheduleId;
                            if (queue.Count > 0)
                            {
                                //Use old IDs if available.
                                nScheduleId = queue.Dequeue();
                            }
                            else
                            {
                                //Generate fresh IDs, defeated at maxVertXSchedulesSupported
                                nScheduleId = scheduleIdAllocation(nNewIdBase);
                                currentScheduleIds.Add(nScheduleId);
                                currentScheduleIds.Sort();
                            }
                            //Register it as used
                            newScheduleIds.Add(nScheduleId);
                            InsertCopyOfHolidaySchedule(timeSpanList, nScheduleId, retVal);
                        }
                    }
                }
            }

            // By default the items are good for the whole forecast window from now.
            scheduleExpiration = utcNow + new TimeSpan(Schedules.MaximumForecastDayCount, 0, 0, 0);

            //If we have an empty result set, we add a default entry in the list, this will instruct the controller to remove that schedule on that unit
            if (retVal.Count > 0)
            {
                // GetSyncLimit gives the moment just after the last item ends, so the items are
                // recomputed once the cropped part is needed.
                if (WasCropped)
                    scheduleExpiration = GetSyncLimit(retVal);
            }
            else
            {
                uint defaultId;

                if (!currentScheduleIds.Any())
                {
                    defaultId = scheduleIdAllocation(nNewIdBase);
                    currentScheduleIds.Add(defaultId);
                    currentScheduleIds.Sort();
                }
                else
                {
                    defaultId = currentScheduleIds.ElementAt(0);
                }
                newScheduleIds.Add(defaultId);
                retVal.Add(new ScheduleItem(defaultId));

                // An empty result with no coverage ahead has nothing to wait for, so it never
                // expires.
                if (!WillBeInCoverageInTheFuture(flattenedCoverage, utcNow))
                    scheduleExpiration = DateTime.MaxValue;
            }

            //The remaining IDs (current-new) are free via the scheduleIdRelease callback.
            var idsToRemove = currentScheduleIds.Except(newScheduleIds);
            foreach (var nIdToRemove in idsToRemove)
            {
                scheduleIdRelease(nIdToRemove);
            }
            // Only IDs used in this run stay recorded; the next run reuses them first.
            m_setScheduleId.Clear();
            foreach (var id in newScheduleIds)
            {
                m_setScheduleId.Add(id);
            }

            return retVal;
        }

        /// <summary>
        /// Produces one week of items keyed by weekday with no expiration; it falls back to the
        /// holiday conversion whenever a day needs more groups than the controller accepts or a new
        /// ID would exceed the maximum.
        /// </summary>
        List<ScheduleItem> ConvertToVertXItemsAsWeeklyIntervals(IDatastoreProxy proxy, TimeZoneInfo timeZone, bool lockdown, DateTime utcNow,
            int maxVertXSchedulesSupported, out DateTime scheduleExpiration, UIntDelegate<uint> scheduleIdAllocation, VoidDelegate<uint> scheduleIdRelease)
        {
            var localNow = System.TimeZoneInfo.ConvertTimeFromUtc(utcNow, timeZone);

            var finalCoverage = CalculateOverallCoverage(proxy, utcNow, localNow, timeZone, lockdown, 7);

            var retVal = new List<ScheduleItem>();

            var currentScheduleIds = new List<uint>(m_setScheduleId);
            var newScheduleIds = new HashSet<uint>();

            currentScheduleIds.Sort();
            //Remove IDs outside the limit
            while (currentScheduleIds.Count > maxVertXSchedulesSupported)
                currentScheduleIds.RemoveAt(currentScheduleIds.Count - 1);
            var nNewIdBase = currentScheduleIds.Any() ? currentScheduleIds.Max() : 0;

            var flattenedCoverage = new System.Collections.ObjectModel.Collection<DateSpan>();
            finalCoverage.GetFlattenedCoverage(flattenedCoverage, CoverageDateContext.FromDateTime(utcNow));
            finalCoverage.Sort(flattenedCoverage);

            if (flattenedCoverage.Any())
            {
                var weeklyCoverages = SplitFlattenIntoWeekly(flattenedCoverage, utcNow, 7);

                // The seven buckets start at today's date, so each weekday appears once.
                for (int day = 0; day < 7; day++)
                {
                    if (weeklyCoverages[day] != null)
                    {
                        var splitted = SchedulesSplittedRespectingMaximumBumpPerDay(weeklyCoverages[day]);

                        //That day will be cropped!
                        if (splitted.Count() > maxVertXSchedulesSupported)
                        {
                            //Revert back to he holiday interval version.
                            return ConvertToVertXItemsAsHolidayIntervals(proxy, timeZone, lockdown, utcNow, maxVertXSchedulesSupported,
                                out scheduleExpiration, scheduleIdAllocation, scheduleIdRelease);
                        }

                        // The queue is rebuilt for each weekday, so the same IDs carry different
                        // weekdays; an ID allocated on one day is in the queue for the following
                        // days.
                        var queue = new Queue<uint>(currentScheduleIds);

                        foreach (var timeSpanList in splitted)
                        {
                            //Find an ID
                            uint nScheduleId;
                            if (queue.Count > 0)
                            {
                                //Use old IDs if available.
                                nScheduleId = queue.Dequeue();
                            }
                            else if (currentScheduleIds.Count < maxVertXSchedulesSupported)
                            {
                                //Generate fresh IDs, defeated at maxVertXSchedulesSupported
                                nScheduleId = scheduleIdAllocation(nNewIdBase);
                                currentScheduleIds.Add(nScheduleId);
                                currentScheduleIds.Sort();
                            }
                            else
                            {
                                //Revert back to he holiday interval version.
                                return ConvertToVertXItemsAsHolidayIntervals(proxy, timeZone, lockdown, utcNow, maxVertXSchedulesSupported,
                                    out scheduleExpiration, scheduleIdAllocation, scheduleIdRelease);
                            }

                            //Register it as used
                            newScheduleIds.Add(nScheduleId);
                            InsertCopyOfWeeklySchedule(timeSpanList, nScheduleId, retVal);
                        }
                    }
                }
            }

            //If we have an empty result set, we add a default entry in the list, this will instruct the controller to remove that schedule on that unit
            if (retVal.Count == 0)
            {
                uint defaultId;

                if (!currentScheduleIds.Any())
                {
                    defaultId = scheduleIdAllocation(nNewIdBase);
                    currentScheduleIds.Add(defaultId);
                    currentScheduleIds.Sort();
                }
                else
                {
                    defaultId = currentScheduleIds.ElementAt(0);
                }
                newScheduleIds.Add(defaultId);
                retVal.Add(new ScheduleItem(defaultId));
            }

            //The remaining IDs (current-new) are free via the scheduleIdRelease callback.
            var idsToRemove = currentScheduleIds.Except(newScheduleIds);
            foreach (var nIdToRemove in idsToRemove)
            {
                scheduleIdRelease(nIdToRemove);
            }
            m_setScheduleId.Clear();
            foreach (var id in newScheduleIds)
            {
                m_setScheduleId.Add(id);
            }

            // Weekly items repeat every week, so they never need recomputing for expiry.
            scheduleExpiration = DateTime.MaxValue;

            return retVal;
        }

        /// <summary>
        /// For holiday items returns the latest end time plus one second, e.g. a last end of
        /// 17:59:59 gives 18:00:00; weekly or missing items give DateTime.MaxValue.
        /// </summary>
        DateTime GetSyncLimit(List<ScheduleItem> lstScheduleItems)
        {
            if (lstScheduleItems == null)
                return DateTime.MaxValue;

            if (lstScheduleItems.Count == 0)
                return DateTime.MaxValue;

            if (!lstScheduleItems[0].IsHolidaySchedule)
                return DateTime.MaxValue;

            var dtMaxNow = DateTime.MinValue;

            foreach (var item in lstScheduleItems)
            {
                if (dtMaxNow.CompareTo(item.EndDateTime) < 0)
                    dtMaxNow = item.EndDateTime;
            }

            if (dtMaxNow.CompareTo(DateTime.MinValue) != 0)
                dtMaxNow = dtMaxNow.AddSeconds(1);

            return dtMaxNow;
        }

        /// <summary>
        /// Every item of the group gets the first span's start date, and indexes 0 to 5 become the
        /// items' byte tag. Ends are pulled back one second, so a span ending at 18:00:00 is sent
        /// as 17:59:59.
        /// </summary>
        void InsertCopyOfHolidaySchedule(IEnumerable<DateSpan> colDateSpans, uint nId, List<ScheduleItem> lstTargetList)
        {
            if (colDateSpans.Any())
            {
                var first = colDateSpans.ElementAt(0);
                var date = new Date(first.StartDate);
                var max = colDateSpans.Count() > 6 ? 6 : colDateSpans.Count();
                for (byte nIndex = 0; nIndex < max; nIndex++)
                {
                    lstTargetList.Add(new ScheduleItem(nId, date, nIndex,
                                              new Time(colDateSpans.ElementAt(nIndex).StartDate),
                                              new Time(colDateSpans.ElementAt(nIndex).EndDate.AddSeconds(-1))));
                }
            }
        }

        /// <summary>
        /// Like the holiday variant but keyed by the first span's weekday instead of its date, with
        /// the same cap of six spans and end times pulled back one second.
        /// </summary>
        void InsertCopyOfWeeklySchedule(IEnumerable<DateSpan> colDateSpans, uint nId, List<ScheduleItem> lstTargetList)
        {
            if (colDateSpans.Any())
            {
                var first = colDateSpans.ElementAt(0);
                var weekday = first.StartDate.DayOfWeek;
                var max = colDateSpans.Count() > 6 ? 6 : colDateSpans.Count();
                for (byte nIndex = 0; nIndex < max; nIndex++)
                {
                    lstTargetList.Add(new ScheduleItem(nId, weekday, nIndex,
                                              new Time(colDateSpans.ElementAt(nIndex).StartDate),
                                              new Time(colDateSpans.ElementAt(nIndex).EndDate.AddSeconds(-1))));
                }
            }
        }

        /// <summary>
        /// Returns true if any normal or exception is negated, if any referenced controller
        /// coverage schedule (including those in the elevator groups) is neither daily nor weekly,
        /// or if an override exists; only then are dated items needed.
        /// </summary>
        bool EstablishIfHolidayIntervalRequired(IDatastoreProxy proxy, TimeZoneInfo timeZone, DateTime utcNow, bool lockdown)
        {
            var localTime = System.TimeZoneInfo.ConvertTimeFromUtc(utcNow, timeZone);

            foreach (var scheduleDescr in m_lstNormal)
            {
                if (scheduleDescr.IsNegated)
                    return true;

                var schedule = proxy.EntityManager.GetEntity<IBOSchedule>(scheduleDescr.ScheduleGuid);
                if (schedule != null && schedule.ScheduleType == ScheduleType.ControllerCoverageSchedule)
                {
                    var tSchedule = schedule as TBOSchedule;
                    if (tSchedule.CoverageType != CoverageType.Daily && tSchedule.CoverageType != CoverageType.Weekly)
                        return true;
                }
            }

            foreach (var scheduleDescr in m_lstException)
            {
                if (scheduleDescr.IsNegated)
                    return true;

                var schedule = proxy.EntityManager.GetEntity<IBOSchedule>(scheduleDescr.ScheduleGuid);
                if (schedule != null && schedule.ScheduleType == ScheduleType.ControllerCoverageSchedule)
                {
                    var tSchedule = schedule as TBOSchedule;
                    if (tSchedule.CoverageType != CoverageType.Daily && tSchedule.CoverageType != CoverageType.Weekly)
                        return true;
                }
            }

            if (m_oElevatorAutoUnlockSchedules != null)
            {
                foreach (Guid oScheduleId in m_oElevatorAutoUnlockSchedules.PositiveScheduleGuids)
                {
                    var schedule = proxy.EntityManager.GetEntity<IBOSchedule>(oScheduleId);
                    if (schedule != null && schedule.ScheduleType == ScheduleType.ControllerCoverageSchedule)
                    {
                        var tSchedule = schedule as TBOSchedule;
                        if (tSchedule.CoverageType != CoverageType.Daily && tSchedule.CoverageType != CoverageType.Weekly)
                            return true;
                    }
                }
                foreach (Guid oScheduleId in m_oElevatorAutoUnlockSchedules.NegativeScheduleGuids)
                {
                    var schedule = proxy.EntityManager.GetEntity<IBOSchedule>(oScheduleId);
                    if (schedule != null && schedule.ScheduleType == ScheduleType.ControllerCoverageSchedule)
                    {
                        var tSchedule = schedule as TBOSchedule;
                        if (tSchedule.CoverageType != CoverageType.Daily && tSchedule.CoverageType != CoverageType.Weekly)
                            return true;
                    }
                }
            }

            if (m_autoUnlockOverride != null)
                return true;

            return false;
        }

        /// <summary>
        /// True as soon as any span ends after utcNow; an empty collection gives false.
        /// </summary>
        bool WillBeInCoverageInTheFuture(System.Collections.ObjectModel.Collection<DateSpan> colDateSpans, DateTime utcNow)
        {
            foreach (var span in colDateSpans)
            {
                if (span.EndDate > utcNow)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Buckets the sorted spans by the number of whole days between their start date and
        /// utcNow's date; for example a span starting two days from today goes in bucket 2. Spans
        /// starting before today are skipped, the first one starting nUpperValue or more days ahead
        /// ends the scan, and days with no spans stay null.
        /// </summary>
        System.Collections.ObjectModel.Collection<DateSpan>[] SplitFlattenIntoWeekly(System.Collections.ObjectModel.Collection<DateSpan> colDateSpans, DateTime dtUtcNow, int nUpperValue)
        {
            var retVal = new System.Collections.ObjectModel.Collection<DateSpan>[nUpperValue];

            var oNowDate = dtUtcNow.Date;
            var oWeekLater = dtUtcNow.Date + new TimeSpan(nUpperValue, 0, 0, 0);

            foreach (var oDateSpan in colDateSpans)
            {
                var dtStartDate = oDateSpan.StartDate.Date;

                if (dtStartDate.CompareTo(oNowDate) < 0)
                    continue;
                if (dtStartDate.CompareTo(oWeekLater) >= 0)
                    break;

                var nDayBetweenSpan = dtStartDate.Subtract(oNowDate);
                var n = nDayBetweenSpan.Days;
                var oCurrentColDateSpan = retVal[n];
                if (oCurrentColDateSpan == null)
                {
                    oCurrentColDateSpan = new System.Collections.ObjectModel.Collection<DateSpan>();
                    retVal[n] = oCurrentColDateSpan;
                }
                oCurrentColDateSpan.Add(oDateSpan);
            }

            return retVal;
        }

        /// <summary>
        /// Valid if any door of the unit has an event-to-action whose schedule is this
        /// description's single normal schedule.
        /// </summary>
        bool StillValidOnDoorEvent2Actions(IDatastoreProxy proxy, IBOAccessControlUnit unit)
        {
            var doors = unit.Doors;
            if (doors != null)
            {
                foreach (var doorGuid in doors)
                {
                    var door = proxy.EntityManager.GetEntity<IBODoor>(doorGuid);
                    if (door != null && StillValidOnEventToAction(door))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Valid if any door of the unit, rebuilt as a description owned by door unlock schedules,
        /// compares equal to this one.
        /// </summary>
        bool StillValidOnDoorUnlockSchedules(IDatastoreProxy proxy, IBOAccessControlUnit boUnit)
        {
            var doors = boUnit.Doors;
            if (doors != null)
            {
                foreach (var doorGuid in doors)
                {
                    var door = proxy.EntityManager.GetEntity<IBODoor>(doorGuid);
                    if (door != null && StillValidOnDoorAutoUnlock(door))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks each elevator's floor children and is valid if any floor's unlocking schedules
        /// rebuild to an equal description.
        /// </summary>
        bool StillValidOnElevatorsFreeAccess(IDatastoreProxy proxy, IBOAccessControlUnit boUnit)
        {
            var elevatorList = boUnit.Elevators;
            if (elevatorList != null)
            {
                foreach (var lElevatorGuid in elevatorList)
                {
                    var boElevator = proxy.EntityManager.GetEntity<IBOElevator>(lElevatorGuid);
                    if (boElevator != null)
                    {
                        var floorList = boElevator.Children;
                        if (floorList != null)
                        {
                            foreach (var floorGuid in floorList)
                            {
                                var boAccessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(floorGuid);
                                if (boAccessPoint != null && boAccessPoint.AccessPointType == AccessPointType.Floor)
                                {
                                    if (StillValidOnElevatorsFloorFreeAccess(proxy, boAccessPoint))
                                        return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a temporary description from the floor's unlocking schedules and their
        /// exceptions, all registered non-negated with the elevator owner; because Equals also
        /// compares owners, only a description owned that way can match.
        /// </summary>
        bool StillValidOnElevatorsFloorFreeAccess(IDatastoreProxy proxy, IBOAccessPoint boAccessPoint)
        {
            var tempSchedule = new ScheduleDescriptions();
            tempSchedule.Owner = ScheduleOwner.ElevatorUnlockSchedule;

            foreach (var schedule in boAccessPoint.UnlockingCoverages)
            {
                tempSchedule.RegisterSchedule(schedule, false, false);
            }

            foreach (var schedule in boAccessPoint.UnlockingExceptionsCoverages)
            {
                tempSchedule.RegisterSchedule(schedule, true, false);
            }

            return Equals(tempSchedule);
        }

        /// <summary>
        /// A zone keeps the description valid through either its arming schedule or its
        /// event-to-action entries.
        /// </summary>
        bool StillValidOnZones(IDatastoreProxy proxy, IBOAccessControlUnit boUnit)
        {
            var zonesList = boUnit.Zones;
            if (zonesList != null)
            {
                foreach (var zoneGuid in zonesList)
                {
                    var vertXZone = proxy.EntityManager.GetEntity<IBOZone>(zoneGuid);
                    if (vertXZone != null)
                    {
                        if (StillValidOnZoneArmingSchedule(vertXZone))
                            return true;

                        if (StillValidOnEventToAction(vertXZone))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches only a description made of non-negated normal schedules and nothing else; only
        /// its first normal is compared with the zone's first schedule.
        /// </summary>
        bool StillValidOnZoneArmingSchedule(IBOZone boZone)
        {
            if (!m_lstNormal.Any() ||
                m_autoUnlockOverride != null ||
                m_oElevatorAutoUnlockSchedules != null ||
                m_lstException.Any())
            {
                return false;
            }
            else if (m_lstNormal.ElementAt(0).IsNegated)
            {
                return false;
            }
            else
            {
                var boZoneSchedules = boZone.Schedules;
                if (boZoneSchedules.Any())
                    return boZoneSchedules.ElementAt(0).Equals(m_lstNormal.ElementAt(0).ScheduleGuid);
                return false;
            }
        }

        /// <summary>
        /// Matches only exactly one normal schedule with no override, no elevator groups and no
        /// exceptions; the negation flag is not looked at.
        /// </summary>
        bool StillValidOnEventToAction(IBOEntity entity)
        {
            if ((m_lstNormal.Count() == 1)
                && (m_autoUnlockOverride == null)
                && (m_oElevatorAutoUnlockSchedules == null)
                && (!m_lstException.Any()))
            {
                var normalCoverage = m_lstNormal.ElementAt(0).ScheduleGuid;
                if (entity.GetEvent2Action(true, out var lstEvent2Action)
                    && lstEvent2Action != null)
                {
                    foreach (var oEvent2ActionList in lstEvent2Action)
                    {
                        if (oEvent2ActionList.Action.Schedule.Equals(normalCoverage))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Doors are checked only when there are no elevator groups. For each door the rules from
        /// both sides and their parent areas must cover every schedule; for each elevator the floor
        /// rules and the floors' free access schedules are checked together.
        /// </summary>
        bool StillValidOnAccessRules(IDatastoreProxy proxy, IBOAccessControlUnit boUnit)
        {
            if (ElevatorAutoUnlockSchedules == null)
            {
                var doors = boUnit.Doors;
                if (doors != null)
                {
                    foreach (var doorGuid in doors)
                    {
                        var door = proxy.EntityManager.GetEntity<IBODoor>(doorGuid);

                        if (door != null)
                        {
                            var listAccessRules = new HashSet<Guid>();
                            FetchAccessRulesRecursiveWithAreas(proxy, door, listAccessRules);
                            if (StillValidOnDoorAccessRules(proxy, listAccessRules))
                                return true;
                        }
                    }
                }
            }

            var elevatorList = boUnit.Elevators;
            if (elevatorList != null)
            {
                foreach (var elevatorGuid in elevatorList)
                {
                    var boElevator = proxy.EntityManager.GetEntity<IBOElevator>(elevatorGuid);
                    if (boElevator != null)
                    {
                        //in=>access rules
                        //ins=>access rules that not already satisfied, thus the ins
                        //extinl=>access rules that already satisfied
                        var insAccessRules = new HashSet<Guid>();
                        var extinlAccessRules = new HashSet<Guid>();
                        //Unlocking
                        var unlockingScheduleGuides = new HashSet<Guid>();
                        //unlockingExceptionScheduleGuides Exceptions of Unlocking
                        var unlockingExceptionScheduleGuides = new HashSet<Guid>();

                        FetchAccessRulesRecursiveWithAreas(proxy, boElevator, insAccessRules);
                        FetchElevatorFreeAccessSchedules(proxy, boElevator, unlockingScheduleGuides, unlockingExceptionScheduleGuides);

                        if (StillValidOnElevatorAccessRules(proxy, insAccessRules, unlockingScheduleGuides, unlockingExceptionScheduleGuides))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Valid when every normal and exception guid of this description is a schedule of one of
        /// the collected rules; for example schedules {A, B} against rule schedules {A, B, C} pass,
        /// while {A, D} fails.
        /// </summary>
        bool StillValidOnDoorAccessRules(IDatastoreProxy proxy, HashSet<Guid> setAccessRules)
        {
            var schedules = new HashSet<Guid>();
            FetchAccessRuleSchedules(proxy, setAccessRules, schedules);

            var neededRules = new HashSet<Guid>();

            if (m_lstNormal != null)
            {
                foreach (var schedule in m_lstNormal) { neededRules.Add(schedule.ScheduleGuid); }
            }

            if (m_lstException != null)
            {
                foreach (var schedule in m_lstException) { neededRules.Add(schedule.ScheduleGuid); }
            }

            return !neededRules.Except(schedules).Any();
        }

        /// <summary>
        /// The access-rule check comes first; then the positive elevator schedules must all be
        /// among the floors' free access schedules and the negative ones among their exceptions.
        /// Without elevator groups, valid only when no free access schedule was collected.
        /// </summary>
        bool StillValidOnElevatorAccessRules(IDatastoreProxy proxy, HashSet<Guid> setAccessRules,
            HashSet<Guid> setFreeAccessSchedules, HashSet<Guid> setExceptionToFreeAccessSchedules)
        {
            //Validate the lockdown coverage only
            if (StillValidOnDoorAccessRules(proxy, setAccessRules))
            {
                if (ElevatorAutoUnlockSchedules != null)
                {
                    if (!ElevatorAutoUnlockSchedules.PositiveScheduleGuids.Except(setFreeAccessSchedules).Any() &&
                        !ElevatorAutoUnlockSchedules.NegativeScheduleGuids.Except(setExceptionToFreeAccessSchedules).Any())
                    {
                        return true;
                    }
                }
                else if (!setFreeAccessSchedules.Any())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A description holding only the negated Always schedule, with no exceptions, is accepted
        /// at once; otherwise every reader on the unit's doors and every elevator cabin reader is
        /// compared.
        /// </summary>
        bool StillValidOnCardAndKeypadReaders(IDatastoreProxy proxy, IBOAccessControlUnit boUnit)
        {
            if (!m_lstException.Any() && m_lstNormal.Count() == 1 && m_lstNormal.ElementAt(0).IsNegated)
            {
                var sd = m_lstNormal.ElementAt(0).ScheduleGuid;
                if (sd.Equals(Guids.AlwaysSchedule))
                    return true;
            }

            var doors = boUnit.Doors;
            if (doors != null)
            {
                foreach (var lDoorGuid in doors)
                {
                    var boDoor = proxy.EntityManager.GetEntity<IBODoor>(lDoorGuid);
                    if (boDoor != null)
                    {
                        foreach (var oDeviceItf in boDoor.Readers)
                        {
                            if (oDeviceItf.DeviceType == DeviceType.Reader
                                && StillValidOnCardAndKeypad(oDeviceItf))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            var elevatorList = boUnit.Elevators;
            if (elevatorList != null)
            {
                foreach (var lElevatorGuid in elevatorList)
                {
                    var boElevator = proxy.EntityManager.GetEntity<IBOElevator>(lElevatorGuid);
                    if (boElevator != null)
                    {
                        var boCabin = boElevator.FetchCabinReader();
                        if (boCabin != null)
                        {
                            var cabinGuid = boCabin.Device;
                            var boCabinReader = proxy.EntityManager.GetEntity<IBODevice>(cabinGuid);
                            if (boCabinReader != null && StillValidOnCardAndKeypad(boCabinReader))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds what the door would produce now: its override and its unlocking schedules and
        /// exceptions under the door unlock owner.
        /// </summary>
        bool StillValidOnDoorAutoUnlock(IBODoor boDoor)
        {
            var tempDescription = new ScheduleDescriptions();
            tempDescription.Owner = ScheduleOwner.DoorUnlockSchedule;
            tempDescription.AutoUnlockOverride = boDoor.AutoUnlockOverride;
            foreach (var schedule in boDoor.UnlockingCoverages)
            {
                tempDescription.RegisterSchedule(schedule, false, false);
            }

            foreach (var schedule in boDoor.UnlockingExceptionsCoverages)
            {
                tempDescription.RegisterSchedule(schedule, true, false);
            }

            return Equals(tempDescription);
        }

        /// <summary>
        /// A reader in card-and-keypad mode gives its keypad schedule negated; any other mode gives
        /// the Always schedule negated.
        /// </summary>
        bool StillValidOnCardAndKeypad(IBODevice boReader)
        {
            var tempDescription = new ScheduleDescriptions();
            tempDescription.Owner = ScheduleOwner.CardAndKeyPad;

            tempDescription.RegisterSchedule(boReader.ReaderMode == DeviceReaderMode.CardKeypad ? boReader.CardKeypadCoverage : Guids.AlwaysSchedule, false, true);

            return Equals(tempDescription);
        }

        /// <summary>
        /// Collects nothing unless both door sides exist; each side is then walked as an access
        /// point.
        /// </summary>
        void FetchAccessRulesRecursiveWithAreas(IDatastoreProxy proxy, IBODoor boDoor, ICollection<Guid> outAccessRules)
        {
            boDoor.FetchDoorSides(out var doorSide1, out var doorSide2);
            if (doorSide1 != null && doorSide2 != null)
            {
                FetchAccessRulesRecursiveWithAreas(proxy, doorSide1, outAccessRules);
                FetchAccessRulesRecursiveWithAreas(proxy, doorSide2, outAccessRules);
            }
        }

        void FetchAccessRulesRecursiveWithAreas(IDatastoreProxy proxy, IBOElevator boElevator, ICollection<Guid> outAccessRules)
        {
            var floors = boElevator.Children;
            if (floors != null)
            {
                foreach (var floorGuid in floors)
                {
                    var boFloor = proxy.EntityManager.GetEntity<IBOAccessPoint>(floorGuid);
                    if (boFloor != null && boFloor.AccessPointType == AccessPointType.Floor)
                    {
                        FetchAccessRulesRecursiveWithAreas(proxy, boFloor, outAccessRules);
                    }
                }
            }
        }

        /// <summary>
        /// Only doors, floors and parking lifts add their rules, and recursion continues upward
        /// through parents of those types only; duplicate rules collapse when the caller passes a
        /// set.
        /// </summary>
        void FetchAccessRulesRecursiveWithAreas(IDatastoreProxy proxy, IBOAccessPoint accessPoint, ICollection<Guid> outAccessRules)
        {
            if (accessPoint.AccessPointType == AccessPointType.Door ||
                accessPoint.AccessPointType == AccessPointType.Floor ||
                accessPoint.AccessPointType == AccessPointType.ParkingLift)
            {
                var connectedAccessRules = accessPoint.AccessPointRule;
                if (connectedAccessRules != null)
                {
                    foreach (var accessRule in connectedAccessRules)
                    {
                        outAccessRules.Add(accessRule);
                    }
                }

                var parents = accessPoint.Parents;
                if (parents != null)
                {
                    foreach (var parentGuid in parents)
                    {
                        var parentAp = proxy.EntityManager.GetEntity<IBOAccessPoint>(parentGuid);
                        if (parentAp != null)
                        {
                            FetchAccessRulesRecursiveWithAreas(proxy, parentAp, outAccessRules);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the children and schedule lists before iterating. After each child, if no free
        /// access schedule has been found yet, the Always schedule is added, and also as an
        /// exception when none was found either.
        /// </summary>
        void FetchElevatorFreeAccessSchedules(IDatastoreProxy proxy, IBOElevator boElevator, ICollection<Guid> outFreeAccessSchedules, ICollection<Guid> outExceptionToFreeAccessSchedules)
        {
            var floors = new List<Guid>(boElevator.Children);
            foreach (var floorGuid in floors)
            {
                var boAccessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(floorGuid);
                if (boAccessPoint != null && boAccessPoint.AccessPointType == AccessPointType.Floor)
                {
                    foreach (var schedule in new List<Guid>(boAccessPoint.UnlockingCoverages))
                    {
                        outFreeAccessSchedules.Add(schedule);
                    }

                    foreach (var schedule in new List<Guid>(boAccessPoint.UnlockingExceptionsCoverages))
                    {
                        outExceptionToFreeAccessSchedules.Add(schedule);
                    }
                }

                if (!outFreeAccessSchedules.Any())
                {
                    outFreeAccessSchedules.Add(Guids.AlwaysSchedule);

                    if (!outExceptionToFreeAccessSchedules.Any())
                        outExceptionToFreeAccessSchedules.Add(Guids.AlwaysSchedule);
                }
            }
        }

        /// <summary>
        /// Rules missing from the datastore are skipped; each found rule adds its single schedule.
        /// </summary>
        void FetchAccessRuleSchedules(IDatastoreProxy proxy, IEnumerable<Guid> listAccessRules, ICollection<Guid> outAccessRuleSchedules)
        {
            foreach (var accessRuleGuid in listAccessRules)
            {
                var accessRule = proxy.EntityManager.GetEntity<IBOAccessPointRule>(accessRuleGuid);
                if (accessRule != null)
                {
                    outAccessRuleSchedules.Add(accessRule.Schedule);
                }
            }
        }
        #endregion
    }
}
