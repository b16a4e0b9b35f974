namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// Where a saved task is kept: nowhere known, among the user's private tasks, or as a public task entity.
    /// </summary>
    public enum UserTaskScope
    {
        None,
        Personal,
        Public
    }
}
