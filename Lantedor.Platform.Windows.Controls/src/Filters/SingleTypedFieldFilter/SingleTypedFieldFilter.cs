using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;

namespace Lantedor.Platform.Windows.Controls.Filters.SingleTypedFieldFilter
{
    /// <summary>
    /// The content of a filter made of one typed field: shows that field's editor (the item is the content, so the
    /// typed-field templates of the application draw it, as in the typed field filter's list).
    /// </summary>
    public class SingleTypedFieldFilter : ContentControl
    {
        public SingleTypedFieldFilter(TypedFieldItem typedFieldItem)
        {
            TypedFieldItem = typedFieldItem;
            Content = typedFieldItem;
        }

        /// <summary>The field the filter edits.</summary>
        public TypedFieldItem TypedFieldItem { get; }
    }
}
