using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the zones the unit holds.
    /// </summary>
    public interface IZoneScanner
    {
        IEnumerable<Zone> GetZonesToSync();
    }
}
