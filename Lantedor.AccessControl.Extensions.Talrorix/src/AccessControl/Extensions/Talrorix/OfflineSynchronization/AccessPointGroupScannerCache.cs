/*
 * Memoises each of the four scanner answers in its own field, filled from the wrapped scanner on
 * the first call and returned as is afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Scans once: the first call of each question asks the scanner it wraps and keeps the answer for the
    /// rest of the synchronisation.
    /// </summary>
    public sealed class AccessPointGroupScannerCache : IAccessPointGroupScanner
    {
        private readonly IAccessPointGroupScanner m_inner;
        /// <summary>
        /// Null means the question has not been asked yet. ToList never gives null, so an empty
        /// answer is cached too. A call that throws leaves the field null, so the next call tries
        /// again.
        /// </summary>
        private List<Door> m_GetDoors;
        private List<Elevator> m_GetElevators;
        private List<Guid> m_GetAccessPoints;
        private List<Guid> m_GetEntitiesFromCustomFieldValues;

        public AccessPointGroupScannerCache(IAccessPointGroupScanner inner)
        {
            m_inner = inner;
        }

        public IEnumerable<Door> GetDoors() => m_GetDoors ?? (m_GetDoors = m_inner.GetDoors().ToList());
        public IEnumerable<Elevator> GetElevators() => m_GetElevators ?? (m_GetElevators = m_inner.GetElevators().ToList());
        public IEnumerable<Guid> GetAccessPoints() => m_GetAccessPoints ?? (m_GetAccessPoints = m_inner.GetAccessPoints().ToList());
        public IEnumerable<Guid> GetEntitiesFromCustomFieldValues() => m_GetEntitiesFromCustomFieldValues ?? (m_GetEntitiesFromCustomFieldValues = m_inner.GetEntitiesFromCustomFieldValues().ToList());
    }
}
