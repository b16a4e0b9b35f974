using Lantedor.Synergis.Common.Interfaces.Export;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Conversion parameters for fields.
    /// </summary>
    public sealed class FieldConversionSettings
    {
        /// <summary>
        /// Mode of convertion
        /// </summary>
        public ConversionMode Mode
        {
            // Fixed at construction.
            get;
            private set;
        }

        /// <summary>
        /// If true, strings do not have to be converted to their original type.
        /// </summary>
        public bool NoTypeConversion
        {
            // Fixed at construction. It applies when values are exported as strings and need not
            // be parsed back to their original type.
            get;
            private set;
        }

        /// <summary>
        /// If true, full images are printed.
        /// </summary>
        public bool PrintFullImages
        {
            get;
            set;
        }

        /// <summary>
        /// Reporting library.
        /// </summary>
        public IReportExporter ReportExporter
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldConversionSettings"/> class.
        /// </summary>
        /// <param name="mode">The convert mode.</param>
        /// <param name="noTypeConversion">Indicates whether there is type conversion.</param>
        public FieldConversionSettings(ConversionMode mode, bool noTypeConversion)
        {
            Mode = mode;
            NoTypeConversion = noTypeConversion;
            // Full images are printed unless a caller turns this off after construction.
            PrintFullImages = true;
        }
    }
}
