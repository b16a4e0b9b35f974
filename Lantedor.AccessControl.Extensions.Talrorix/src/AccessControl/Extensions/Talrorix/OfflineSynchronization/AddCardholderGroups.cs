/*
 * Wraps a cardholder scanner so that its group list also holds a fixed set of extra groups; every
 * other question goes straight to the wrapped scanner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>A cardholder scanner whose groups are those of the scanner it wraps plus the given ones (each once).</summary>
    public sealed class AddCardholderGroups : ICardholderAndCardholderGroupScanner
    {
        private readonly ICardholderAndCardholderGroupScanner m_inner;
        private readonly IReadOnlyList<CardholderGroup> m_extra;

        public AddCardholderGroups(ICardholderAndCardholderGroupScanner inner, IEnumerable<CardholderGroup> extraGroups)
        {
            m_inner = inner;
            m_extra = extraGroups.ToList();
        }

        public IEnumerable<CardholderGroup> GetCardholderGroups()
            => m_inner.GetCardholderGroups().Concat(m_extra).GroupBy(g => g.EntityGuid).Select(g => g.First()).ToList();

        public IEnumerable<Cardholder> GetCardholders() => m_inner.GetCardholders();

        public IEnumerable<CardholderGroup> GetSpecificCardholderGroups(IEnumerable<Guid> extraGroupsToScan) => m_inner.GetSpecificCardholderGroups(extraGroupsToScan);

        public IEnumerable<Guid> GetAntipassbackFreebies() => m_inner.GetAntipassbackFreebies();
    }
}
