using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections;
using Lantedor.Collections;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Represents a notification collection of IField supporting insert operations and enriched with dictionary 
    /// operations.
    /// </summary>
    public sealed class FieldCollection : NotificationCollection, IFieldCollection
    {
        /// <summary>
        /// m_fields holds display order and m_dicFields gives lookup by Name; every add, insert,
        /// remove and clear updates both so they always hold the same columns.
        /// </summary>
        readonly List<IField> m_fields = new List<IField>();
        readonly Dictionary<string, IField> m_dicFields = new Dictionary<string, IField>();
        /// <summary>
        /// While true, OnModified raises nothing, so Reorder and Synchronize end up raising
        /// Modified at most once instead of once per visibility change.
        /// </summary>
        bool m_settingFields;
        /// <summary>
        /// A single static descriptor serves every instance; each column added gets an IsVisible
        /// value-changed handler, and removal or clear detaches it so the column does not keep this
        /// collection alive.
        /// </summary>
        private static readonly DependencyPropertyDescriptor s_isVisibleDescriptor;

        static FieldCollection()
        {
            s_isVisibleDescriptor = DependencyPropertyDescriptor.FromProperty(Field.IsVisibleProperty, typeof(Field));
        }

        #region Public Methods
        /// <summary>
        /// Add a column to this set
        /// </summary>
        /// <param name="field">Column to add</param>
        public void Add(IField field)
        {
            CheckReentrancy();
            // InternalAdd adds to the dictionary by Name, so a duplicate name throws, but only
            // after the column is already in the list; no events are raised for it then.
            InternalAdd(field);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            // The new column is always last, so its index is Count - 1 after the add.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, field, m_fields.Count - 1);
            OnModified();
        }

        /// <summary>
        /// Add a range of columns at the end of this collection.
        /// </summary>
        /// <param name="fields">List of columns to be added</param>
        public void AddRange(IEnumerable<IField> fields)
        {
            if (fields == null)
                throw new ArgumentNullException();
            CheckReentrancy();
            // The index is captured before adding so the event can report the whole block; e.g. 3
            // existing plus 2 added gives items [3..4] at index 3.
            int index = m_fields.Count;
            foreach (var field in fields)
            {
                InternalAdd(field);
            }
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            // One Add event carries every new column, so a single notification covers the whole
            // range.
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, m_fields.GetRange(index, m_fields.Count - index), index);
            OnCollectionChanged(e);
            OnModified();
        }

        /// <summary>
        /// Removes all columns from this collection
        /// </summary>
        public void Clear()
        {
            CheckReentrancy();
            InternalClear();
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            // Reset tells listeners to reread the collection, since removed items are not listed.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnModified();
        }

        /// <summary>
        /// Check if a column from this collection
        /// </summary>
        /// <param name="field">Column to check</param>
        /// <returns>Whether the set contains the specified column</returns>
        public bool Contains(IField field)
        {
            // Membership is by Name, not reference, so a different instance with the same name
            // counts as contained; a null field throws.
            return Contains(field.Name);
        }

        /// <summary>
        /// Returns whether a column is in this collection.
        /// </summary>
        /// <param name="fieldName">The column name</param>
        /// <returns>true if the collection contains the following column name, false otherwise</returns>
        public bool Contains(string fieldName)
        {
            return m_dicFields.ContainsKey(fieldName);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the FieldCollection 
        /// </summary>
        /// <returns>An enumerator for the FieldCollection</returns>
        public IEnumerator<IField> GetEnumerator()
        {
            return m_fields.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the index in this collection of the column specified
        /// </summary>
        /// <param name="field">Column to lookup</param>
        /// <returns>The index of the column in this set or -1 if the column does
        /// not belong to the collection</returns>
        public int IndexOf(IField field)
        {
            // Unlike Contains, this compares by reference through the list.
            int index = m_fields.IndexOf(field);
            return index;
        }

        /// <summary>
        /// Inserts the column at the position specified in the FieldCollection.
        /// </summary>
        /// <param name="index">The position in this set to insert the value</param>
        /// <param name="field">Column to insert</param>
        public void Insert(int index, IField field)
        {
            CheckReentrancy();
            InternalInsert(index, field);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChanged(NotifyCollectionChangedAction.Add, field, index);
            OnModified();
        }

        /// <summary>
        /// Moves the column at the specified index to a new specified location.
        /// </summary>
        /// <param name="oldIndex">The zero-based index specifying the location of the column to be moved.</param>
        /// <param name="newIndex">The zero-based index specifying the new location of the column.</param>
        public void Move(int oldIndex, int newIndex)
        {
            CheckReentrancy();
            // RemoveAt then Insert means newIndex is read after removal; an out-of-range index
            // throws.
            var field = m_fields[oldIndex];
            m_fields.RemoveAt(oldIndex);
            m_fields.Insert(newIndex, field);
            OnPropertyChanged("Item[]");
            // Move raises no Count change because the number of columns stays the same.
            OnCollectionChanged(NotifyCollectionChangedAction.Move, field, newIndex, oldIndex);
            OnModified();
        }

        /// <summary>
        /// Moves a specific column to a new specified location.  This will pretend there are only active columns.
        /// </summary>
        /// <param name="field">The column to be moved.</param>
        /// <param name="newIndex">The active index specifying the new location of the column.</param>
        public void Move(IField field, int newIndex)
        {
            if (field == null)
                throw new ArgumentNullException("field");

            // If no column has the same name, oldIndex ends equal to Count and the Move below
            // throws.
            int oldIndex = 0;
            foreach (var item in m_fields)
            {
                if (item.Name == field.Name)
                    break;
                oldIndex++;
            }
            // This turns a position among visible columns into a list position: it counts every
            // column passed but only visible ones toward newIndex. E.g. with [A visible, B hidden,
            // C visible], newIndex 1 stops at list position 2 after passing A and B.
            int index = 0;
            int oldRealIndex = 0;
            foreach (var item in m_fields)
            {
                if (index == newIndex)
                    break;
                ++oldRealIndex;
                if (item.IsVisible)
                    ++index;
            }
            Move(oldIndex, oldRealIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a column from this collection.
        /// </summary>
        /// <param name="field">Column to remove</param>
        public void Remove(IField field)
        {
            // Remove raises Modified, like Add, Insert, Move and Clear.
            CheckReentrancy();
            int index = m_fields.IndexOf(field);
            if (index >= 0)
            {
                // IndexOf found it by reference, so the list removal below removes that same
                // instance.
                InternalRemove(field);
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, field, index);
                OnPropertyChanged("Count");
                OnPropertyChanged("Item[]");
                OnModified();
            }
        }

        /// <summary>
        /// Reorders collection by column names
        /// </summary>
        /// <param name="fields">New columns orders</param>
        public void Reorder(IList<IField> fields)
        {
            // Reorder raises no collection change or Modified; the m_settingFields flag also
            // silences visibility changes during the rebuild.
            try
            {
                m_settingFields = true;
                var oldFields = new List<IField>(m_fields);
                m_fields.Clear();
                foreach (var field in fields)
                {
                    string name = field.Name;
                    // Names in fields that are not in this collection are skipped, and the
                    // existing instance is kept rather than the incoming one.
                    if (m_dicFields.ContainsKey(name))
                    {
                        var oldField = m_dicFields[name];
                        m_fields.Add(oldField);
                        oldFields.Remove(oldField);
                    }
                }
                // Columns not named in fields keep their old relative order and go after the named
                // ones.
                m_fields.AddRange(oldFields);
            }
            finally
            {
                m_settingFields = false;
            }
        }

        /// <summary>
        /// Synchronizes the internal list of fields and their visibility state
        /// </summary>
        /// <param name="fields">New columns sorted by order of appearance in the list</param>
        public void Synchronize(IList<IField> fields)
        {
            // Reorder runs first, so Synchronize only has to copy visibility onto the existing
            // columns.
            Reorder(fields);
            try
            {
                m_settingFields = true;
                // A copy is taken so entries can be struck off as matched; what is left was not
                // named in fields.
                var oldFields = new Dictionary<string, IField>(m_dicFields);

                foreach (var field in fields)
                {
                    string name = field.Name;
                    if (oldFields.ContainsKey(name))
                    {
                        var oldField = oldFields[name];
                        oldFields.Remove(name);
                        // Setting only on change avoids needless property notifications.
                        if (oldField.IsVisible != field.IsVisible)
                            oldField.IsVisible = field.IsVisible;
                    }
                }
                foreach (var fieldToRemove in oldFields.Values)
                {
                    // Columns absent from fields are hidden but kept in the collection.
                    fieldToRemove.IsVisible = false;
                }
            }
            finally
            {
                m_settingFields = false;
            }
            // Raised once here, after the flag is cleared, for all changes made above.
            OnModified();
        }

        /// <summary>
        /// Attempts to get the column associated with the specified name.
        /// </summary>
        /// <param name="fieldName">The name of the column to get.</param>
        /// <param name="field">When this method returns, contains the column with the specified
        /// name or the default value of the type if the operation failed.</param>
        /// <returns>true if the name was found and the column retrieved, false otherwise.</returns>
        public bool TryGetValue(string fieldName, out IField field)
        {
            return m_dicFields.TryGetValue(fieldName, out field);
        }

        /// <summary>
        /// Returns a string representation of the FieldCollection instance
        /// </summary>
        /// <returns>A string representing the FieldCollection</returns>
        public override string ToString()
        {
            Type selfType = GetType();
            // The type's name and the number of fields
            return string.Format("{0} ({1} fields)", selfType.Name, Count);
        }

        #endregion Public Methods


        /// <summary>
        /// Gets the item for the index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IField this[int index]
        {
            get { return m_fields[index]; }
        }

        /// <summary>
        /// Gets the item for the key.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns></returns>
        public IField this[string fieldName]
        {
            get
            {
                // Unknown names return null instead of throwing; a null name still throws from the
                // dictionary.
                if (m_dicFields.ContainsKey(fieldName))
                    return m_dicFields[fieldName];
                return null;
            }
        }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        public int Count
        {
            get { return m_fields.Count; }
        }

        #region Internal Methods

        /// <summary>
        /// Adds the specified column to this collection.
        /// </summary>
        /// <param name="field">Column to add</param>
        private void InternalAdd(IField field)
        {
            m_fields.Add(field);
            m_dicFields.Add(field.Name, field);
            s_isVisibleDescriptor.AddValueChanged(field, OnFieldIsVisibleChanged);
        }

        /// <summary>
        /// This members clears all columns from the collection.
        /// </summary>
        private void InternalClear()
        {
            foreach (var field in m_fields)
            {
                s_isVisibleDescriptor.RemoveValueChanged(field, OnFieldIsVisibleChanged);
            }
            m_fields.Clear();
            m_dicFields.Clear();
        }

        /// <summary>
        /// Inserts the specified column at the specified index in the collection.
        /// </summary>
        /// <param name="index">The index to insert into</param>
        /// <param name="field">Column to insert.</param>
        private void InternalInsert(int index, IField field)
        {
            m_fields.Insert(index, field);
            m_dicFields.Add(field.Name, field);
            s_isVisibleDescriptor.AddValueChanged(field, OnFieldIsVisibleChanged);
        }

        /// <summary>
        /// Removes the specified column from the collection.  This does NOT dispose of it (in case its
        /// used in the collection at a different index).
        /// </summary>
        /// <param name="field"></param>
        private void InternalRemove(IField field)
        {
            m_fields.Remove(field);
            // Names are unique in the dictionary, so this removes only the entry of this column.
            if (m_dicFields.ContainsKey(field.Name))
                m_dicFields.Remove(field.Name);

            s_isVisibleDescriptor.RemoveValueChanged(field, OnFieldIsVisibleChanged);
        }

        #endregion Internal Methods

        /// <summary>
        /// Occurs after the field collection has been modified
        /// </summary>
        public event EventHandler Modified;
        
        /// <summary>
        /// Fires the modified event
        /// </summary>
        void OnModified()
        {
            // Suppressed while a bulk operation is running; that operation raises Modified itself
            // when needed.
            if (m_settingFields)
                return;
            if (Modified != null)
                Modified(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hander called when field's IsVisible property changed.
        /// </summary>
        void OnFieldIsVisibleChanged(object sender, EventArgs e)
        {
            OnModified();
        }
    }
}
