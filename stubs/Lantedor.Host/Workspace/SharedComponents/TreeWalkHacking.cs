// Stand-in for the host workspace's switch that suspends WPF's tree walks while a shared component moves between
// layouts: here it only counts the nested suspensions.
using System.Threading;

namespace Lantedor.Workspace.SharedComponents
{
    public static class TreeWalkHacking
    {
        private static int s_deactivations;

        /// <summary>Whether no suspension is in force.</summary>
        public static bool IsActive => Volatile.Read(ref s_deactivations) == 0;

        public static void Deactivate() => Interlocked.Increment(ref s_deactivations);

        /// <summary>Ends one suspension (never below none).</summary>
        public static void Reactivate()
        {
            int current;
            do
            {
                current = Volatile.Read(ref s_deactivations);
                if (current == 0)
                    return;
            }
            while (Interlocked.CompareExchange(ref s_deactivations, current - 1, current) != current);
        }
    }
}
