/*
 * Lets a field's sort field name be set inline, returning the same field for chaining.
 */
namespace Lantedor.Synergis.Windows.Data.Fields
{
    public static class FieldExtension
    {
        public static Field SortOn(this Field field, string fieldName)
        {
            // A null field passes through unchanged instead of throwing.
            if (field != null)
                field.SortFieldName = fieldName;
            return field;
        }
    }
}
