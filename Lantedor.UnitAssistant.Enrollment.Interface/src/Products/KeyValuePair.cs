using System;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// Define a key value pair for the dropdown list of Name/Id items that are shown to the user.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public struct KeyValuePair<TKey, TValue>
    {
        #region Constructors

        /// <summary>
        /// Calling : this() sets every field to its default before the auto-property setters run,
        /// which a struct constructor needs here.
        /// </summary>
        public KeyValuePair(TKey key, TValue val)
            : this()
        {
            Key = key;
            Value = val;
        }

        #endregion

        /// <summary>
        /// Key holds the Id part of a Name/Id pair, and Value holds the Name shown to the user in
        /// the dropdown.
        /// </summary>
        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
