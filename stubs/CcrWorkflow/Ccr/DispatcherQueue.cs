// Stand-in for CcrWorkflow's dispatcher queue: a named queue whose work items run one after the other on one background thread.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.FSharp.Core;

namespace CcrWorkflow.Ccr
{
    public sealed class DispatcherQueue : IScheduler<FSharpFunc<CcrParams<Unit>, Unit>>, IDisposable
    {
        private readonly BlockingCollection<FSharpFunc<CcrParams<Unit>, Unit>> m_items = new BlockingCollection<FSharpFunc<CcrParams<Unit>, Unit>>();
        private readonly Thread m_thread;

        public DispatcherQueue(string name)
        {
            Name = name;
            m_thread = new Thread(Run) { IsBackground = true, Name = name };
            m_thread.Start();
        }

        public string Name { get; }

        public void Schedule(FSharpFunc<CcrParams<Unit>, Unit> work) => m_items.Add(work);

        private void Run()
        {
            foreach (var item in m_items.GetConsumingEnumerable())
            {
                try
                {
                    item.Invoke(new CcrParams<Unit>(this, null));
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("{0}: work item failed: {1}", Name, ex);
                }
            }
        }

        public void Dispose() => m_items.CompleteAdding();
    }
}
