// Stand-in for the host toolkit's message box icons (values of WPF's MessageBoxImage).
namespace Lantedor.Windows.Controls
{
    public enum EmoMessageBoxImage
    {
        None = 0,
        Error = 16,
        Question = 32,
        Warning = 48,
        Information = 64,
    }
}
