using System;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Event arguments carrying the id of a dashboard
/// </summary>
public class DashboardEventArgs : EventArgs
{
    /// <summary>
    /// Gets the dashboard id
    /// </summary>
    public Guid DashboardId { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DashboardEventArgs" /> class.
    /// </summary>
    /// <param name="dashboardId">Dashboard id.</param>
    public DashboardEventArgs(Guid dashboardId)
    {
        // The id is kept as passed; Guid.Empty is not rejected here, so handlers must cope with
        // it.
        DashboardId = dashboardId;
    }
}
