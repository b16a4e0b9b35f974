using System.Threading.Tasks;

namespace TelroTo.Modules.Core.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits for the task and gives its result; a failure is thrown as the exception itself, not
        /// wrapped in an AggregateException, for callers that catch the proxy's own exceptions.
        /// </summary>
        public static T WaitResult<T>(this Task<T> task) => task.GetAwaiter().GetResult();

        /// <summary>
        /// Waits for the task; a failure is thrown as the exception itself.
        /// </summary>
        public static void WaitDone(this Task task) => task.GetAwaiter().GetResult();
    }
}
