// Stand-in for the host workspace's Lantedor.Workspace.Pages.IPage (a page open in a monitor).
using System;

namespace Lantedor.Workspace.Pages
{
    public interface IPage : Lantedor.Epsilon.Common.Interfaces.Pages.IPage
    {
        /// <summary>What the page shows.</summary>
        System.Windows.UIElement View { get; }

        /// <summary>Whether the page is the one shown on its monitor.</summary>
        bool IsActive { get; }

        /// <summary>Whether the page has been closed.</summary>
        bool IsClosed { get; }
    }
}
