using System.Collections.Generic;
using TelroTo.Modules.Core.Models;

namespace TelroTo.Modules.Core.Facades
{
    /// <summary>
    /// What the update service knows of this machine, for the modules.
    /// </summary>
    public interface IUpdaterServiceFacade
    {
        /// <summary>The publisher's products installed on this machine.</summary>
        IEnumerable<Product> GetInstalledProducts();
    }
}
