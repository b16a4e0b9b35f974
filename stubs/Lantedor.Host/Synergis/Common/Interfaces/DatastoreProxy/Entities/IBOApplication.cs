// Stand-in for the host platform's client application business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOApplication : IBOEntity
    {
        string MachineName { get; }

        /// <summary>The user logged on in the application (empty when none).</summary>
        Guid LoggedUser { get; }

        IList<Guid> Monitors { get; }

        string ApplicationVersion { get; }

        ApplicationType AppType { get; }

        /// <summary>The user last logged on in the application (empty when none).</summary>
        Guid LastLoggedUser { get; }
    }
}
