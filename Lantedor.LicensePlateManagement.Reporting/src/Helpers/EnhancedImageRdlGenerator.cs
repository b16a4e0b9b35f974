/*
 * Builds an RDL report definition string for image reports, such as the LPR report, from a
 * DataTable and export settings. GenerateImageRdl wraps the main table and an optional footer
 * table in RdlSources, then builds a ReportRenderingOptions bag holding the letter sheet size,
 * margins, a display option for each field to enhance, and column widths and row heights. Those
 * sizes are measured in pixels with TextRenderer using the shared static fonts, converted to
 * inches and stretched to fill the available width. EnhancedImageXmlWriter then turns the sources,
 * headers and options into the final definition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using Lantedor.Drawing;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.RDL;
using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    /// <summary>
    /// A RDL XML report definition generator tailored to support multiple image rows (hence, "Enhanced")
    /// </summary>
    public static class EnhancedImageRdlGenerator
    {
        /// <summary>
        /// The default font family
        /// </summary>
        public static readonly string s_defaultFontFamily = "Arial Unicode MS";
        /// <summary>
        /// The default font size
        /// </summary>
        public static readonly float s_defaultFontSize = 9;
        /// <summary>
        /// The header font size
        /// </summary>
        public static readonly float s_headerFontSize = 8;
        /// <summary>
        /// The format string reflecting the culture's default date time format
        /// </summary>
        public static readonly string DefaultDateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + "###" + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

        /// <summary>
        /// Divisor used to turn measured pixel sizes into inches: a cell measured at 240 pixels
        /// becomes 2 inches.
        /// </summary>
        internal static readonly float PixelsPerInch = 120;
        internal static readonly ImageType s_defaultImageType = ImageType.Jpeg;

        internal static readonly bool s_useListRdlControl = true;
        /// <summary>
        /// Passed to ReportRenderingOptions as the number of rows laid out per page.
        /// </summary>
        internal static int s_defaultNumberOfRowPerPage  { get; } = 3; // this should correspond the max general user value

        /// <summary>
        /// Gets the default font.
        /// </summary>
        /// <value>
        /// The default font.
        /// </value>
        public static Font DefaultFont { get; } = new Font(s_defaultFontFamily, s_defaultFontSize);
        /// <summary>
        /// Gets the header font.
        /// </summary>
        /// <value>
        /// The header font.
        /// </value>
        public static Font HeaderFont { get; } = new Font(s_defaultFontFamily, s_headerFontSize);

        /// <summary>
        /// Base margins for the document; the bottom value is raised to 100 when the list control
        /// is used.
        /// </summary>
        internal static readonly Margins SafestMinimalMargins = new Margins(25, 25, 25, 25);

        /// <summary>
        /// Generates the RDL definition for a image report (such is the LPR report)
        /// </summary>
        /// <param name="data">Table containing the report's data</param>
        /// <param name="exportSettings">Export settings provided by the report</param>
        /// <param name="fieldsToEnhance">Fields which will be modified by this method to be enhanced</param>
        /// <param name="layoutOrientation">Layout orientation that will be used in the produced report</param>
        /// <returns>A valid RDL definition for the specified report.</returns>
        public static string GenerateImageRdl(DataTable data, IReportExporterSettings exportSettings, LayoutOrientation layoutOrientation, IList<IField> fieldsToEnhance)
        {
            // The guards run before any source is built, so a null argument fails before any table
            // is touched.
            Lantedor.Guard.ArgumentNotNull(data, nameof(data));
            Lantedor.Guard.ArgumentNotNull(exportSettings, nameof(exportSettings));
            Lantedor.Guard.ArgumentNotNull(fieldsToEnhance, nameof(fieldsToEnhance));

            var headers = exportSettings.Headers.ToList();
            var sources = new RdlSourceList();

            // The main source only receives fields that pass the visibility checks and exist as
            // columns in the data.
            CreateMainDataSource(data, exportSettings.Fields, out var mainSource);
            sources.Add(mainSource);

            // A footer source is added only when footer data exists; FooterFields must then be
            // non-null or the guard in CreateFooterDataSource throws.
            if (exportSettings.FooterData != null)
            {
                CreateFooterDataSource(exportSettings.FooterData, exportSettings.FooterFields, out var footerSource);
                sources.Add(footerSource);
            }

            // Only the main source is measured, so footer content never affects column widths or
            // row heights.
            var userOptions = CreateReportRenderingOptionsBag(layoutOrientation, fieldsToEnhance, mainSource);

            var writer = new EnhancedImageXmlWriter(sources, mainSource, headers);
            string rdlDefinition = writer.CreateReportDefinition(userOptions);
            return rdlDefinition;
        }

        private static void CreateFooterDataSource(DataTable footer, IEnumerable<IField> footerFields, out RdlSource footerDataSource)
        {
            Lantedor.Guard.ArgumentNotNull(footer, nameof(footer));
            Lantedor.Guard.ArgumentNotNull(footerFields, nameof(footerFields));

            // The source wraps the caller's table itself, and the table is then renamed to
            // "FooterData" in place.
            footerDataSource = new RdlSource(footer);

            //Table for summary fields
            footer.TableName = "FooterData";
            var footSource = footerDataSource;
            foreach (IField footerField in footerFields)
            {
                footSource.Fields.Add(new RdlField(footerField));
            }
        }

        private static void CreateMainDataSource(DataTable data, IEnumerable<IField> fields, out RdlSource mainDataSource)
        {
            mainDataSource = new RdlSource(data);

            // Null entries and fields that are hidden, unprintable or not displayable are skipped.
            foreach (var configuredField in fields)
            {
                //Remove some fields
                bool isVisibleField = configuredField != null && configuredField.IsVisible && configuredField.IsPrintable && configuredField.IsDisplayable;
                // Fields with no matching column are dropped, so every RdlField in the main source
                // maps to a real column.
                if (isVisibleField && data.Columns.Contains(configuredField.Name))
                {
                    RdlField newReportField = new RdlField(configuredField);
                    mainDataSource.Fields.Add(newReportField);
                }
            }
        }

        private static ReportRenderingOptions CreateReportRenderingOptionsBag(LayoutOrientation layoutOrientation, IList<IField> fieldsToEnhance, RdlSource mainSource)
        {
            // Each field to enhance gets the ActualSizeClip image sizing, keyed by name; duplicate
            // names make ToDictionary throw.
            var userDisplayOptions = fieldsToEnhance.ToDictionary(f => f.Name, v => (IReportDefinitionLanguageDisplayOptions) new ReportDefinitionLanguageDisplayOptions(ReportDefinitionLanguageImageSizing.ActualSizeClip));

            var letterPaperSize = AutoVuReportHelper.GetLetterReportPaperSize(layoutOrientation).ToSize();
            const double listHorizontalClearance = 3;
            var documentMargins = SafestMinimalMargins;
            if (s_useListRdlControl)
            {  // Extra space on the bottom if using the new list control to ensure the footer is not overlapping with the table
                documentMargins.Bottom = 100;
            }

            // Horizontal clearance is 5 with the list control and 3 without it; since
            // s_useListRdlControl is true, 5 is used.
            var userOptions = new ReportRenderingOptions(layoutOrientation, s_useListRdlControl ? listHorizontalClearance + 2 : listHorizontalClearance, PixelsPerInch, s_useListRdlControl, s_defaultNumberOfRowPerPage)
            {
                SheetSize = letterPaperSize, 
                DocumentMargins = documentMargins, 
                UserDisplayOptions = userDisplayOptions, 
                HideDuplicates = true, 
                DisplayGrid = false
            };

            // The enhanced (image) fields are left out of text measurement, so they get no entry
            // in the computed column widths.
            var fieldNameToIgnore = userDisplayOptions.Keys.ToList();

            // Figuring out the size of the table to create a proper rdl layout.
            var mainTableDimensions = GetCellsDimensions(mainSource, fieldNameToIgnore);
            var columnWidths = mainTableDimensions.ColumnWidths;
            var rowHeights = mainTableDimensions.RowHeights;

            // Pixel measurements become inches here, because the available width and the layout
            // are in inches.
            columnWidths = columnWidths.ToInch(userOptions.PixelPerInch);
            rowHeights = rowHeights.ToInch(userOptions.PixelPerInch);

            columnWidths = GetExtendedColumns(columnWidths, userOptions.AvailableWidth); // Extend columns to take the available horizontal space

            // Update some user options with new information.
            userOptions.ColumnWidths = columnWidths;
            userOptions.RowHeights = rowHeights;
            return userOptions;
        }

        /// <summary>
        /// Holds the measured sizes: a width per field and a height per row position.
        /// </summary>
        private class DataTableDimensions<T> where T : struct
        {
            public readonly IDictionary<RdlField, T> ColumnWidths;
            public readonly IDictionary<int, T> RowHeights;

            public DataTableDimensions(IDictionary<RdlField, T> columnWidths, IDictionary<int, T> rowHeights)
            {
                ColumnWidths = columnWidths;
                RowHeights = rowHeights;
            }
        }

        /// <summary>
        /// For each non-ignored field, column width is the widest of its header title (measured in
        /// HeaderFont) and its cells. Row height is the tallest cell across all measured columns at
        /// that row position, seeded with the header title height of the first field to reach it.
        /// Fields of a table with no rows get no entries.
        /// </summary>
        private static DataTableDimensions<double> GetCellsDimensions(RdlSource mainTableSource, IList<string> fieldsToIgnore)
        {
            var columnWidths = new Dictionary<RdlField, double>();
            var rowHeights = new Dictionary<int, double>();

            foreach (var field in mainTableSource.Fields)
            {
                if (mainTableSource.Data.Columns.Contains(field.Name))
                {
                    int columnIndex = mainTableSource.Data.Columns.IndexOf(field.Name);
                    int rowIndex = 0;

                    if (!fieldsToIgnore.Contains(field.Name))
                    {
                        foreach (var row in mainTableSource.Data.Rows)
                        {
                            var rowContent = ((DataRow)row).ItemArray[columnIndex];
                            Size stringSize;
                            // Dates are formatted with DefaultDateTimeFormat and measured as a
                            // single line. Every other value goes through GetCellSize, which may
                            // split it into several lines.
                            if (rowContent is DateTime)
                            {
                                rowContent = ((DateTime)rowContent).ToString(DefaultDateTimeFormat);
                                stringSize = GetTextWidth(rowContent.ToString(), DefaultFont);
                            }
                            else
                            {
                                // Cell size
                                stringSize = GetCellSize(rowContent.ToString(), DefaultFont);
                            }

                            if (columnWidths.ContainsKey(field))
                            {
                                columnWidths[field] = Math.Max(columnWidths[field], stringSize.Width);
                            }
                            else
                            {
                                // The header title is measured only when a column first gets an
                                // entry, so it sets the minimum width.
                                var defaultSize = GetCellSize(field.Title, HeaderFont);
                                columnWidths.Add(field, Math.Max(defaultSize.Width, stringSize.Width));
                            }

                            if (rowHeights.ContainsKey(rowIndex))
                            {
                                rowHeights[rowIndex] = Math.Max(rowHeights[rowIndex], stringSize.Height);
                            }
                            else
                            {
                                var defaultSize = GetCellSize(field.Title, HeaderFont);
                                rowHeights.Add(rowIndex, Math.Max(defaultSize.Height, stringSize.Height));
                            }

                            rowIndex++;
                        }
                    }
                }
            }
            return new DataTableDimensions<double>(columnWidths, rowHeights);
        }

        /// <summary>
        /// Returns the full measured size, not only its width; a null font falls back to
        /// DefaultFont.
        /// </summary>
        private static Size GetTextWidth(string cellData, Font measurementFont = null)
        {
            return measurementFont == null ? MeasureStringSize(cellData, DefaultFont) : MeasureStringSize(cellData, measurementFont);
        }

        /// <summary>
        /// Splits the text into pieces on spaces, or on underscores when there is no space. Pieces
        /// of 5 to 19 characters are measured and the widest one wins. A piece of 20 or more
        /// characters has its first 18 characters measured and the rest from index 19 appended as a
        /// new piece. The returned height is that width's height times the piece count. Example: a
        /// 22-character word yields an 18-character measure plus a 3-character piece that is too
        /// short to measure, so the height is doubled.
        /// </summary>
        internal static Size GetCellSize(string stringToMeasure, Font measurementFont = null)
        {
            if (measurementFont == null)
            {
                // Without a font, measurement falls back to the same family and size as
                // DefaultFont.
                measurementFont = new Font(s_defaultFontFamily, s_defaultFontSize);
            }

            var measures = stringToMeasure.Split(' ').ToList();
            if (measures.Count == 1)
            {
                measures = stringToMeasure.Split('_').ToList();
            }

            // Starts at zero width, so the first measured piece with any width replaces it.
            Size size = new Size(); // For comparison
            for (int i = 0; i < measures.Count; i++)
            {
                var measure = measures[i];
                if (measure.Length >= 5)
                {
                    if (measure.Length >= 20)
                    {
                        var firstPart = measure.Substring(0, 18);
                        var secondPart = measure.Substring(19, measure.Length - 19);
                        measures.Add(secondPart);
                        UpdateStringSizeIfMeasurementLarger(firstPart, measurementFont, ref size);
                    }
                    else
                    {
                        UpdateStringSizeIfMeasurementLarger(measure, measurementFont, ref size);
                    }
                }
            }

            // Nothing was measured when every piece was shorter than 5 characters, so the whole
            // string is measured instead.
            if (size.IsEmpty)
            {
                UpdateStringSizeIfMeasurementLarger(stringToMeasure, measurementFont, ref size);
            }

            return new Size(size.Width, size.Height * measures.Count());
        }

        /// <summary>
        /// Spreads the leftover width evenly over all columns. Example: widths 1 and 2 with 5
        /// available gives an extension of 1 each, so 2 and 3. When the leftover is negative the
        /// columns shrink, but a column whose result would be zero or less keeps its original
        /// width. With no columns the loop does nothing and an empty copy is returned.
        /// </summary>
        internal static IDictionary<T, double> GetExtendedColumns<T>(IDictionary<T, double> columnWidths, double availableWidth)
        {
            var result = new Dictionary<T, double>(columnWidths);
            // As long as there is space on the page
            var columnTotalWidth = columnWidths.Sum(x => x.Value);

            var extendBy = (availableWidth - columnTotalWidth) / columnWidths.Count; // extend all columns with the same amount
            foreach (var column in columnWidths)
            {
                var extendedValue = column.Value + extendBy;
                if (extendedValue > 0d)
                {
                    result[column.Key] = extendedValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Divides every value by the pixels-per-inch figure into a new dictionary and throws when
        /// that figure is zero.
        /// </summary>
        private static IDictionary<T, double> ToInch<T>(this IDictionary<T, double> dictionary, float ppi)
        {
            if (Math.Abs(ppi) < float.Epsilon)
            {
                throw new ArgumentException("Pixel-per-inch cannot be 0");
            }

            var resultDictionary = new Dictionary<T, double>(dictionary.Count);

            for (int i = 0; i < dictionary.Count; i++)
            {
                T key = dictionary.ElementAt(i).Key;
                resultDictionary[key] = dictionary[key] / ppi;
            }

            return resultDictionary;
        }

        internal static Size MeasureStringSize(string s, Font font)
        {
            // TextRenderer measures GDI text in pixels for the given font.
            return System.Windows.Forms.TextRenderer.MeasureText(s, font);
        }

        /// <summary>
        /// Replaces the size only when the new measurement is wider, so the kept height is the one
        /// that came with the widest text.
        /// </summary>
        private static void UpdateStringSizeIfMeasurementLarger(string s, Font font, ref Size size)
        {
            var newMeasure = MeasureStringSize(s, font);

            if (newMeasure.Width > size.Width)
            {
                size = newMeasure;
            }
        }

        /// <summary>
        /// Removes every table column that no field of the source names, walking backwards so that
        /// each removal does not shift the indices still to be visited.
        /// </summary>
        private static void RemoveUnusedColumns(RdlSource dataSource)
        {
            for (int i = dataSource.Data.Columns.Count - 1; i >= 0; i--)
            {
                var column = dataSource.Data.Columns[i];
                var field = dataSource.Fields.Select(f => f.Name).Contains(column.ColumnName);

                if (!field)
                {
                    dataSource.Data.Columns.RemoveAt(i);
                }
            }
        }
    }
}
