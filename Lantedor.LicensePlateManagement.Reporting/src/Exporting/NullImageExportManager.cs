namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    using Lantedor.Synergis.Reporting.AutoVu;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// This class implements the <see cref="ILprImageExportManager"/> interface with no-op methods.
    /// </summary>
    internal class NullImageExportManager : ILprImageExportManager
    {
        /// <inheritdoc />
        public bool HasExportableFields => false;

        /// <inheritdoc />
        public void Dispose() { }

        /// <inheritdoc />
        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField) { }

        /// <inheritdoc />
        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField, string tireOrOverviewImageField) { }

        /// <inheritdoc />
        public Task SetImagesAsync(ICollection<ReportResultBase.RowConversion> rows, bool queryHighRes) => Task.WhenAll();
    }
}
