// Stand-in for the host platform's Lantedor.Platform.Interfaces.UI.Pages.IEntityConfigurationPage (a plug-in's configuration page of an entity).
using System;

namespace Lantedor.Platform.Interfaces.UI.Pages
{
    public interface IEntityConfigurationPage
    {
    }
}
