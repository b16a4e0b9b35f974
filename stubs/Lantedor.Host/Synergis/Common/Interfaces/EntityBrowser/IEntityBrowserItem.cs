// Stand-in for the host platform's item of the entity browser.
using System;

namespace Lantedor.Synergis.Common.Interfaces.EntityBrowser
{
    public interface IEntityBrowserItem
    {
    }
}
