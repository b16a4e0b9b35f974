namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    /// <summary>How fetching the plate images of an export failed.</summary>
    public enum LprExportError
    {
        None,
        ImageQueryTimeout,
        UnknownError
    }
}
