// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.ICustomConfigPage (a configuration page a plug-in adds to the configuration tool).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomConfigPage
    {
    }
}
