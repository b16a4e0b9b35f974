/*
 * Describes relays that a subclass makes comparable and keyed, and groups them into a list tagged
 * with an elevator access group id. Model.RegisterRelayGroup builds a candidate with Build, finds
 * an existing match through List.IndexOf, which calls the order-insensitive Equals here, and
 * reuses that match instead of adding a new group.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    public abstract class RelayInfo : IComparable
    {
        public abstract string Key { get; }

        public abstract int CompareTo(object obj);
    }

    public sealed class RelayInfoCollection : List<RelayInfo>
    {
        /// <summary>
        /// Cleared by the first set of ElevatorAccessGroupId; any later set throws. The id given to
        /// the constructor does not count as a set.
        /// </summary>
        private bool m_fCanReassignNewId = true;

        /// <summary>
        /// Needed to validate when we change the relay group
        /// </summary>
        private byte m_nElevatorAccessGroupId;

        private RelayInfoCollection(IEnumerable<RelayInfo> lstRelays, byte groupId)
        {
            m_nElevatorAccessGroupId = groupId;
            AddRange(lstRelays);
        }

        public bool CanReassignNewId
        {
            get { return m_fCanReassignNewId; }
        }

        public byte ElevatorAccessGroupId
        {
            get { return m_nElevatorAccessGroupId; }
            set
            {
                if (m_fCanReassignNewId)
                {
                    m_nElevatorAccessGroupId = value;
                    m_fCanReassignNewId = false;
                }
                else
                    throw new NotSupportedException("Should not change the id of an elevator group more than once");
            }
        }

        /// <summary>
        /// Returns null both for a null sequence and for one with no relays, so callers get either
        /// null or a non-empty group; Model.RegisterRelayGroup passes that null straight back.
        /// </summary>
        public static RelayInfoCollection Build(IEnumerable<RelayInfo> lstRelays, byte groupId)
        {
            RelayInfoCollection relayInfoCollection = null;

            if (lstRelays != null)
            {
                relayInfoCollection = new RelayInfoCollection(lstRelays, groupId);
                if (relayInfoCollection.Count == 0)
                    relayInfoCollection = null;
            }

            return relayInfoCollection;
        }

        public override bool Equals(object obj)
        {
            var relayInfoCollection = obj as RelayInfoCollection;
            if (relayInfoCollection == null)
                return false;
            else
            {
                if (relayInfoCollection.Count != Count)
                    return false;

                // Both lists are sorted in place with RelayInfo.CompareTo so the same relays given
                // in different orders match position by position; calling Equals therefore
                // reorders both collections.
                relayInfoCollection.Sort();
                Sort();
                for (int i = 0; i < Count; i++)
                {
                    if (!relayInfoCollection[i].Equals(this[i]))
                        return false;
                }
                return true;
            }
        }
    }
}
