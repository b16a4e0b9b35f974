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
        // The button sets a box can show.
        YesNoCancel,
        DeleteCancel,
        ButtonsOkCancel,
        // The answers. A box with labelled buttons answers by place: its first (left) button is Yes, its last (right) one
        // No, and the middle one of three Cancel; the other names below are those same answers.
        Cancel,
        Option1,
        Ok = OK,
        ButtonOk = OK,
        ButtonCancel = Cancel,
        Left = Yes,
        Right = No,
        Middle = Cancel,
        Button1 = Yes,
        Button2 = No,
        PrimaryAction = Yes,
        Delete = Yes,
        /// <summary>The OK and Cancel buttons (the same set as ButtonsOkCancel).</summary>
        OkCancel = ButtonsOkCancel,
        /// <summary>The first (left) button's answer.</summary>
        First = Yes,

        /// <summary>A box of two labelled buttons; it answers Default for the first, Change for the second.</summary>
        TwoWay = YesNo,
        Default = Yes,
        Change = No,
    }
}
