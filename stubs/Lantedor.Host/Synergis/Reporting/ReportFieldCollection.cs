// Stand-in for the field list the host platform's reports keep (Lantedor.Synergis.Reporting): the report's fields by name, in column order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting
{
    public class ReportFieldCollection : IFieldCollection
    {
        private readonly List<IField> m_fields = new List<IField>();

        public event EventHandler Modified;

        public int Count => m_fields.Count;

        public IField this[string fieldName] => m_fields.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));

        public IField this[int index] => m_fields[index];

        public bool Contains(string fieldName) => this[fieldName] != null;

        public int IndexOf(IField field) => m_fields.IndexOf(field);

        public void Add(IField field) => Insert(m_fields.Count, field);

        public void Insert(int index, IField field)
        {
            Guard.ArgumentNotNull(field, nameof(field));
            m_fields.Insert(index, field);
            Modified?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(IField field)
        {
            if (m_fields.Remove(field))
            {
                Modified?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Clear()
        {
            m_fields.Clear();
            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Takes the order and visibility of the given fields (those this collection holds).</summary>
        public void Synchronize(IList<IField> fields)
        {
            var ordered = fields.Select(f => this[f.Name]).Where(f => f != null).ToList();
            foreach (var field in ordered)
            {
                field.IsVisible = fields.First(f => string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase)).IsVisible;
            }
            m_fields.RemoveAll(ordered.Contains);
            m_fields.InsertRange(0, ordered);
            Modified?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<IField> GetEnumerator() => m_fields.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
