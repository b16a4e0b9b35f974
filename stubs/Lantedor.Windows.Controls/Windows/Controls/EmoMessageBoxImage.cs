// Stand-in for the host platform's WPF toolkit message box icons (Lantedor.Windows.Controls.EmoMessageBoxImage).
namespace Lantedor.Windows.Controls
{
    public enum EmoMessageBoxImage
    {
        None,
        Information,
        Warning,
        Error,
        ERROR = Error,
        Question,
        Critical,
        Confirmation,
        Exclamation,
    }
}
