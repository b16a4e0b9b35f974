/*
 * Wraps a List<T> in a ReaderWriterLockSlim so several threads can share it. Mutating members take
 * the write lock, searches and copies take the read lock, and enumeration hands out a snapshot
 * copy. Single operations wait up to 20 seconds. ExecuteWithWriterLock and ExecuteWithReaderLock
 * let a caller run a longer sequence against the public List under one lock for up to ten minutes.
 * Because the lock allows recursion, code inside those actions may call the list's own methods on
 * the same thread without deadlocking. A write lock not obtained in time raises TimeoutException
 * instead of proceeding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace TelroTo.Common.Helpers
{
    public class ConcurrentList<T> : IList<T> where T : class
    {
        /// <summary>
        /// Public so callers can coordinate with it directly. SupportsRecursion lets a thread
        /// holding the write lock re-enter it or take the read lock, which the Execute methods rely
        /// on when the action calls back into the list.
        /// </summary>
        public ReaderWriterLockSlim ReaderWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Exposed so actions passed to the Execute methods can work on it in place; any access
        /// outside those methods does not take the lock.
        /// </summary>
        public List<T> List = new List<T>();

        /// <summary>
        /// Timeouts in milliseconds: 20 s for each built-in operation and 10 min for
        /// caller-supplied actions, which may do more work under the lock.
        /// </summary>
        protected int InternalTimeout = 20000;
        protected int ExternalWriterTimeout = 600000;
        protected int ExternalReaderTimeout = 600000;

        public int Count
        {
            get { return List.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        // Throws when the write lock is not taken in time, so that no writer goes on without it.
        private bool EnterWriteLock(int timeout)
        {
            if (!ReaderWriterLock.TryEnterWriteLock(timeout))
            {
                throw new TimeoutException();
            }

            // Failure throws, so callers only ever see true. Callers invoke this before their try,
            // so a timeout skips their finally and nothing is released that was never taken.
            return true;
        }

        public T this[int index]
        {
            get
            {
                return List[index];
            }
            set
            {
                bool result = EnterWriteLock(InternalTimeout);
                try
                {
                    List[index] = value;
                }
                finally
                {
                    if (result)
                    {
                        ReaderWriterLock.ExitWriteLock();
                    }
                }
            }
        }

        public void Add(T t)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                List.Add(t);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public void AddRange(IEnumerable<T> l)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                // AddRange enumerates the source while holding the write lock, so a slow or lazy
                // sequence keeps other threads waiting for its whole length.
                List.AddRange(l);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public void Remove(T t)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                // Removes only the first equal item, and this public void form drops List.Remove's
                // found flag; the explicit ICollection<T>.Remove below returns it.
                List.Remove(t);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public void RemoveAll(Predicate<T> match)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                // The predicate runs once per element while the write lock is held, and the count
                // of removed items is discarded.
                List.RemoveAll(match);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public void Clear()
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                List.Clear();
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public int IndexOf(T item)
        {
            // Read methods use TryEnterReadLock and exit only when it returned true, so a
            // timed-out attempt leaves nothing to release.
            bool result = ReaderWriterLock.TryEnterReadLock(InternalTimeout);
            try
            {
                return List.IndexOf(item);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitReadLock();
                }
            }
        }

        public void Insert(int index, T item)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                // Insert keeps List's bounds rule: an index outside 0..Count throws
                // ArgumentOutOfRangeException, and the finally still frees the lock. RemoveAt
                // below works the same way with 0..Count-1.
                List.Insert(index, item);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public void RemoveAt(int index)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                List.RemoveAt(index);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public bool Contains(T item)
        {
            bool result = ReaderWriterLock.TryEnterReadLock(InternalTimeout);
            try
            {
                return List.Contains(item);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitReadLock();
                }
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            bool result = ReaderWriterLock.TryEnterReadLock(InternalTimeout);
            try
            {
                // Throws as List.CopyTo does when the array has too little room from arrayIndex
                // onward; the read lock is still released.
                List.CopyTo(array, arrayIndex);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitReadLock();
                }
            }
        }

        bool ICollection<T>.Remove(T item)
        {
            bool result = EnterWriteLock(InternalTimeout);
            try
            {
                // Returns whether an equal item was found and removed, as ICollection<T> requires.
                return List.Remove(item);
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            bool result = ReaderWriterLock.TryEnterReadLock(InternalTimeout);
            try
            {
                // Copies the list under the read lock and enumerates the copy. The lock is
                // released before the caller iterates, and later writes do not disturb the loop.
                // Each call costs a full copy.
                return new List<T>(List).GetEnumerator();
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitReadLock();
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration uses the same snapshot.
            return GetEnumerator();
        }

        public void ExecuteWithWriterLock(Action action)
        {
            bool result = EnterWriteLock(ExternalWriterTimeout);
            try
            {
                // An exception from the action propagates only after the finally has released the
                // write lock.
                action.Invoke();
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitWriteLock();
                }
            }
        }

        public void ExecuteWithReaderLock(Action action)
        {
            // The action should only read through this list. While holding the read lock, a call
            // that needs the write lock cannot upgrade, and ReaderWriterLockSlim rejects that even
            // with recursion enabled.
            bool result = ReaderWriterLock.TryEnterReadLock(ExternalReaderTimeout);
            try
            {
                action.Invoke();
            }
            finally
            {
                if (result)
                {
                    ReaderWriterLock.ExitReadLock();
                }
            }
        }
    }
}
