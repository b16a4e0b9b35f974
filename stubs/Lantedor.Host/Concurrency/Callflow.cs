// Stand-in for the platform's nested call flow (Lantedor.Concurrency.Callflow): the inner flow's steps are run in
// turn on the calling thread; its result is the one its CallFlowReturn carries, and its failure is rethrown by
// EndContinuation.
using System;
using System.Collections.Generic;

namespace Lantedor.Concurrency
{
    public class Callflow : IContinuation
    {
        private Exception m_error;

        private Callflow(IEnumerator<IContinuation> steps)
        {
            try
            {
                while (steps.MoveNext())
                {
                    if (steps.Current is CallFlowReturn last)
                    {
                        Result = last.Result;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e;
            }
        }

        /// <summary>The inner flow's result; null when it returned none.</summary>
        public object Result { get; }

        public bool IsCompleted => true;

        public static Callflow CreateContinuation(IEnumerator<IContinuation> steps) => new Callflow(steps);

        /// <summary>Rethrows the inner flow's failure, if it failed.</summary>
        public void EndContinuation()
        {
            if (m_error != null)
                throw new InvalidOperationException(m_error.Message, m_error);
        }
    }
}
