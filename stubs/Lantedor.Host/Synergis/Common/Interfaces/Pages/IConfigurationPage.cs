// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.IConfigurationPage (a page of the configuration tool).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface IConfigurationPage
    {
    }
}
