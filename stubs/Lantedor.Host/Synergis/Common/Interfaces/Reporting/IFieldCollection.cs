// Stand-in for the host platform's collection of report fields.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IFieldCollection : IEnumerable<IField>
    {
        void Insert(int index, IField field);

        void Remove(IField field);

        void Clear();

        /// <summary>Takes the order, visibility and width of the given fields.</summary>
        void Synchronize(IList<IField> fields);

        int IndexOf(IField field);

        int Count { get; }

        IField this[string fieldName] { get; }

        IField this[int index] { get; }

        bool Contains(string fieldName);

        /// <summary>Raised when fields are added, removed, reordered or shown/hidden.</summary>
        event EventHandler Modified;

        /// <summary>Adds the field at the end.</summary>
        void Add(IField field);
    }
}
