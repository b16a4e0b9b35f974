// Stand-in for WPF's System.Windows.Data.ValueConversionAttribute (tests under Mono): the types a converter converts between.
namespace System.Windows.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ValueConversionAttribute : Attribute
    {
        public ValueConversionAttribute(Type sourceType, Type targetType)
        {
            SourceType = sourceType ?? throw new ArgumentNullException(nameof(sourceType));
            TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
        }

        public Type SourceType { get; }

        public Type TargetType { get; }

        public Type ParameterType { get; set; }
    }
}
