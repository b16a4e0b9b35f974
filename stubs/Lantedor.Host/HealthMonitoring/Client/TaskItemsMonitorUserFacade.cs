// Stand-in for the host platform's Lantedor.HealthMonitoring.Client.TaskItemsMonitorUserFacade (what the user sees of running database tasks).
using System;

namespace Lantedor.HealthMonitoring.Client
{
    public class TaskItemsMonitorUserFacade
    {
    }
}
