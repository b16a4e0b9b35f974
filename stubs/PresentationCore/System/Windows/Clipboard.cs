// Stand-in for WPF's System.Windows.Clipboard (tests under Mono): holds the text set last.
namespace System.Windows
{
    public static class Clipboard
    {
        private static string s_text = string.Empty;

        public static void SetText(string text) => s_text = text ?? throw new ArgumentNullException(nameof(text));

        public static string GetText() => s_text;
    }
}
