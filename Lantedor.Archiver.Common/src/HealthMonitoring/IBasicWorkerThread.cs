/*
 * Declares an interface that takes actions through two separate methods.
 */
namespace Lantedor.Archiver.Common.HealthMonitoring
{
    public interface IBasicWorkerThread
    {
        void Push(System.Action action);
        void PushAndBlock(System.Action action);
    }
}
