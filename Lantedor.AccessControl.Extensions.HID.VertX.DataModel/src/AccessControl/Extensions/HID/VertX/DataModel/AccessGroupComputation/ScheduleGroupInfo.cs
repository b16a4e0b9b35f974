/*
 * Holds a set of schedule references split into positive and negative lists, plus an optional
 * nested group for elevator auto-unlock, and reduces them to a string Key used for equality,
 * hashing and deduplication. Model.RegisterScheduleGroup stores groups by this Key, so groups
 * built from the same schedules collapse into one entry, and Model.RegisterElevator fills one
 * group with an elevator's unlocking schedules as positive and its exception schedules as
 * negative. ScheduleInfo supplies the per-schedule identity: its signed hash drives both the key
 * text and the sort order applied before the key is built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml.Serialization;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    /// <summary>
    /// Access group collections contain a vector of schedule infos, sorted by schedule guid,
    /// to allow comparison of equality. 
    /// </summary>
    [Serializable]
    [XmlRoot("ScheduleGroupInfo")]
    public sealed class ScheduleGroupInfo
    {
        /// <summary>
        /// A public parameterless constructor is required by XmlSerializer.
        /// </summary>
        public ScheduleGroupInfo() {}
        
        private uint m_nUniqueId;
        private string m_sKey;

        /// <summary>
        /// True whenever there is no positive schedule, even if the negative list is empty too;
        /// Model.ScheduleGroups leaves such groups out.
        /// </summary>
        [XmlIgnore]
        public bool IsAllNegative
        {
            get { return m_lstPositiveScheduleInfo.Count == 0; }
        }

        /// <summary>
        /// Setting the nested group clears the cached key, since the nested group's Key is appended
        /// to this one.
        /// </summary>
        [XmlElement("ElevatorAutoUnlockInfo")]
        public ScheduleGroupInfo ElevatorAutoUnlockInfo {
            get {
                return m_oElevatorScheduleInfo;
            }
            set {
                m_oElevatorScheduleInfo = value;
                m_sKey = null;
            }
        }

        [XmlIgnore]
        public string Key
        {
            // Computed lazily and cached; AddSchedule and the ElevatorAutoUnlockInfo setter reset
            // the cache so the next read rebuilds it.
            get { return m_sKey ?? (m_sKey = ComputeKey()); }
        }

        [XmlIgnore]
        public IEnumerable<Guid> NegativeScheduleGuids
        {
            get { foreach (ScheduleInfo t in m_lstNegativeScheduleInfo) yield return t.EntityGuid; }
        }

        [XmlIgnore]
        public IEnumerable<Guid> PositiveScheduleGuids
        {
            get { foreach (ScheduleInfo t in m_lstPositiveScheduleInfo) yield return t.EntityGuid; }
        }

        [XmlElement("UniqueId")]
        public uint UniqueId
        {
            get { return m_nUniqueId; }
            set { m_nUniqueId = value; }
        }

        [XmlElement("NegativeScheduleInfo")]
        public ScheduleInfo [] NegativeScheduleInfo
        {
            // Returns a fresh array, so changing it does not alter the group.
            get
            {
                var retVal = new ScheduleInfo[m_lstNegativeScheduleInfo.Count];
                m_lstNegativeScheduleInfo.CopyTo(retVal);
                return retVal;
            }
            set
            {
                // A null assignment keeps the current list instead of clearing it.
                if (value != null)
                    m_lstNegativeScheduleInfo = new List<ScheduleInfo>(value);
            }
        }

        [XmlElement("PositiveScheduleInfo")]
        public ScheduleInfo [] PositiveScheduleInfo
        {
            get
            {
                var retVal = new ScheduleInfo[m_lstPositiveScheduleInfo.Count];
                m_lstPositiveScheduleInfo.CopyTo(retVal);
                return retVal;
            }
            set
            {
                if (value != null)
                    m_lstPositiveScheduleInfo = new List<ScheduleInfo>(value);
            }
        }

        private List<ScheduleInfo> m_lstNegativeScheduleInfo = new List<ScheduleInfo>();
        private List<ScheduleInfo> m_lstPositiveScheduleInfo = new List<ScheduleInfo>();
        private ScheduleGroupInfo m_oElevatorScheduleInfo;

        /// <summary>
        /// Matches on list sizes and Key, then requires the nested elevator groups to be both null
        /// or equal by this same method.
        /// </summary>
        public override bool Equals(object obj)
        {
            var secondScheduleGroupInfo = obj as ScheduleGroupInfo;
            return secondScheduleGroupInfo != null
                   && secondScheduleGroupInfo.m_lstPositiveScheduleInfo.Count == m_lstPositiveScheduleInfo.Count
                   && secondScheduleGroupInfo.m_lstNegativeScheduleInfo.Count == m_lstNegativeScheduleInfo.Count
                   && secondScheduleGroupInfo.Key.Equals(Key)
                   && ((m_oElevatorScheduleInfo == null && secondScheduleGroupInfo.m_oElevatorScheduleInfo == null)
                       || (m_oElevatorScheduleInfo != null && m_oElevatorScheduleInfo.Equals(secondScheduleGroupInfo.m_oElevatorScheduleInfo)));
        }

        /// <summary>
        /// The hash is taken from Key, so groups that are equal by Key also get equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public void AddSchedule(ScheduleInfo oSchedule)
        {
            // Positive and negative schedules go to separate lists; a duplicate with the same guid
            // and sign is ignored and leaves the cached key as is.
            List<ScheduleInfo> dest = oSchedule.IsPositiveRule ? m_lstPositiveScheduleInfo : m_lstNegativeScheduleInfo;
            if (dest.Contains(oSchedule))
                return;

            // Insertion keeps the list ordered by guid: the new entry goes before the first entry
            // whose guid is greater, or at the end. With guids A < C already present, adding B
            // inserts it at index 1.
            for (int i = 0; i < dest.Count; i++)
            {
                int differenceValue = dest[i].EntityGuid.CompareTo(oSchedule.EntityGuid);
                if (differenceValue == 0)
                    return;
                
                if (differenceValue > 0)
                {
                    m_sKey = null;
                    dest.Insert(i, oSchedule);
                    return;
                }
            }

            m_sKey = null;
            dest.Add(oSchedule);
        }

        /// <summary>
        /// Computes a key from sorted list of schedules to provide a comparison mechanism.
        /// </summary>
        /// <returns></returns>
        private string ComputeKey()
        {
            var oStringBuilder = new StringBuilder();

            // Sorting uses ScheduleInfo.CompareTo, which orders by the signed hash rather than by
            // guid, so equal sets give the same text however they were added.
            m_lstPositiveScheduleInfo.Sort();
            m_lstNegativeScheduleInfo.Sort();

            // Sorted schedules will yield the same key for collections containing the same schedules.
            foreach (ScheduleInfo oScheduleInfo in m_lstPositiveScheduleInfo)
            {
                oStringBuilder.Append(oScheduleInfo.GetHashCode());
                oStringBuilder.Append("|");
            }
            // The extra separator marks where positives end: two positives hashing to 5 and 9 with
            // no negatives and no nested group give "5|9||null".
            oStringBuilder.Append("|");
            foreach (ScheduleInfo oScheduleInfo in m_lstNegativeScheduleInfo)
            {
                oStringBuilder.Append(oScheduleInfo.GetHashCode());
                oStringBuilder.Append("|");
            }

            if (m_oElevatorScheduleInfo == null)
                oStringBuilder.Append("null");
            else
            {
                oStringBuilder.Append(m_oElevatorScheduleInfo.Key);
            }
            
            return oStringBuilder.ToString();
        }

        public ScheduleGroupInfo Clone()
        {
            // Lists are copied but the ScheduleInfo objects in them are shared; the nested
            // elevator group is cloned recursively and the cached key is carried over.
            return new ScheduleGroupInfo
            {
                m_lstNegativeScheduleInfo = new List<ScheduleInfo>(m_lstNegativeScheduleInfo),
                m_lstPositiveScheduleInfo = new List<ScheduleInfo>(m_lstPositiveScheduleInfo),
                m_nUniqueId = m_nUniqueId,
                m_sKey = m_sKey,
                m_oElevatorScheduleInfo = m_oElevatorScheduleInfo == null ? null : m_oElevatorScheduleInfo.Clone()
            };
        }
    }

    [Serializable]
    [XmlRoot("ScheduleGroupInfo")]
    public sealed class ScheduleInfo : IComparable<ScheduleInfo>
    {
        private bool m_fIsPositiveRule;
        private Guid m_guidSchedule;

        [XmlElement("Guid")]
        public Guid EntityGuid
        {
            get { return m_guidSchedule; }
            set { m_guidSchedule = value; }
        }

        [XmlElement("IsPositive")]
        public bool IsPositiveRule
        {
            get { return m_fIsPositiveRule; }
            set { m_fIsPositiveRule = value; }
        }

        /// <summary>
        /// Use this property instead of m_nHashCode, which is only computed on first use.
        ///
        /// This property should only be used internally.
        /// </summary>
        [XmlIgnore]
        private int HashCode
        {
            get
            {
                if (!m_fHashCodeComputed)
                    ComputeHashCode();

                return m_nHashCode;
            }
        }

        private bool m_fHashCodeComputed = false;
        private int m_nHashCode = 0;

        public ScheduleInfo(Guid guidSchedule, bool fIsPositiveRule)
        {
            m_guidSchedule = guidSchedule;
            m_fIsPositiveRule = fIsPositiveRule;
        }

        public ScheduleInfo()
        {
        }

        /// <summary>
        /// The guid's hash is negated for negative rules, so the same schedule in both roles gets
        /// opposite hashes: a guid hashing to 42 yields 42 when positive and -42 when negative. The
        /// result is cached after the first read.
        /// </summary>
        private void ComputeHashCode()
        {
            m_nHashCode = m_guidSchedule.GetHashCode() * (m_fIsPositiveRule ? 1 : -1);
            m_fHashCodeComputed = true;
        }

        /// <summary>
        /// Equal schedules compare as 0 and null sorts first; otherwise the order follows the
        /// signed hash.
        /// </summary>
        public int CompareTo(ScheduleInfo other)
        {
            if (Equals(other))
                return 0;

            if (other == null)
                return 1;

            return HashCode.CompareTo(other.HashCode);
        }

        /// <summary>
        /// Two entries are equal when both the guid and the positive/negative flag match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var schedInfoObj = obj as ScheduleInfo;
            return schedInfoObj != null
                   && schedInfoObj.m_fIsPositiveRule == m_fIsPositiveRule
                   && schedInfoObj.m_guidSchedule.CompareTo(m_guidSchedule) == 0;
        }

        public override int GetHashCode()
        {
            return HashCode;
        }
    }
}
