/*
 * Checks that asking to make a private dashboard public leaves the dashboard's private task in
 * place when no public task can be created. A chain of fakes answers by member name: the workspace
 * gives the proxy, and the proxy gives a logged-on login, the entity manager and the current
 * user's guid. The manager gives a user whose layouts hold one private dashboard task. After
 * SetDashboardTask runs, the user's layouts are read back to find the task.
 */
using System;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data.Tests;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>How a dashboard's task is saved when it moves between the private and the public area.</summary>
    public class DashboardHelperTests
    {
        [Fact]
        public void APrivateDashboardStaysWhenItsPublicTaskCannotBeCreated()
        {
            var userGuid = Guid.NewGuid();
            var task = UserTask.Create("Lobby", TaskGuids.Dashboard, Guid.Empty, "<Dashboard />");
            var layouts = new UserLayouts();
            layouts.PrivateTasks.Add(task);
            // The getter serializes the local layouts object on every call, so each read reflects
            // that object's current contents; every other user member answers null.
            var user = Fake<IBOUser>.Of((n, a) => n == "get_XmlLayouts" ? (CompressedStringContainer)layouts.Serialize() : null);
            // No partition is known, so the public task cannot be created.
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_CurrentUser" ? user
                : n == "GetEntity" && a.Length > 0 && a[0] is Guid g && g == userGuid ? user : null);
            var login = Fake<ILoginManager>.Of((n, a) => n == "get_IsLoggedOn" ? (object)true : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_Login" ? login : n == "get_EntityManager" ? manager
                : n == "get_CurrentUserGuid" ? (object)userGuid : null);
            var workspace = Fake<IWorkspace>.Of((n, a) => n == "get_Proxy" ? proxy : null);

            // The returned value is the guid of the task the helper produced, compared below
            // against Guid.Empty.
            var newTask = DashboardHelper.SetDashboardTask(workspace, "Lobby", true, Guid.Empty, task.Guid);

            // Guid.Empty is the result when no public task was made.
            Assert.Equal(Guid.Empty, newTask);
            // The original task must still be among the private tasks after the failed move.
            Assert.Contains(UserLayouts.Deserialize(user.XmlLayouts).PrivateTasks, t => t.Guid == task.Guid);
        }
    }
}
