// Stand-in for the host platform's lock helpers: a read or write lock held until the returned object is disposed.
using System;
using System.Threading;

namespace Lantedor.ViewModels.Toolkit
{
    public static class ReaderWriterLockSlimExtensions
    {
        public static IDisposable ReadLock(this ReaderWriterLockSlim rwLock)
        {
            rwLock.EnterReadLock();
            return new Releaser(rwLock.ExitReadLock);
        }

        public static IDisposable WriteLock(this ReaderWriterLockSlim rwLock)
        {
            rwLock.EnterWriteLock();
            return new Releaser(rwLock.ExitWriteLock);
        }

        private sealed class Releaser : IDisposable
        {
            private Action m_release;
            public Releaser(Action release) { m_release = release; }
            public void Dispose() { Interlocked.Exchange(ref m_release, null)?.Invoke(); }
        }
    }
}
