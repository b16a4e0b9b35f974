// Stand-in for WPF's System.Windows.Thickness (PresentationFramework), which Mono does not have: the four
// widths of a frame.
namespace System.Windows
{
    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }
}
