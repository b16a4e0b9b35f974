using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Keeps the undo and redo chains of states of type <typeparamref name="T"/>. Undo gives back the last state added
    /// and keeps the current one for redo; redo does the reverse. The availability events fire when a chain becomes
    /// empty or stops being empty.
    /// </summary>
    public sealed class UndoManager<T>
    {
        private readonly Stack<T> m_undo = new Stack<T>();
        private readonly Stack<T> m_redo = new Stack<T>();

        public event EventHandler<AvailabilityChangedEventArgs> UndoAvailabilityChanged;

        public event EventHandler<AvailabilityChangedEventArgs> RedoAvailabilityChanged;

        public int NumberOfUndo
        {
            get { return m_undo.Count; }
        }

        public int NumberOfRedo
        {
            get { return m_redo.Count; }
        }

        /// <summary>Adds a state to the undo chain; the redo chain is left as it is.</summary>
        public void AddUndo(T state)
        {
            Change(() => m_undo.Push(state));
        }

        /// <summary>Returns the last state of the undo chain and keeps <paramref name="current"/> for redo; default when there is none.</summary>
        public T Undo(T current)
        {
            return Move(m_undo, m_redo, current);
        }

        /// <summary>Returns the last state of the redo chain and keeps <paramref name="current"/> for undo; default when there is none.</summary>
        public T Redo(T current)
        {
            return Move(m_redo, m_undo, current);
        }

        public void ClearRedo()
        {
            Change(() => m_redo.Clear());
        }

        /// <summary>Empties both chains.</summary>
        public void Reset()
        {
            Change(() =>
            {
                m_undo.Clear();
                m_redo.Clear();
            });
        }

        private T Move(Stack<T> from, Stack<T> to, T current)
        {
            if (from.Count == 0)
            {
                return default(T);
            }

            T state = default(T);
            Change(() =>
            {
                state = from.Pop();
                to.Push(current);
            });
            return state;
        }

        private void Change(Action change)
        {
            bool couldUndo = m_undo.Count > 0;
            bool couldRedo = m_redo.Count > 0;
            change();
            if (couldUndo != m_undo.Count > 0)
            {
                UndoAvailabilityChanged?.Invoke(this, new AvailabilityChangedEventArgs(m_undo.Count > 0));
            }
            if (couldRedo != m_redo.Count > 0)
            {
                RedoAvailabilityChanged?.Invoke(this, new AvailabilityChangedEventArgs(m_redo.Count > 0));
            }
        }
    }
}
