// Stand-in for WPF's System.Windows.Media.Brushes (tests under Mono): the named brushes the code uses.
namespace System.Windows.Media
{
    /// <summary>
    /// Holds only nine brushes; WPF's Brushes has one for each of its named colours.
    /// </summary>
    public static class Brushes
    {
        public static SolidColorBrush Black { get; } = new SolidColorBrush("Black");
        public static SolidColorBrush Blue { get; } = new SolidColorBrush("Blue");
        public static SolidColorBrush Gray { get; } = new SolidColorBrush("Gray");
        public static SolidColorBrush Green { get; } = new SolidColorBrush("Green");
        public static SolidColorBrush IndianRed { get; } = new SolidColorBrush("IndianRed");
        public static SolidColorBrush LimeGreen { get; } = new SolidColorBrush("LimeGreen");
        public static SolidColorBrush Orange { get; } = new SolidColorBrush("Orange");
        public static SolidColorBrush Red { get; } = new SolidColorBrush("Red");
        public static SolidColorBrush SeaGreen { get; } = new SolidColorBrush("SeaGreen");
    }
}
