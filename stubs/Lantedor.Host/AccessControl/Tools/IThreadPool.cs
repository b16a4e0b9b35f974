// Stand-in for the host platform's Lantedor.AccessControl.Tools.IThreadPool (the role's worker pool).
using System;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Tools
{
    public interface IThreadPool
    {
        void QueueWorkItem(Func<Task> work);

        void QueueWorkItem(Action work);
    }
}
