// Stand-in for the platform's call-flow step that moves the rest of a call flow onto the thread pool (Lantedor.Concurrency.ThreadPoolContinuation).
namespace Lantedor.Concurrency
{
    public class ThreadPoolContinuation : IContinuation
    {
        /// <summary>The switch is made when the call flow resumes; nothing to wait for.</summary>
        public bool IsCompleted => true;

        public static ThreadPoolContinuation Switch() => new ThreadPoolContinuation();
    }
}
