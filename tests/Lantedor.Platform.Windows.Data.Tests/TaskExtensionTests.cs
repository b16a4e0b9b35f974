/*
 * Tests task extensions two ways: loading two builder types into a workspace's task loader and
 * then unloading one, and building a small task tree to check which nodes count as tasks.
 * SampleTask is a minimal concrete TaskExtension whose task-type list comes from its constructor,
 * so a node built with no types can serve as a category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.Modules.Loaders;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Tasks;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class TaskExtensionTests
    {
        private sealed class SampleTask : TaskExtension
        {
            private readonly List<Guid> m_taskTypes;

            public SampleTask(params Guid[] taskTypes)
            {
                Id = Guid.NewGuid();
                // Copies the params array into the list that TaskTypes returns; with no arguments
                // that list is empty.
                m_taskTypes = taskTypes.ToList();
            }

            public override bool CanExecute => true;
            public override bool IsValid => true;
            public override List<Guid> TaskTypes => m_taskTypes;
            public override bool Execute(string name) => true;
        }

        private sealed class FirstBuilder : ITaskExtensionBuilder
        {
            /// <summary>
            /// Each builder yields exactly one new task, which is what the unload test counts.
            /// </summary>
            public IEnumerable<ITaskExtension> Build() => new[] { new SampleTask() };
        }

        private sealed class SecondBuilder : ITaskExtensionBuilder
        {
            public IEnumerable<ITaskExtension> Build() => new[] { new SampleTask() };
        }

        [Fact]
        public void UnloadingOneBuilderKeepsTheTasksOfTheOthers()
        {
            var workspace = new HostWorkspace(ApplicationType.ConfigTool);
            var loader = new TaskExtensionBuildersLoader(workspace);
            loader.Load(new[] { typeof(FirstBuilder), typeof(SecondBuilder) });

            Assert.True(loader.Unload(new[] { typeof(FirstBuilder) }));
            // After FirstBuilder is unloaded, only the task from SecondBuilder is left under the
            // workspace.
            Assert.Single(workspace.TaskExtensions.Children);
        }

        [Fact]
        public void AllTasksOfATreeLeaveItsCategoriesOut()
        {
            var root = new SampleTask();
            var category = new SampleTask();
            var task = new SampleTask(Guid.NewGuid());
            var nested = new SampleTask(Guid.NewGuid());
            root.Add(category);
            root.Add(task);
            category.Add(nested);

            // category was built with no task types and holds a child.
            Assert.True(category.IsCategory);
            // nested comes before task because category, its parent, was added to root first; root
            // and category themselves are left out.
            Assert.Equal(new[] { nested.Id, task.Id }, root.GetAllTasks().Select(t => t.Id));
        }
    }
}
