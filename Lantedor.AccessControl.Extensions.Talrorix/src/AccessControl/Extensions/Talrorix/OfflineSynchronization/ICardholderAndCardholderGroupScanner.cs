using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the cardholders and cardholder groups the unit's access rules grant.
    /// </summary>
    public interface ICardholderAndCardholderGroupScanner
    {
        IEnumerable<CardholderGroup> GetCardholderGroups();

        IEnumerable<Cardholder> GetCardholders();

        /// <summary>The given groups as well, even when no rule of the unit names them.</summary>
        IEnumerable<CardholderGroup> GetSpecificCardholderGroups(IEnumerable<Guid> extraGroupsToScan);

        /// <summary>The cardholders exempt from antipassback.</summary>
        IEnumerable<Guid> GetAntipassbackFreebies();
    }
}
