// Stand-in for the host platform's task helpers: a task given a time limit fails with a TimeoutException naming what was awaited.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Utils
{
    public static class Helpers
    {
        public static async Task<T> WithTimeout<T>(Task<T> task, TimeSpan timeout, string what)
        {
            await WithTimeout((Task)task, timeout, CancellationToken.None, what).ConfigureAwait(false);
            return await task.ConfigureAwait(false);
        }

        public static Task WithTimeout(Task task, TimeSpan timeout, string what)
            => WithTimeout(task, timeout, CancellationToken.None, what);

        public static async Task WithTimeout(Task task, TimeSpan timeout, CancellationToken cancellationToken, string what)
        {
            using (var delayCancel = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                var delay = Task.Delay(timeout, delayCancel.Token);
                var first = await Task.WhenAny(task, delay).ConfigureAwait(false);
                if (first != task)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    throw new TimeoutException($"Timed out after {timeout} while waiting for {what}");
                }
                delayCancel.Cancel();
            }
            await task.ConfigureAwait(false);
        }
    }
}
