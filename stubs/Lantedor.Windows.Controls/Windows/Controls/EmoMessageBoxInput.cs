// Stand-in for the host platform's WPF toolkit message box buttons and answers (Lantedor.Windows.Controls.EmoMessageBoxInput).
namespace Lantedor.Windows.Controls
{
    public enum EmoMessageBoxInput
    {
        None,
        OK,
        Yes,
        No,
        YesNo
    }
}
