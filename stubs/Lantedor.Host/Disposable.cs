// Stand-in for the host platform's disposable base class: Dispose runs once, calls OnDispose, then disposes the
// members and actions registered with AddDisposableMember / AddDisposeAction (last registered first).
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

        /// <summary>Registers <paramref name="action"/> to run when this object is disposed (with the members, last registered first).</summary>
        protected void AddDisposeAction(Action action)
        {
            m_members.Push(new DisposeAction(action));
        }

        private sealed class DisposeAction : IDisposable
        {
            private readonly Action m_action;

            public DisposeAction(Action action)
            {
                m_action = action;
            }

            public void Dispose()
            {
                m_action();
            }
        }

        protected virtual void OnDispose()
        {
        }
    }
}
