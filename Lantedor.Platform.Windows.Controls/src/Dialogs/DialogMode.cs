namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Whether a dialog creates a new item or edits an existing one.
    /// </summary>
    public enum DialogMode
    {
        Add,
        Edit
    }
}
