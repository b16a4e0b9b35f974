using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Endpoints.Interfaces
{
    /// <summary>
    /// The configuration page that hosts an endpoint list: the role whose endpoints are shown (its privileges
    /// decide whether they can be edited) and the roles an endpoint can be added to.
    /// </summary>
    public interface IEndpointPage
    {
        /// <summary>The role the page configures.</summary>
        Guid AssociatedRole { get; }

        /// <summary>The roles whose endpoints the page lists.</summary>
        IEnumerable<Guid> MonitoredRoles { get; }
    }
}
