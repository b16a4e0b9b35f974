namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// Where a saved task is kept: nowhere known, among the user's private tasks, or as a public task entity.
    /// </summary>
    public enum UserTaskScope
    {
        None,
        Personal,
        Public,

        /// <summary>The home page's name of <see cref="Personal"/>: the user's private tasks.</summary>
        Private = Personal,

        /// <summary>The name of <see cref="Personal"/> for the user's own settings (the sort of the private tasks).</summary>
        User = Personal
    }
}
