// Stand-in for the host workspace's task type ids. The product's ids are not in this tree: each id here is made from the
// task's name (an MD5 of "TaskGuids.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    public static class TaskGuids
    {
        public static readonly Guid Dashboard = Named("Dashboard");

        public static readonly Guid HealthMonitoringDashboard = Named("HealthMonitoringDashboard");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("TaskGuids." + name)));
            }
        }
    }
}
