// Stand-in for the platform's step of a cooperative call flow (Lantedor.Concurrency.IContinuation).

namespace Lantedor.Concurrency
{
    public interface IContinuation
    {
        bool IsCompleted { get; }
    }
}
