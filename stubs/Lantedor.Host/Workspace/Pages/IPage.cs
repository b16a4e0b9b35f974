// Stand-in for the host workspace's Lantedor.Workspace.Pages.IPage (a page open in a monitor).
using System;

namespace Lantedor.Workspace.Pages
{
    public interface IPage
    {
        /// <summary>What the page shows.</summary>
        System.Windows.UIElement View { get; }

        /// <summary>Whether the page is the active page of its monitor.</summary>
        bool IsActive { get; }
    }
}
