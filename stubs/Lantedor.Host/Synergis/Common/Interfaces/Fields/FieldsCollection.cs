// Stand-in for the host platform's collection of the fields of a report row.
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    public class FieldsCollection : Collection<IField>
    {
        public FieldsCollection()
        {
        }

        /// <summary>The fields of that report row (its values are read from <see cref="Row"/>).</summary>
        public FieldsCollection(System.Data.DataRow row)
        {
            Row = row;
        }

        /// <summary>The report row the fields belong to, or null.</summary>
        public System.Data.DataRow Row { get; }

        private readonly System.Collections.Generic.Dictionary<string, object> m_values = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>An empty set of named values.</summary>
        public FieldsCollection(int capacity)
        {
            m_values = new System.Collections.Generic.Dictionary<string, object>(capacity);
        }

        /// <summary>A copy of the other set's named values and row.</summary>
        public FieldsCollection(FieldsCollection other)
        {
            Row = other?.Row;
            if (other != null)
            {
                foreach (var pair in other.m_values)
                {
                    m_values[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>The names of the values: those added, then the row's columns.</summary>
        public System.Collections.Generic.IEnumerable<string> Keys
        {
            get
            {
                var keys = new System.Collections.Generic.List<string>(m_values.Keys);
                if (Row != null)
                {
                    foreach (System.Data.DataColumn column in Row.Table.Columns)
                    {
                        if (!keys.Contains(column.ColumnName)) keys.Add(column.ColumnName);
                    }
                }
                return keys;
            }
        }

        /// <summary>Sets the value of that name (a later one replaces it).</summary>
        public void Add(string name, object value)
        {
            m_values[name] = value;
        }

        /// <summary>Whether a value of that name was added or the row has that column.</summary>
        public bool Contains(string name)
        {
            return name != null && (m_values.ContainsKey(name) || (Row != null && Row.Table.Columns.Contains(name)));
        }

        /// <summary>The value of that name (an added one first, else the row's column; DBNull reads as null), or null.</summary>
        public object this[string name]
        {
            get
            {
                if (name == null) return null;
                if (m_values.TryGetValue(name, out var value)) return value;
                if (Row != null && Row.Table.Columns.Contains(name))
                {
                    var cell = Row[name];
                    return cell is System.DBNull ? null : cell;
                }
                return null;
            }
        }

        /// <summary>The value of that name as <typeparamref name="T"/>, or the type's default.</summary>
        public T GetValueOrDefault<T>(string name)
        {
            return this[name] is T value ? value : default(T);
        }

        /// <summary>Removes the added value and the fields of that name (a column of the row stays); false when there was none.</summary>
        public bool Remove(string name)
        {
            var removed = name != null && m_values.Remove(name);
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i]?.Name == name)
                {
                    RemoveAt(i);
                    removed = true;
                }
            }
            return removed;
        }
    }
}
