/*
 * Checks the order in which a CommandHandlerCollection calls the handlers registered for one
 * command id. Handlers for other ids are never called. Evaluation skips handlers that have no
 * evaluate delegate and stops at the first that sets Handled. Execution calls handlers in order
 * until one sets Handled, including handlers that evaluation skipped.
 */
using System;
using System.Collections.Generic;
using Lantedor.Platform.Windows.Data.Tests.Reporting;
using Lantedor.Synergis.Windows.Data.Commands;
using Lantedor.Workspace.Commands;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class CommandHandlerTests
    {
        /// <summary>A plug-in's handlers of one command are asked in turn until one says it handled the command.</summary>
        [Fact]
        public void HandlersOfACommandRunInOrderUntilOneHandlesIt()
        {
            var id = Guid.NewGuid();
            var command = Fake<IWorkspaceCommand>.Of((n, a) => n == "get_Id" ? (object)id : null);
            var calls = new List<string>();
            var handlers = new CommandHandlerCollection();
            // Registered under a different guid, so neither delegate may ever appear in the calls.
            handlers.Add(new CommandHandler(Guid.NewGuid(), (c, e) => calls.Add("other"), (c, e) => calls.Add("other")));
            // No evaluate delegate, so evaluation passes it over, but execution still runs it; it
            // does not set Handled, so execution continues.
            handlers.Add(new CommandHandler(id, null, (c, e) => calls.Add("run 1")));
            // Setting Handled ends both evaluation and execution at this handler.
            handlers.Add(new CommandHandler(id, (c, e) => { calls.Add("ask 2"); e.IsEnabled = e.Handled = true; }, (c, e) => { calls.Add("run 2"); e.Handled = true; }));
            // Never reached, since the handler before it handles both steps.
            handlers.Add(new CommandHandler(id, (c, e) => calls.Add("ask 3"), (c, e) => calls.Add("run 3")));

            var evaluate = new EvaluateCommandEventArgs(null);
            handlers.EvaluateCommand(command, evaluate);
            handlers.ExecuteCommand(command, new ExecuteCommandEventArgs(null));

            Assert.True(evaluate.IsEnabled);
            // Trace: evaluation asks only handler 2; execution runs handler 1, then handler 2,
            // which stops the walk.
            Assert.Equal(new[] { "ask 2", "run 1", "run 2" }, calls);
        }
    }
}
