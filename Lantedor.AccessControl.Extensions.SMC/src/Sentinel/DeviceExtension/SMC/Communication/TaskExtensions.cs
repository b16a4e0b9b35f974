/*
 * Adds extension methods that attach cancellation to a task only when a token is supplied.
 */
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication {
    internal static class TaskExtensions {
        public static Task<T> WithMaybeCancellationToken<T>(
            this Task<T> task,
            CancellationToken? cancellationToken
        ) {
            // A null token returns the same task object unchanged, so callers can pass an optional
            // token without branching.
            if (cancellationToken.HasValue) {
                return TaskEx.WithCancellation<T>(task, cancellationToken.Value);
            }
            return task;
        }

        /// <summary>
        /// Mirrors the generic overload for tasks that return no result.
        /// </summary>
        public static Task WithMaybeCancellationToken(
            this Task task,
            CancellationToken? cancellationToken
        ) {
            if (cancellationToken.HasValue) {
                return TaskEx.WithCancellation(task, cancellationToken.Value);
            }
            return task;
        }
    }
}
