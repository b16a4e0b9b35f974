// Stand-in for the host platform's disposable base class: Dispose runs once, calls OnDispose, then disposes the
// members registered with AddDisposableMember (last registered first).
using System;
using System.Collections.Generic;

namespace Lantedor
{
    public abstract class Disposable : IDisposable
    {
        private readonly Stack<IDisposable> m_members = new Stack<IDisposable>();
        private bool m_isDisposed;

        public bool IsDisposed => m_isDisposed;

        public void Dispose()
        {
            if (m_isDisposed)
                return;
            m_isDisposed = true;
            OnDispose();
            while (m_members.Count > 0)
                m_members.Pop().Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>Registers <paramref name="member"/> to be disposed with this object, and gives it back.</summary>
        protected T AddDisposableMember<T>(T member) where T : IDisposable
        {
            m_members.Push(member);
            return member;
        }

        protected virtual void OnDispose()
        {
        }
    }
}
