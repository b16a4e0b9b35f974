// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.ICustomConfigPage (a configuration page a plug-in adds to the configuration tool).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomConfigPage
    {
        /// <summary>The page's name, shown on its tab.</summary>
        string Name { get; }

        /// <summary>The page's content.</summary>
        System.Windows.UIElement View { get; }

        /// <summary>Whether the page is to be shown.</summary>
        bool IsVisible { get; }
    }
}
