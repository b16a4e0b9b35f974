// Stand-in for WPF's System.Windows.Media.SolidColorBrush (tests under Mono): a brush of a named colour.
namespace System.Windows.Media
{
    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(string name) => Name = name;

        public string Name { get; }

        public override string ToString() => Name;
    }
}
