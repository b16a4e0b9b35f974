namespace Lantedor.Platform.Windows.Data.Fields
{
    /// <summary>
    /// To modify an export column (width, header, ...)
    /// </summary>
    public class FieldExportSettings
    {
        /// <summary>
        /// To monopolize the remaining width in the worksheet
        /// </summary>
        public bool MonopolizeRemainingWidth { get; set; }
    }
}
