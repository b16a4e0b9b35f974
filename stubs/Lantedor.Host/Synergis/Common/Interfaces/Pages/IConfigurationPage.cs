// Stand-in for the host workspace's configuration page contract (a page that edits entities).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface IConfigurationPage
    {
        bool IsEntitySupported(IBOEntity entity);

        object CurrentTabPage { get; set; }

        System.Collections.IList CustomItems { get; }

        System.Collections.IList NavigationBarItems { get; }

        System.Collections.IEnumerable SelectedItems { get; set; }
    }
}
