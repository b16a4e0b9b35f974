using System;
using System.Threading.Tasks;

namespace TelroTo.Business
{
    /// <summary>Task helpers of the business layer.</summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// A task that ends as <paramref name="task"/> does, or faults with TimeoutException when
        /// it has not ended within <paramref name="timeout"/> (the task itself goes on running).
        /// </summary>
        public static async Task WithTimeout(this Task task, TimeSpan timeout)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));
            var finished = await Task.WhenAny(task, Task.Delay(timeout)).ConfigureAwait(false);
            if (finished != task)
            {
                throw new TimeoutException($"The operation did not complete within {timeout}.");
            }
            await task.ConfigureAwait(false);
        }
    }
}
