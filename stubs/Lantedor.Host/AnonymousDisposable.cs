// Stand-in for the host platform's disposable made of an action (Lantedor.AnonymousDisposable): the action runs on the first Dispose only.
using System;
using System.Threading;

namespace Lantedor
{
    public sealed class AnonymousDisposable : IDisposable
    {
        private Action m_dispose;

        public AnonymousDisposable(Action dispose) => m_dispose = dispose;

        public void Dispose() => Interlocked.Exchange(ref m_dispose, null)?.Invoke();
    }
}
