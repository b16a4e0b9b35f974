// Stand-in for the host platform's dashboard task page (the page a dashboard is shown and edited in).
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IDashboardPage
    {
        /// <summary>The page's title.</summary>
        string Name { get; set; }

        /// <summary>The saved task the dashboard is stored in.</summary>
        Guid UserTask { get; set; }

        /// <summary>Whether the user may modify the dashboard's task.</summary>
        bool ModifyTaskPrivilegeGranted { get; }
    }
}
