// Stand-in for CcrWorkflow's scheduler: something that runs the work items given to it.
namespace CcrWorkflow.Ccr
{
    public interface IScheduler<TWork>
    {
        void Schedule(TWork work);
    }
}
