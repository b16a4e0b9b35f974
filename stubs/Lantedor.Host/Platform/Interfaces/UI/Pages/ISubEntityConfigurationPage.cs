// Stand-in for the host SDK's configuration page that can show one sub-entity of its entity (e.g. an agent of a role).
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Interfaces.UI.Pages
{
    public interface ISubEntityConfigurationPage
    {
        IBOEntity SubEntity { get; set; }

        bool IsSubEntitySupported(Guid entityId);
    }
}
