// Stand-in for the host platform's WPF toolkit message box buttons and answers (Lantedor.Windows.Controls.EmoMessageBoxInput).
namespace Lantedor.Windows.Controls
{
    public enum EmoMessageBoxInput
    {
        None,
        OK,
        Yes,
        No,
        YesNo,
        Button1,
        Cancel,
        Button2,
        Ok,
        PrimaryAction,
        Option1,
        YesNoCancel,
        Middle,
        Left,
        Right,
        DeleteCancel,
        Delete,
        ButtonsOkCancel,
        ButtonOk,
        ButtonCancel
    }
}
