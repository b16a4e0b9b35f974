using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the areas the unit's doors lead into.
    /// </summary>
    public interface IAreaScanner
    {
        IEnumerable<Area> GetAreas();
    }
}
