namespace Lantedor.Platform.Windows.Controls.Search.Enumerations
{
    /// <summary>
    /// Whether a credential is assigned, as the search's 'Credential assigned' filter offers it.
    /// </summary>
    public enum SearchAssignments
    {
        Assigned,
        Unassigned
    }
}
