// Stand-in for CcrWorkflow's work-item parameters: the scheduler running the item and the item's argument.
using Microsoft.FSharp.Core;

namespace CcrWorkflow.Ccr
{
    public sealed class CcrParams<T>
    {
        public CcrParams(IScheduler<FSharpFunc<CcrParams<Unit>, Unit>> scheduler, T argument)
        {
            Scheduler = scheduler;
            Argument = argument;
        }

        public IScheduler<FSharpFunc<CcrParams<Unit>, Unit>> Scheduler { get; }

        public T Argument { get; }
    }
}
