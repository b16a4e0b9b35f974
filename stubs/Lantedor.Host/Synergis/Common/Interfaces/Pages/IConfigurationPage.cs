// Stand-in for the host workspace's configuration page contract (a page that edits entities).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface IConfigurationPage
    {
        bool IsEntitySupported(IBOEntity entity);
    }
}
