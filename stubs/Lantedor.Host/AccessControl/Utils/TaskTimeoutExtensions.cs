// Stand-in for the host platform's time-limit extensions of tasks (see Helpers.WithTimeout).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Utils
{
    public static class TaskTimeoutExtensions
    {
        public static Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout, string what) => Helpers.WithTimeout(task, timeout, what);

        public static Task WithTimeout(this Task task, TimeSpan timeout, string what) => Helpers.WithTimeout(task, timeout, what);

        public static Task WithTimeout(this Task task, TimeSpan timeout, CancellationToken cancellationToken, string what)
            => Helpers.WithTimeout(task, timeout, cancellationToken, what);
    }
}
