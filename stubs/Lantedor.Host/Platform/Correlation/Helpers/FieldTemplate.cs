// Stand-in for the host platform's template of a shown datum value: a fixed string, a datum property or an expression.
using Lantedor.Platform.Common.Enumerations.Correlation;

namespace Lantedor.Platform.Correlation.Helpers
{
    public sealed class FieldTemplate
    {
        public enum TemplateKind
        {
            String,
            Property,
            Expression
        }

        private FieldTemplate(TemplateKind kind, string value, FieldType fieldType)
        {
            Kind = kind;
            Value = value;
            FieldType = fieldType;
        }

        public TemplateKind Kind { get; }
        public string Value { get; }
        public FieldType FieldType { get; }

        public static FieldTemplate BuildStringTemplate(string value) => new FieldTemplate(TemplateKind.String, value, FieldType.Text);

        public static FieldTemplate BuildPropertyTemplate(string propertyName, FieldType fieldType = FieldType.Text) => new FieldTemplate(TemplateKind.Property, propertyName, fieldType);

        public static FieldTemplate BuildExpressionTemplate(string expression) => new FieldTemplate(TemplateKind.Expression, expression, FieldType.Text);
    }
}
