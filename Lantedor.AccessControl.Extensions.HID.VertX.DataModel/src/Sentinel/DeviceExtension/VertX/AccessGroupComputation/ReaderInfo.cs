/*
 * Holds a reader's id, its access point and whether that point belongs to an elevator. Ordering,
 * equality and hashing all use UniqueId, which is ReaderId times 1000 plus the access point's
 * LogicalOrder: reader 3 with LogicalOrder 2 gives 3002. Equals returns false for anything that is
 * not a ReaderInfo by catching the ArgumentException that CompareTo throws.
 */
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation
{
    public sealed class ReaderInfo : IComparable
    {
        private readonly bool m_fIsElevator;
        private readonly Guid m_guidReader;
        private UInt32 m_nReaderId;
        private readonly IBOAccessPoint m_oAccessPoint;

        public IBOAccessPoint AccessPoint
        {
            get { return m_oAccessPoint; }
        }

        public bool IsElevatorAccessPoint
        {
            get { return m_fIsElevator; }
        }

        public UInt32 ReaderId
        {
            get { return m_nReaderId; }
        }

        public UInt32 UniqueId
        {
            // Ids stay distinct only while LogicalOrder stays below 1000; the product is computed
            // in UInt32 and wraps if it overflows.
            get { return (UInt32)(ReaderId * 1000 + m_oAccessPoint.LogicalOrder); }
        }

        internal ReaderInfo(Guid guidReader, UInt32 nReaderId, IBOAccessPoint boAccessPoint, bool fIsElevator)
        {
            m_guidReader = guidReader;
            m_nReaderId = nReaderId;
            m_oAccessPoint = boAccessPoint;
            m_fIsElevator = fIsElevator;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            if (obj is ReaderInfo)
            {
                var info = obj as ReaderInfo;
                return UniqueId.CompareTo(info.UniqueId);
            }
            throw new ArgumentException("obj is not ReaderInfo");
        }
        #endregion

        public override bool Equals(object obj)
        {
            try
            {
                return CompareTo(obj) == 0;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return UniqueId.GetHashCode();
        }
    }
}
