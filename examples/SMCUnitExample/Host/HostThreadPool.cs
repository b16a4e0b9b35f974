// The role's worker pool as the example host gives it: each work item runs on the .NET thread pool.
using System;
using System.Threading.Tasks;
using Lantedor.AccessControl.Tools;

namespace SMCUnitExample.Host
{
    public sealed class HostThreadPool : IThreadPool
    {
        public void QueueWorkItem(Func<Task> work) => Task.Run(work);

        public void QueueWorkItem(Action work) => Task.Run(work);
    }
}
