// Stand-in for the platform's last step of a call flow, which carries its result (Lantedor.Concurrency.CallFlowReturn).
namespace Lantedor.Concurrency
{
    public class CallFlowReturn : IContinuation
    {
        public CallFlowReturn(object result) => Result = result;

        public object Result { get; }

        public bool IsCompleted => true;
    }
}
