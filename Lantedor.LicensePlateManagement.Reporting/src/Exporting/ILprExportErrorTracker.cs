namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    /// <summary>Keeps the error of an image export and shows it to the user when the export ends.</summary>
    public interface ILprExportErrorTracker
    {
        LprExportError ExportError { get; set; }

        bool HasError { get; }

        /// <summary>Shows the error, if any; true when it was shown.</summary>
        bool Display();

        void Reset();
    }
}
