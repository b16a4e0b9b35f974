/*
 * Reproduces a UI thread that calls UserTaskHelper.GetTasksAtSamePath while its synchronization
 * context never runs posted work. The datastore proxy is mocked so the entity query finishes after
 * a delay and returns one task id. If the helper resumed its awaited query on the captured
 * context, the blocked call would never return. The test passes only if the thread ends within ten
 * seconds and gets back the mocked task at path Reports.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace;
using Moq;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class UserTaskHelperTests
    {
        /// <summary>The UI thread's context while that thread waits in the call: what is posted to it never runs.</summary>
        private sealed class BusyUiContext : SynchronizationContext
        {
            /// <summary>
            /// Drops the callback instead of queuing it, so any continuation posted here is lost.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) { }
        }

        [Fact]
        public void TheUiThreadGetsThePublicTasksAtTheSamePath()
        {
            var id = Guid.NewGuid();
            var task = Mock.Of<IBOUserTask>(t => t.Path == "Reports");
            // DefaultValue.Mock makes Login and EntityManager return mocks that the next lines
            // configure.
            var proxy = new Mock<IDatastoreProxy> { DefaultValue = DefaultValue.Mock };
            proxy.SetupGet(p => p.Login.IsLoggedOn).Returns(true);
            var entities = Mock.Get(proxy.Object.EntityManager);
            entities.Setup(m => m.EntityExist(id, true)).Returns(true);
            entities.Setup(m => m.GetEntity<IBOUserTask>(id)).Returns(task);
            // The 50 ms delay makes the query complete asynchronously, after the caller has
            // started waiting.
            entities.Setup(m => m.EntityQueryAsync(It.IsAny<EntityTypeQuery>()))
                    .Returns(() => Task.Delay(50).ContinueWith(_ => new EntityQueryResult(true, new[] { id })));
            var helper = new UserTaskHelper(new HostWorkspace(ApplicationType.SecurityDesk, proxy.Object));

            IEnumerable<IUserTask> found = null;
            // A background thread, so a hung call cannot keep the test process alive.
            var ui = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new BusyUiContext());
                found = helper.GetTasksAtSamePath(id);
            }) { IsBackground = true };
            ui.Start();

            Assert.True(ui.Join(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { task }, found);
        }
    }
}
