/*
 * Builds a report definition (RDL XML) as a string from a set of data sources, laying out the main
 * source's rows as images alongside text fields. CreateReportDefinition validates the rendering
 * options, writes the report header, data sources and data sets, and then chooses one of two body
 * layouts. In list mode, every NumberOfRowPerPage consecutive rows are folded into one data row
 * through _ItemN columns, and each slot is drawn in its own rectangle that hides when unused.
 * Otherwise, each row's image bytes are embedded and each row gets absolutely positioned images
 * plus a one-row table. All helpers write through the shared m_xmlWriter and several of them
 * change the main DataTable's columns and rows, so the call order inside CreateReportDefinition
 * matters.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Lantedor.Platform.Interfaces.Reporting;
    using Lantedor.Synergis.Reporting;
    using Lantedor.Synergis.Reporting.RDL;

    /// <summary>
    /// Serializes image heavy report definitions.
    /// </summary>
    internal class EnhancedImageXmlWriter
    {
        /// <summary>
        /// Name of the extra int column and RDL field that holds how many original rows were folded
        /// into a grouped row. The GUID suffix (32 hex digits, "N" format) makes a clash with a
        /// real column name unlikely. It is written by DivideDataTableInGroups and read by the
        /// Hidden expressions in GenerateMainSourceAsList.
        /// </summary>
        internal static readonly string s_compositeRowCountFieldName = $"CompositeGroupedRowsCountInGroup{Guid.NewGuid().ToString("N")}";

        /// <summary>
        /// Upper bound for column widths. CreateDetailFakeTable divides it by 100 (4.55 in), while
        /// the explicit table cells compare ColumnWidths values against it directly.
        /// </summary>
        internal static readonly double s_maxTextColumnWidth = 455d;

        internal static readonly double s_minTextColumnWidth = 0d;

        /// <summary>
        /// Per-process column name that holds, for each row, the list of embedded image names built
        /// by GenerateEmbeddedImage. It is added only when the list control is not used.
        /// </summary>
        private static readonly string s_imageListColumnName = $"imageList{Guid.NewGuid().ToString("N")}";

        /// <summary>
        /// Per-process column name that receives each row's zero-based position in
        /// GenerateEmbeddedImage.
        /// </summary>
        private static readonly string s_rowIndexColumnName = $"rowidx{Guid.NewGuid().ToString("N")}";

        private readonly IList<KeyValuePair<string, string>> m_dataHeaders;

        private readonly RdlSource m_mainDataSource;

        private readonly RdlSourceList m_sources;

        /// <summary>
        /// Assigned at the start of each CreateReportDefinition call and read by every private
        /// helper, so the helpers depend on that call having run first.
        /// </summary>
        private ReportRenderingOptions m_renderingOptions;

        /// <summary>
        /// Exists only inside the using block of CreateReportDefinition, and every Write* and
        /// Generate* method writes to it. Calling a helper outside that call would use a disposed
        /// or unassigned writer.
        /// </summary>
        private XmlWriter m_xmlWriter;

        /// <summary>
        /// Placeholder image bytes, loaded once per instance. They are embedded under the name
        /// NoImageEmbedded in the explicit (non-list) layout.
        /// </summary>
        private byte[] NoImageByteArray { get; } = RdlHelper.GetNoImageData();

        #region Public methods

        /// <summary>
        /// Keeps references to the caller's sources, so the column and row changes made later by
        /// CreateReportDefinition land on the caller's DataTable objects.
        /// </summary>
        public EnhancedImageXmlWriter(RdlSourceList sources, RdlSource mainDataSource, IList<KeyValuePair<string, string>> dataHeaders)
        {
            m_sources = sources;
            m_mainDataSource = mainDataSource;
            m_dataHeaders = dataHeaders;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Writes one absolutely positioned textbox, in inches, for the fake tables and image
        /// labels. Header cells get underline, bold and the header font size; data cells get the
        /// default font size and a solid border.
        /// </summary>
        public void WriteTableTextBox(string textToPut, bool isHeader, string tableName, double columnWidth, double height, double horizontalOffset, double verticalOffset)
        {
            m_xmlWriter.WriteStartElement("Textbox");
            // The GUID suffix keeps textbox names unique even when the same table name and field
            // are written once per slot.
            m_xmlWriter.WriteAttributeString("Name", $"{tableName}{"Field"}{Guid.NewGuid().ToString("N")}");
            m_xmlWriter.WriteElementString("CanGrow", "false");
            // Invariant formatting keeps the decimal point as '.', whatever the current culture,
            // so a width of 1.5 becomes "1.5in" rather than "1,5in".
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{columnWidth}in"));
            m_xmlWriter.WriteElementString("Left", FormattableString.Invariant($"{horizontalOffset}in"));
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{height}in"));
            m_xmlWriter.WriteElementString("Top", FormattableString.Invariant($"{verticalOffset}in"));
            m_xmlWriter.WriteElementString("Value", textToPut);
            m_xmlWriter.WriteStartElement("Style");
            m_xmlWriter.WriteElementString("TextAlign", "Center");
            m_xmlWriter.WriteElementString("VerticalAlign", "Middle");
            if (isHeader)
            {
                m_xmlWriter.WriteElementString("TextDecoration", "Underline");
                m_xmlWriter.WriteElementString("FontWeight", "Bold");
                m_xmlWriter.WriteElementString("FontSize", FormattableString.Invariant($"{EnhancedImageRdlGenerator.HeaderFont.SizeInPoints}pt"));
            }
            else
            {
                m_xmlWriter.WriteElementString("FontSize", FormattableString.Invariant($"{EnhancedImageRdlGenerator.DefaultFont.SizeInPoints}pt"));
                m_xmlWriter.WriteStartElement("BorderStyle");
                m_xmlWriter.WriteElementString("Default", "Solid");
                m_xmlWriter.WriteEndElement();
            }

            m_xmlWriter.WriteEndElement();     // Style
            m_xmlWriter.WriteEndElement();     // TextBox
        }

        /// <summary>
        /// Produces the whole definition in one pass: the Report element opened in
        /// GenerateReportInformation is closed at the end, and the string is returned after a
        /// flush. The main DataTable gains columns (and in list mode loses rows), so a second call
        /// on the same source instance would try to add the same _ItemN column names again.
        /// DataColumnCollection.Add throws DuplicateNameException in that case.
        /// </summary>
        internal string CreateReportDefinition(ReportRenderingOptions renderingBag)
        {
            Guard.ArgumentNotNull(renderingBag, nameof(renderingBag));
            ValidateRenderingOptions(renderingBag);
            m_renderingOptions = renderingBag;
            using (var stringWriter = new StringWriter())
            using (m_xmlWriter = new XmlTextWriter(stringWriter) { Formatting = Formatting.Indented })
            {
                // Writes the XML declaration, opens Report and writes the page header; the Report
                // element stays open until the last WriteEndElement below.
                GenerateReportInformation();
                m_xmlWriter.WriteStartElement("DataSources");
                // Each source gets a DataSource named by its Id, which is the same text
                // GenerateDataSet writes as DataSourceName, so the two loops must use the same
                // ids.
                foreach (RdlSource source in m_sources)
                {
                    GenerateDataSource(source);
                }

                m_xmlWriter.WriteEndElement();
                m_xmlWriter.WriteStartElement("DataSets");
                // For the main source this also adds the _ItemN and composite-count columns to the
                // DataTable, which DivideDataTableInGroups later fills, so it must run before the
                // body is generated.
                foreach (RdlSource source in m_sources)
                {
                    GenerateDataSet(source);
                }

                m_xmlWriter.WriteEndElement();
                // Fields whose Name is a key of UserDisplayOptions are treated as image fields;
                // every other main field goes to the text table. Except is set-based, so duplicate
                // RdlField entries appear only once in the table list.
                List<string> topDisplayedImageFieldNames = m_renderingOptions.UserDisplayOptions.Keys.ToList();
                List<RdlField> mainTopRdlImageFields = m_mainDataSource.Fields.Where(f => topDisplayedImageFieldNames.Contains(f.Name)).ToList();
                List<RdlField> mainRdlTableFields = m_mainDataSource.Fields.Except(mainTopRdlImageFields).ToList();
                IDictionary<string, ImageInformation> imageDictionary = new Dictionary<string, ImageInformation>();
                // Only the explicit layout embeds image bytes in the definition; the list layout
                // reads images straight from the data set fields.
                if (!m_renderingOptions.UseListRdlControl)
                {
                    m_xmlWriter.WriteStartElement("EmbeddedImages");
                    m_xmlWriter.WriteStartElement("EmbeddedImage");
                    m_xmlWriter.WriteAttributeString("Name", "NoImageEmbedded");
                    m_xmlWriter.WriteElementString("MIMEType", RdlHelper.RdlImageType[EnhancedImageRdlGenerator.s_defaultImageType]);
                    m_xmlWriter.WriteElementString("ImageData", Convert.ToBase64String(NoImageByteArray));
                    m_xmlWriter.WriteEndElement();

                    // Both helper columns must exist before GenerateEmbeddedImage writes into
                    // every row, and before WriteExplicitImagesForRowIndex reads the image list
                    // back.
                    m_mainDataSource.Data.Columns.Add(s_rowIndexColumnName, typeof(int));
                    m_mainDataSource.Data.Columns.Add(s_imageListColumnName, typeof(List<string>));
                    GenerateEmbeddedImage(imageDictionary);
                    // Closes EmbeddedImages, after the placeholder and any per-row images written
                    // by GenerateEmbeddedImage.
                    m_xmlWriter.WriteEndElement();
                }

                m_xmlWriter.WriteStartElement("Body");
                m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{m_renderingOptions.AvailableHeight}in"));
                m_xmlWriter.WriteStartElement("ReportItems");
                if (m_renderingOptions.UseListRdlControl)
                {
                    GenerateMainSourceAsList(mainTopRdlImageFields, mainRdlTableFields);
                }
                else
                {
                    // The explicit layout starts 0.5 in down the body. Header lines and each row's
                    // images and table then push this tracker further down.
                    double heigthTracker = 0.5;
                    if (m_dataHeaders != null)
                    {
                        AddHeaders(ref heigthTracker);
                    }

                    GenerateExplicitImageAndTables(mainTopRdlImageFields, mainRdlTableFields, imageDictionary, ref heigthTracker);
                }

                // Closes ReportItems; the next line closes Body.
                m_xmlWriter.WriteEndElement();
                m_xmlWriter.WriteEndElement();
                // In list mode the data headers go to a page footer. In the explicit layout they
                // were already written as body textboxes by AddHeaders.
                if (m_renderingOptions.UseListRdlControl && m_dataHeaders != null)
                {
                    GenerateFooter();
                }

                // Closes the Report element opened in GenerateReportInformation; Flush makes sure
                // all buffered text reaches the StringWriter before it is read.
                m_xmlWriter.WriteEndElement();
                m_xmlWriter.Flush();
                return stringWriter.ToString();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes one textbox per header pair and moves the tracker 0.2 in per pair, even when
        /// AppendTextbox skips an empty value. Starting at 0.5 with three pairs gives tops of 0.5,
        /// 0.7 and 0.9, and leaves the tracker at 1.1.
        /// </summary>
        private void AddHeaders(ref double heightTracker)
        {
            foreach (KeyValuePair<string, string> pair in m_dataHeaders)
            {
                AppendTextbox(pair.Key, pair.Value, heightTracker);
                heightTracker += 0.2;
            }
        }

        /// <summary>
        /// Nothing is written when the value is null or empty. With an empty header the text is the
        /// value alone; otherwise it reads "header : value".
        /// </summary>
        private void AppendTextbox(string header, string value, double height)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string topHeight = FormattableString.Invariant($"{height}in");
                m_xmlWriter.WriteStartElement("Textbox");
                m_xmlWriter.WriteAttributeString("Name", $"textbox{Guid.NewGuid().ToString("N")}");
                m_xmlWriter.WriteElementString("Value", string.IsNullOrEmpty(header) ? $"{value}" : $"{header} : {value}");
                m_xmlWriter.WriteElementString("CanGrow", "true");
                m_xmlWriter.WriteElementString("Top", topHeight);
                m_xmlWriter.WriteElementString("Left", ".5in");
                m_xmlWriter.WriteElementString("Height", ".5in");
                m_xmlWriter.WriteStartElement("Style");
                m_xmlWriter.WriteElementString("FontFamily", EnhancedImageRdlGenerator.s_defaultFontFamily);
                m_xmlWriter.WriteEndElement();
                m_xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// We have to fake a table with textboxes for the moment as the TableControl doesn't allow for having NamedImage and Rdl fields in the same table along with varying rows across a single table.
        /// </summary>
        private double CreateDetailFakeTable(IList<RdlField> mainRdlTableFields, double startVerticalOffset, string tableName, int itemCounter)
        {
            // Enumerable.Max throws InvalidOperationException on an empty RowHeights, so list mode
            // needs at least one row height. The result is bounded by Clamp to 0–0.5 and used
            // directly as inches.
            double rowHeight = m_renderingOptions.RowHeights.Max(x => x.Value).Clamp(0d, 0.5d); //  Max Height we have to put into that shared container between image and textbox

            // Margins are in hundredths of an inch, so a Left of 50 starts the first column at 0.5
            // in.
            double offset = m_renderingOptions.DocumentMargins.Left / 100f;
            double verticalOffset = startVerticalOffset;
            const double heightOfFakeTableRow = 0.25;
            // Column titles are written only above the first slot of a grouped row; later slots
            // reuse the space without a header line.
            if (itemCounter == 0)
            {
                foreach (RdlField field in mainRdlTableFields)
                {
                    double columnW = 0;
                    // When the field has no width entry, TryGetValue sets columnW to 0, and Clamp
                    // keeps it at the 0 lower bound.
                    m_renderingOptions.ColumnWidths.TryGetValue(field, out columnW);
                    columnW = columnW.Clamp(s_minTextColumnWidth / 100d, s_maxTextColumnWidth / 100d);
                    WriteTableTextBox(field.Title, isHeader: true, tableName: tableName, columnWidth: columnW, height: heightOfFakeTableRow, horizontalOffset: offset, verticalOffset: verticalOffset);
                    offset += columnW;
                }
            }

            offset = m_renderingOptions.DocumentMargins.Left / 100f;
            // The header band of 0.25 in is skipped for every slot, including slots that wrote no
            // headers, so each text block is always 0.25 in plus the row height.
            verticalOffset += heightOfFakeTableRow;

            foreach (RdlField field in mainRdlTableFields)
            {
                double columnW = 0;
                m_renderingOptions.ColumnWidths.TryGetValue(field, out columnW);
                columnW = columnW.Clamp(s_minTextColumnWidth / 100d, s_maxTextColumnWidth / 100d);
                string name = field.Name;
                // Slot 0 reads the field's own column; slot z reads the Name_Itemz column filled
                // by DivideDataTableInGroups.
                if (itemCounter > 0)
                {
                    name += $"_Item{itemCounter}";
                }

                // RDL expression that binds the textbox to the current data row's field value.
                string indexStr = "=Fields!" + name + ".Value";
                WriteTableTextBox(indexStr, isHeader: false, tableName: tableName, columnWidth: columnW, height: rowHeight, horizontalOffset: offset, verticalOffset: verticalOffset);
                offset += columnW;
            }

            // Returns the height used by this text block: 0.25 + rowHeight. With a row height of
            // 0.5 that is 0.75 in, which GenerateMainSourceAsList subtracts from the slot height
            // to size the images.
            return verticalOffset + rowHeight - startVerticalOffset;
        }

        /// <summary>
        /// Lays out the image fields in equal-width columns across AvailableWidth. Each column has
        /// a title label, a "No Image" notice that shows only when the field is empty, and a
        /// database-bound image. First() throws InvalidOperationException when there are no image
        /// fields, so list mode needs at least one displayed image field.
        /// </summary>
        private void CreateImagesSideBySide(IList<RdlField> mainRdlImageFields, double verticalInchOffset, int itemCounter, double availableHeight)
        {
            Size textSize = EnhancedImageRdlGenerator.MeasureStringSize(mainRdlImageFields.First().Title, EnhancedImageRdlGenerator.HeaderFont);
            // The label height is the measured pixel height of the first field's title divided by
            // PixelPerInch, capped at 0.25 in. For example, 20 px at 100 px/in gives 0.2 in.
            double labelHeight = ((double)textSize.Height / (double)m_renderingOptions.PixelPerInch).Clamp(0d, 0.25d);
            double imageHeight = availableHeight - labelHeight;
            // When the label would use all of the available height or more, the label is shrunk to
            // 5% of it and the image keeps the remaining 95%.
            if (availableHeight - labelHeight <= 0)
            {
                labelHeight = availableHeight * .05;
                imageHeight = availableHeight - labelHeight;
            }

            const double approxBorderSize = .95;
            const double borderMarginForTopSpace = 0.03;
            // The image is drawn at 95% of its band and moved down by 3% of the band. With a 1.8
            // in band, that is a 1.71 in image starting 0.054 in below the label.
            double height = imageHeight * approxBorderSize;
            double spacingThatShouldIHate = imageHeight * borderMarginForTopSpace;
            // With 4 image fields and 8 in available, each column is 2 in wide and starts at
            // margin + 0, 2, 4 and 6 in.
            double width = m_renderingOptions.AvailableWidth / mainRdlImageFields.Count;

            int row = 0;
            foreach (RdlField field in mainRdlImageFields)
            {
                double horizontalOffset = (m_renderingOptions.DocumentMargins.Left / 100f) + (row * width);
                string name = field.Name;
                if (itemCounter > 0)
                {
                    name += $"_Item{itemCounter}";
                }

                WriteTableTextBox(field.Title, isHeader: true, tableName: "ImageHeaderTable", width, labelHeight, horizontalOffset, verticalInchOffset);
                string indexStr = "=Fields!" + name + ".Value";
                // The notice sits where the image starts and has the label's height. It is hidden
                // whenever the slot's field holds a value.
                WriteConditionalFieldTextBoxForField(name, "No Image", width: width, labelHeight, horizontalOffset: horizontalOffset, verticalOffset: verticalInchOffset + labelHeight);
                // The lookup uses the unsuffixed field name, because display options are keyed by
                // the main field, not by the _ItemN copies.
                IReportDefinitionLanguageDisplayOptions associatedDisplayOption = m_renderingOptions.UserDisplayOptions[field.Name];
                #region Write Fixed Image

                m_xmlWriter.WriteStartElement("Image");
                m_xmlWriter.WriteAttributeString("Name", $"{name}{Guid.NewGuid().ToString("N")}");
                m_xmlWriter.WriteElementString("Value", indexStr);
                m_xmlWriter.WriteElementString("MIMEType", RdlHelper.RdlImageType[EnhancedImageRdlGenerator.s_defaultImageType]);
                // Database source means the image bytes come from the bound field value at render
                // time, unlike the Embedded source used by the explicit layout.
                m_xmlWriter.WriteElementString("Source", "Database");
                m_xmlWriter.WriteElementString("Sizing", RdlHelper.RdlImageSizing[associatedDisplayOption.ReportDefinitionLanguageImageSizing]);
                m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{height}in"));
                m_xmlWriter.WriteElementString("Left", FormattableString.Invariant($"{horizontalOffset}in"));
                m_xmlWriter.WriteElementString("Top", FormattableString.Invariant($"{verticalInchOffset + labelHeight + spacingThatShouldIHate}in"));

                m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{width}in"));
                m_xmlWriter.WriteStartElement("Style");
                m_xmlWriter.WriteElementString("TextAlign", "Center");
                m_xmlWriter.WriteElementString("VerticalAlign", "Middle");
                m_xmlWriter.WriteEndElement(); // Style Element

                m_xmlWriter.WriteEndElement(); // Image Element.

                #endregion
                row++;
            }
        }

        /// <summary>
        /// For every main field, adds N-1 copies named Name_Item1 … Name_Item(N-1) with the same
        /// type to the DataTable, and declares each as a data set field. With N = 3 and a field
        /// Plate, that adds Plate_Item1 and Plate_Item2; N = 1 adds nothing.
        /// </summary>
        private void CreateItemColumns(RdlSource mainDataSource, int numberOfRowPerPage)
        {
            foreach (RdlField field in mainDataSource.Fields)
            {
                for (int i = 1; i < numberOfRowPerPage; i++)
                {
                    string name = field.Name + $"_Item{i}";
                    // The string indexer returns null for a missing column, so each main field
                    // must have a column of the same name.
                    Type type = mainDataSource.Data.Columns[field.Name].DataType;
                    mainDataSource.Data.Columns.Add(name, type);
                    m_xmlWriter.WriteStartElement("Field");
                    m_xmlWriter.WriteAttributeString("Name", name);
                    m_xmlWriter.WriteElementString("DataField", name);
                    m_xmlWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Folds every group of N consecutive rows into the group's first row, copying rows 2..N
        /// into its _Item1.._Item(N-1) columns and storing the group size. With 7 rows and N = 3:
        /// row 0 takes rows 1 and 2 (count 3), row 3 takes rows 4 and 5 (count 3), row 6 is alone
        /// (count 1). Rows 1, 2, 4 and 5 are then removed.
        /// </summary>
        private void DivideDataTableInGroups(RdlSource mainDataSource, int numberOfRowPerPage)
        {
            int rowNumber = mainDataSource.Data.Rows.Count;
            int totalNumberOfGroup = rowNumber / numberOfRowPerPage;
            int remainingRows = rowNumber % numberOfRowPerPage;
            // The capacity is an upper bound on removed indexes, N-1 for each full group plus at
            // most N-1 for the remainder.
            var indexesOfRowToRemove = new List<int>((totalNumberOfGroup + 1) * (numberOfRowPerPage - 1));

            for (int i = 0; i < totalNumberOfGroup; i++)
            {
                int firstRowOfGroup = i * numberOfRowPerPage;
                DataRow currentRow = mainDataSource.Data.Rows[firstRowOfGroup];
                int subIndexCtr = 1;
                for (int j = firstRowOfGroup + 1; j < firstRowOfGroup + numberOfRowPerPage; j++)
                {
                    DataRow itemToMove = mainDataSource.Data.Rows[j];
                    foreach (RdlField field in mainDataSource.Fields)
                    {
                        string fieldName = field.Name + $"_Item{subIndexCtr}";
                        currentRow[fieldName] = itemToMove[field.Name];
                    }

                    indexesOfRowToRemove.Add(j);

                    subIndexCtr++;
                }

                // This count drives the Hidden expressions, so slots at or beyond it are not
                // shown.
                currentRow[s_compositeRowCountFieldName] = numberOfRowPerPage;
            }

            if (remainingRows > 0)
            {
                int firstRowOfRemainingItem = totalNumberOfGroup * numberOfRowPerPage;
                DataRow currentRow = mainDataSource.Data.Rows[firstRowOfRemainingItem];
                // Starts at 1 because the first leftover row is the host row itself; with one
                // leftover row the loop does not run and only the count is set.
                for (int z = 1; z < remainingRows; z++)
                {
                    int idx = firstRowOfRemainingItem + z;
                    DataRow itemToMove = mainDataSource.Data.Rows[idx];
                    foreach (RdlField field in mainDataSource.Fields)
                    {
                        string fieldName = field.Name + $"_Item{z}";
                        currentRow[fieldName] = itemToMove[field.Name];
                    }

                    indexesOfRowToRemove.Add(idx);
                }

                currentRow[s_compositeRowCountFieldName] = remainingRows;
            }

            //  In descending order!!!! Very important
            foreach (int index in indexesOfRowToRemove.OrderByDescending(i => i))
            {
                // RemoveAt shifts every later row down by one, so removing the highest index first
                // keeps the other collected indexes pointing at the intended rows. In the 7-row
                // example, indexes 5, 4, 2 and 1 are removed in that order.
                mainDataSource.Data.Rows.RemoveAt(index);
            }
        }

        /// <summary>
        /// Declares a data set named after the source's table and tied to the data source by Id.
        /// Only fields that have a matching column are listed. For the main source, it also
        /// declares the _ItemN fields and the composite-count field and adds those columns to the
        /// table.
        /// </summary>
        private void GenerateDataSet(RdlSource source)
        {
            m_xmlWriter.WriteStartElement("DataSet");
            m_xmlWriter.WriteAttributeString("Name", source.Data.TableName);
            m_xmlWriter.WriteStartElement("Query");
            m_xmlWriter.WriteElementString("DataSourceName", source.Id.ToString());
            m_xmlWriter.WriteElementString("CommandType", "Text");
            m_xmlWriter.WriteElementString("CommandText", string.Empty);

            m_xmlWriter.WriteElementString("Timeout", "30");
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteStartElement("Fields");
            foreach (RdlField field in source.Fields)
            {
                // Fields without a backing column are left out of the data set declaration.
                if (source.Data.Columns.Contains(field.Name))
                {
                    m_xmlWriter.WriteStartElement("Field");
                    m_xmlWriter.WriteAttributeString("Name", field.Name);
                    m_xmlWriter.WriteElementString("DataField", field.Name);
                    m_xmlWriter.WriteEndElement();
                }
            }

            if (source == m_mainDataSource)
            {
                // Runs while the Fields element is still open, so the Field elements that
                // CreateItemColumns writes end up inside it.
                CreateItemColumns(source, m_renderingOptions.NumberOfRowPerPage);
                source.Data.Columns.Add(s_compositeRowCountFieldName, typeof(int));
                m_xmlWriter.WriteStartElement("Field");
                m_xmlWriter.WriteAttributeString("Name", s_compositeRowCountFieldName);
                m_xmlWriter.WriteElementString("DataField", s_compositeRowCountFieldName);
                m_xmlWriter.WriteEndElement();
            }

            // Closes Fields; the next line closes DataSet.
            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes a connection entry whose Name is the source Id, matching the DataSourceName
        /// written by GenerateDataSet, with an empty connect string.
        /// </summary>
        private void GenerateDataSource(RdlSource source)
        {
            m_xmlWriter.WriteStartElement("DataSource");
            m_xmlWriter.WriteAttributeString("Name", source.Id.ToString());
            m_xmlWriter.WriteStartElement("ConnectionProperties");
            m_xmlWriter.WriteElementString("DataProvider", "SQL");
            m_xmlWriter.WriteElementString("ConnectString", string.Empty);
            m_xmlWriter.WriteElementString("IntegratedSecurity", "true");
            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Gives every main row its index and a list of image names of the form
        /// {TableName}_{rowIdx}_{field}, for example "Reads_2_Plate". It records an
        /// ImageInformation for each name in the dictionary and embeds the base64 bytes only for
        /// the entries reported valid. A null argument is replaced by a local dictionary, which the
        /// caller does not see.
        /// </summary>
        private void GenerateEmbeddedImage(IDictionary<string, ImageInformation> imageDictionary)
        {
            if (imageDictionary == null)
            {
                imageDictionary = new Dictionary<string, ImageInformation>(m_mainDataSource.Data.Rows.Count);
            }

            IDictionary<string, IReportDefinitionLanguageDisplayOptions> displayedImageFields = m_renderingOptions.UserDisplayOptions;
            int rowIdx = 0;
            foreach (DataRow row in m_mainDataSource.Data.Rows)
            {
                row[s_rowIndexColumnName] = rowIdx;
                var imageNames = new List<string>(4);
                foreach (KeyValuePair<string, IReportDefinitionLanguageDisplayOptions> displayedField in displayedImageFields)
                {
                    // The as cast yields null for DBNull or for a value that is not a byte array.
                    byte[] imageDataExpected = row[displayedField.Key] as byte[];
                    string imageName = $"{m_mainDataSource.Data.TableName}_{rowIdx}_{displayedField.Key}";
                    var tmpImageInformation = new ImageInformation(imageDataExpected);
                    imageDictionary[imageName] = tmpImageInformation;
                    // Names are listed even for images that are not valid, so readers of the list
                    // must check IsValid before use.
                    imageNames.Add(imageName);
                    if (tmpImageInformation.IsValid)
                    {
                        m_xmlWriter.WriteStartElement("EmbeddedImage");
                        m_xmlWriter.WriteAttributeString("Name", imageName);
                        m_xmlWriter.WriteElementString("MIMEType", RdlHelper.RdlImageType[EnhancedImageRdlGenerator.s_defaultImageType]);
                        m_xmlWriter.WriteElementString("ImageData", Convert.ToBase64String(imageDataExpected));
                        m_xmlWriter.WriteEndElement();
                    }
                }

                row[s_imageListColumnName] = imageNames;
                rowIdx++;
            }
        }

        /// <summary>
        /// Lays out each main row as a band of embedded images ImageContainerHeight tall, followed
        /// by a one-row table that adds 0.8 in. Starting at 0.5 with a container of 2 in, row 0's
        /// images sit at 0.5 and its table at 2.5, and row 1 starts at 3.3.
        /// </summary>
        private void GenerateExplicitImageAndTables(IList<RdlField> mainRdlImageFields, IList<RdlField> mainRdlTableFields, IDictionary<string, ImageInformation> imageDictionary, ref double currentHeigthTracker)
        {
            int rowIdx = 0;
            string tableName = m_mainDataSource.Data.TableName;
            foreach (DataRow row in m_mainDataSource.Data.Rows)
            {
                WriteExplicitImagesForRowIndex(mainRdlImageFields, imageDictionary, currentHeigthTracker, row, rowIdx, tableName);
                currentHeigthTracker += m_renderingOptions.ImageContainerHeight;
                WriteExplicitTableForRowIndex(mainRdlTableFields, ref currentHeigthTracker, tableName, rowIdx, row);
                rowIdx++;
            }
        }

        /// <summary>
        /// Writes the data headers as a page footer inside the bottom margin, minus 0.25 in. A
        /// Bottom of 100 gives 0.75 in. If the margin is under 0.25 in, nothing is written, not
        /// even an empty footer. Each label gets an equal share of the height: 0.75 in for 3 labels
        /// gives 0.25 in each.
        /// </summary>
        private void GenerateFooter()
        {
            double itemWidth = m_renderingOptions.AvailableWidth;
            double availableHeight = (m_renderingOptions.DocumentMargins.Bottom / 100f) - 0.25; // Document margins are in 1/100th increments.
            if (availableHeight < 0)
            {
                return;
            }

            double heightEstimate = availableHeight / m_dataHeaders.Count();
            var footerItemsLabelSizes = new List<Tuple<double, double>>(m_dataHeaders.Count);
            m_xmlWriter.WriteStartElement("PageFooter");
            m_xmlWriter.WriteElementString("PrintOnFirstPage", "1");
            m_xmlWriter.WriteElementString("PrintOnLastPage", "1");
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{availableHeight}in"));
            m_xmlWriter.WriteStartElement("ReportItems");
            m_xmlWriter.WriteStartElement("Rectangle");
            m_xmlWriter.WriteAttributeString("Name", $"{"RectangleFooter"}{Guid.NewGuid().ToString("N")}");
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{itemWidth}in"));
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{availableHeight}in"));
            m_xmlWriter.WriteStartElement("ReportItems");
            foreach (KeyValuePair<string, string> pair in m_dataHeaders)
            {
                string labelText = $"{pair.Key}: {pair.Value}";
                Size estimatedTextSize = EnhancedImageRdlGenerator.MeasureStringSize(labelText, EnhancedImageRdlGenerator.HeaderFont);
                // Measured pixel sizes are turned into inches with PixelPerInch; only the heights
                // are used, to decide whether the labels fit in one column.
                var footerItem = new Tuple<double, double>(estimatedTextSize.Width / m_renderingOptions.PixelPerInch, estimatedTextSize.Height / m_renderingOptions.PixelPerInch);
                footerItemsLabelSizes.Add(footerItem);
            }

            int dataHeadersCount = m_dataHeaders.Count;
            bool manyRows = footerItemsLabelSizes.Sum(tuple => tuple.Item2) > availableHeight;
            float offset = m_renderingOptions.DocumentMargins.Left / 100f;
            // More than two labels whose summed heights exceed the footer are split into two
            // half-width columns: the first Count/2 (rounded down) on the left, the rest on the
            // right. With 5 labels, 2 go left and 3 go right.
            if (dataHeadersCount > 2 & manyRows)
            {
                var firstColumnToFill = new List<KeyValuePair<string, string>>(m_dataHeaders.Take(dataHeadersCount / 2));
                // Except is set-based, so a header pair equal to one in the left half, or a
                // repeated pair, does not appear in the right column.
                var firstColumnToFillRemainingItems = new List<KeyValuePair<string, string>>(m_dataHeaders.Except(firstColumnToFill));
                double columnWidth = itemWidth / 2d;
                for (int i = 0; i < firstColumnToFill.Count; i++)
                {
                    KeyValuePair<string, string> pair = firstColumnToFill[i];
                    string labelText = $"{pair.Key}: {pair.Value}";

                    WriteFooterTextBox(labelText, columnWidth, height: heightEstimate, horizontalOffset: offset, verticalOffset: i * heightEstimate);
                }

                for (int i = 0; i < firstColumnToFillRemainingItems.Count; i++)
                {
                    KeyValuePair<string, string> pair = firstColumnToFillRemainingItems[i];
                    string labelText = $"{pair.Key}: {pair.Value}";
                    WriteFooterTextBox(labelText, columnWidth, height: heightEstimate, horizontalOffset: offset + columnWidth, verticalOffset: i * heightEstimate);
                }
            }
            else
            {
                // Single-column case: every label spans the full width, one per height slot.
                for (int i = 0; i < m_dataHeaders.Count; i++)
                {
                    KeyValuePair<string, string> pair = m_dataHeaders[i];
                    string labelText = $"{pair.Key}: {pair.Value}";
                    WriteFooterTextBox(labelText, itemWidth, height: heightEstimate, horizontalOffset: offset, verticalOffset: i * heightEstimate);
                }
            }

            // Closes, in order, the rectangle's ReportItems, the rectangle, the footer's
            // ReportItems and the PageFooter.
            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Binds one List to the main data set after folding rows into groups, so each list
        /// instance shows one grouped row. The container holds NumberOfRowPerPage slot rectangles.
        /// Each slot stacks a text block from CreateDetailFakeTable above images from
        /// CreateImagesSideBySide, and slot z is hidden when z is not below the row's composite
        /// count.
        /// </summary>
        private void GenerateMainSourceAsList(IList<RdlField> mainRdlImageFields, IList<RdlField> mainRdlTableFields)
        {
            // Each slot gets an equal share of the height; 9 in over 3 slots is 3 in per slot.
            double heightOfGroupedRow = m_renderingOptions.AvailableHeight / m_renderingOptions.NumberOfRowPerPage;
            // Grouping must happen after GenerateDataSet has added the _ItemN and count columns,
            // and before rendering reads the table.
            DivideDataTableInGroups(m_mainDataSource, m_renderingOptions.NumberOfRowPerPage);
            m_xmlWriter.WriteStartElement("List");
            m_xmlWriter.WriteAttributeString("Name", "MainList");
            m_xmlWriter.WriteElementString("DataSetName", m_mainDataSource.Data.TableName);
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{m_renderingOptions.AvailableWidth}in"));
            m_xmlWriter.WriteElementString("KeepTogether", "1");
            m_xmlWriter.WriteStartElement("ReportItems");
            m_xmlWriter.WriteStartElement("Rectangle");
            m_xmlWriter.WriteAttributeString("Name", $"RectangleContainerForImageAndTable");
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{m_renderingOptions.AvailableWidth}in"));
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{heightOfGroupedRow}in"));
            m_xmlWriter.WriteStartElement("ReportItems");
            // The offset starts at the top margin and is never reset, so each slot's items are
            // placed below those of the previous slot.
            double verticalOffset = m_renderingOptions.DocumentMargins.Top / 100f;
            for (int z = 0; z < m_renderingOptions.NumberOfRowPerPage; z++)
            {
                m_xmlWriter.WriteStartElement("Rectangle");
                m_xmlWriter.WriteAttributeString("Name", $"RectangleContainerForImageAndTable_R{z}");
                m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{m_renderingOptions.AvailableWidth}in"));
                m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{heightOfGroupedRow}in"));
                m_xmlWriter.WriteStartElement("Visibility");
                // Slot 0 is hidden only when the count is 0. For a group of 1, slots 1 and up are
                // hidden; for a full group, none are.
                m_xmlWriter.WriteElementString("Hidden", $"={z} >= Fields!{s_compositeRowCountFieldName}.Value");
                m_xmlWriter.WriteEndElement();

                m_xmlWriter.WriteStartElement("ReportItems");
                double heightOfTextBoxContainer = CreateDetailFakeTable(mainRdlTableFields, verticalOffset, m_mainDataSource.Data.TableName, z);
                verticalOffset += heightOfTextBoxContainer;


                // The images get whatever the text block leaves. With a 3 in slot and a 0.75 in
                // text block, that is 2.25 in.
                double heightOfImageContainer = heightOfGroupedRow - heightOfTextBoxContainer;
                CreateImagesSideBySide(mainRdlImageFields, verticalOffset, z, heightOfImageContainer);
                verticalOffset += heightOfImageContainer;
                m_xmlWriter.WriteEndElement();
                m_xmlWriter.WriteEndElement();
            }

            // Closes the container's ReportItems; the next three lines close the container
            // rectangle, the list's ReportItems and the List.
            m_xmlWriter.WriteEndElement();


            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Opens the Report element, which stays open for CreateReportDefinition to fill, and
        /// writes the page size and header. SheetSize is in hundredths of an inch, so 850 × 1100
        /// becomes 8.5in × 11in. The language tag comes from the current culture.
        /// </summary>
        private void GenerateReportInformation()
        {
            m_xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
            m_xmlWriter.WriteStartElement("Report");
            m_xmlWriter.WriteAttributeString("xmlns", "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{m_renderingOptions.SheetSize.Width / 100f}in"));
            m_xmlWriter.WriteElementString("PageHeight", FormattableString.Invariant($"{m_renderingOptions.SheetSize.Height / 100f}in"));
            m_xmlWriter.WriteElementString("PageWidth", FormattableString.Invariant($"{m_renderingOptions.SheetSize.Width / 100f}in"));
            m_xmlWriter.WriteElementString("Language", System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);

            // Always reserve some space for header.
            m_xmlWriter.WriteStartElement("PageHeader");
            // The header height equals the top margin, converted from hundredths of an inch.
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{m_renderingOptions.DocumentMargins.Top / 100f}in"));
            m_xmlWriter.WriteElementString("PrintOnLastPage", "1");
            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Rejects a null bag, fewer than one row per page and a negative available width (zero is
        /// accepted). When minimal margins are defined, it also rejects any margin below them,
        /// reporting the limit in inches in the message.
        /// </summary>
        private void ValidateRenderingOptions(ReportRenderingOptions renderingOptions)
        {
            if (renderingOptions == null)
            {
                throw new ArgumentNullException(nameof(renderingOptions));
            }

            if (renderingOptions.NumberOfRowPerPage < 1)
            {
                throw new Exception("The number of rows per page cannot be inferior to 1");
            }

            if (renderingOptions.AvailableWidth < 0)
            {
                throw new Exception("There is not enough space to draw the content");
            }

            if (EnhancedImageRdlGenerator.SafestMinimalMargins != null)
            {
                if (renderingOptions.DocumentMargins.Top < EnhancedImageRdlGenerator.SafestMinimalMargins.Top)
                {
                    throw new Exception($"Top margin does not respect minimal margins requirements of {EnhancedImageRdlGenerator.SafestMinimalMargins.Top / 100f} inch");
                }

                if (renderingOptions.DocumentMargins.Bottom < EnhancedImageRdlGenerator.SafestMinimalMargins.Bottom)
                {
                    throw new Exception($"Bottom margin does not respect minimal margins requirements of {EnhancedImageRdlGenerator.SafestMinimalMargins.Bottom / 100f} inch");
                }

                if (renderingOptions.DocumentMargins.Left < EnhancedImageRdlGenerator.SafestMinimalMargins.Left)
                {
                    throw new Exception($"Left margin does not respect minimal margins requirements of {EnhancedImageRdlGenerator.SafestMinimalMargins.Left / 100f} inch");
                }

                if (renderingOptions.DocumentMargins.Right < EnhancedImageRdlGenerator.SafestMinimalMargins.Right)
                {
                    throw new Exception($"Right margin does not respect minimal margins requirements of {EnhancedImageRdlGenerator.SafestMinimalMargins.Right / 100f} inch");
                }
            }
        }

        /// <summary>
        /// Writes a centered italic textbox with the given text that is visible only while the
        /// named field's value is Nothing. It covers the image slot's label area when there is no
        /// image.
        /// </summary>
        private void WriteConditionalFieldTextBoxForField(string fieldName, string textIfEmpty, double width, double textHeight, double horizontalOffset, double verticalOffset)
        {
            m_xmlWriter.WriteStartElement("Textbox");
            m_xmlWriter.WriteAttributeString("Name", $"{fieldName}{"NoDataWarning"}{Guid.NewGuid().ToString("N")}");
            m_xmlWriter.WriteElementString("CanGrow", "0");
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{width}in"));
            m_xmlWriter.WriteElementString("Left", FormattableString.Invariant($"{horizontalOffset}in"));
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{textHeight}in"));
            m_xmlWriter.WriteElementString("Top", FormattableString.Invariant($"{verticalOffset}in"));
            m_xmlWriter.WriteElementString("Value", textIfEmpty);
            m_xmlWriter.WriteStartElement("Visibility");
            // The textbox is hidden as soon as the field has any value, so the notice and the
            // image are not shown together.
            m_xmlWriter.WriteElementString("Hidden", "=Not IsNothing(Fields!" + fieldName + ".Value)");
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteStartElement("Style");
            m_xmlWriter.WriteElementString("TextAlign", "Center");
            m_xmlWriter.WriteElementString("VerticalAlign", "Middle");
            m_xmlWriter.WriteElementString("FontStyle", "Italic");
            m_xmlWriter.WriteElementString("FontSize", FormattableString.Invariant($"{EnhancedImageRdlGenerator.HeaderFont.SizeInPoints}pt"));
            m_xmlWriter.WriteEndElement();      // Style
            m_xmlWriter.WriteEndElement();      // TextBox
        }

        /// <summary>
        /// Writes one details cell. A field with a display option becomes an Image element, and any
        /// other field becomes a Textbox that may hide repeated values within the table's scope.
        /// The open element is closed by the first WriteEndElement after Value, whichever branch
        /// opened it.
        /// </summary>
        private void WriteExplicitDetailsRowTableCell(RdlField field, string tableName, int idx, DataRow row)
        {
            bool hasAssociatedImageDisplayOption = m_renderingOptions.UserDisplayOptions.ContainsKey(field.Name);

            m_xmlWriter.WriteStartElement("TableCell");
            m_xmlWriter.WriteStartElement("ReportItems");
            if (!hasAssociatedImageDisplayOption)
            {
                m_xmlWriter.WriteStartElement("Textbox");
                m_xmlWriter.WriteAttributeString("Name", $"{field.Name}{tableName}{idx}");
                m_xmlWriter.WriteElementString("CanGrow", "true");
                if (m_renderingOptions.HideDuplicates)
                {
                    m_xmlWriter.WriteElementString("HideDuplicates", tableName);
                }
            }
            else
            {
                ReportDefinitionLanguageImageSizing associatedImageSizeOption = m_renderingOptions.UserDisplayOptions[field.Name].ReportDefinitionLanguageImageSizing;
                m_xmlWriter.WriteStartElement("Image");
                m_xmlWriter.WriteAttributeString("Name", $"{field.Name}{tableName}{idx}");
                m_xmlWriter.WriteElementString("MIMEType", RdlHelper.RdlImageType[EnhancedImageRdlGenerator.s_defaultImageType]);
                m_xmlWriter.WriteElementString("Source", "Database");
                // Writes the enum member's own name as the sizing value, rather than the RdlHelper
                // mapping used for the layout images.
                m_xmlWriter.WriteElementString("Sizing", Enum.GetName(typeof(ReportDefinitionLanguageImageSizing), associatedImageSizeOption));
            }

            m_xmlWriter.WriteStartElement("Style");
            if (m_renderingOptions.DisplayGrid)
            {
                m_xmlWriter.WriteStartElement("BorderStyle");
                m_xmlWriter.WriteElementString("Default", "Solid");
                m_xmlWriter.WriteEndElement();
                m_xmlWriter.WriteElementString("FontFamily", EnhancedImageRdlGenerator.s_defaultFontFamily);
            }

            m_xmlWriter.WriteElementString("TextAlign", "Center");
            m_xmlWriter.WriteElementString("VerticalAlign", "Middle");
            m_xmlWriter.WriteEndElement();

            // The value is written as literal text taken from this row, not as a field expression,
            // so the cell content is fixed in the definition. A DBNull value becomes an empty
            // string.
            int fieldIndex = m_mainDataSource.Data.Columns.IndexOf(field.Name);
            var val = row.ItemArray[fieldIndex].ToString();
            m_xmlWriter.WriteElementString("Value", val);

            m_xmlWriter.WriteEndElement();     // TextBox
            m_xmlWriter.WriteEndElement();     // ReportItems
            m_xmlWriter.WriteEndElement();     // TableCell
        }

        /// <summary>
        /// Writes a header cell with the field title. A configured width that lies strictly between
        /// s_minTextColumnWidth and s_maxTextColumnWidth is used as inches; otherwise the width is
        /// 1.5 in. A width of 2 gives "2in"; a missing or 0 width gives 1.5in.
        /// </summary>
        private void WriteExplicitHeaderRowTableCell(RdlField field, string tableName, int idx)
        {
            m_xmlWriter.WriteStartElement("TableCell");
            m_xmlWriter.WriteStartElement("ReportItems");
            m_xmlWriter.WriteStartElement("Textbox");
            m_xmlWriter.WriteAttributeString("Name", $"Header{field.Name}{tableName}{idx}");
            m_xmlWriter.WriteStartElement("Style");
            m_xmlWriter.WriteElementString("FontFamily", EnhancedImageRdlGenerator.s_defaultFontFamily);
            m_xmlWriter.WriteElementString("TextDecoration", "Underline");
            m_xmlWriter.WriteElementString("TextAlign", "Center");

            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteElementString("Top", "0in");
            m_xmlWriter.WriteElementString("Left", "0.1in");
            m_xmlWriter.WriteElementString("Height", ".5in");
            double columnW;
            if (m_renderingOptions.ColumnWidths.TryGetValue(field, out columnW) && columnW < s_maxTextColumnWidth && columnW > s_minTextColumnWidth)
            {
                m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{columnW}in"));
            }
            else
            {
                m_xmlWriter.WriteElementString("Width", "1.5in");
            }

            m_xmlWriter.WriteElementString("CanGrow", "true");

            m_xmlWriter.WriteElementString("Value", field.Title);
            m_xmlWriter.WriteEndElement(); //  TextBox
            m_xmlWriter.WriteEndElement(); //  ReportItems
            m_xmlWriter.WriteEndElement(); //  TableCell
        }

        /// <summary>
        /// Places the row's valid embedded images side by side at the given top, sharing
        /// AvailableWidth equally. With three image fields, the middle one invalid, and 8 in
        /// available, two images of 4 in are placed at margin + 0 and margin + 4.
        /// </summary>
        private void WriteExplicitImagesForRowIndex(IList<RdlField> mainRdlImageFields, IDictionary<string, ImageInformation> imageDictionary, double currentHeigthTracker, DataRow row, int idx, string tableName)
        {
            int tableCtr = 0;
            // A missing or non-list value skips the row's images entirely, while the caller still
            // reserves ImageContainerHeight.
            var imageList = row[s_imageListColumnName] as List<string>;
            if (imageList == null)
            {
                return;
            }

            // Every name in the list must be a key of the dictionary, which GenerateEmbeddedImage
            // ensures for this row. When none are valid, the loop below writes nothing, so the
            // width computed from a zero count is never used.
            int imageCounter = imageList.Count(i => imageDictionary[i].IsValid);
            double columnW = m_renderingOptions.AvailableWidth / imageCounter;
            foreach (RdlField field in mainRdlImageFields)
            {
                // Rebuilds the exact name format used in GenerateEmbeddedImage; the two must stay
                // identical or no image matches.
                string imageName = $"{m_mainDataSource.Data.TableName}_{idx}_{field.Name}";

                if (!imageList.Contains(imageName) || !imageDictionary[imageName].IsValid)
                {
                    continue;
                }

                IReportDefinitionLanguageDisplayOptions associatedDisplayOption = m_renderingOptions.UserDisplayOptions[field.Name];
                m_xmlWriter.WriteStartElement("Image");
                m_xmlWriter.WriteAttributeString("Name", $"{field.Name}{tableName}{idx}");
                // Embedded source means the value is the name of an EmbeddedImage written earlier
                // in this definition.
                m_xmlWriter.WriteElementString("Value", imageName);
                m_xmlWriter.WriteElementString("MIMEType", RdlHelper.RdlImageType[EnhancedImageRdlGenerator.s_defaultImageType]);
                m_xmlWriter.WriteElementString("Source", "Embedded");
                m_xmlWriter.WriteElementString("Sizing", RdlHelper.RdlImageSizing[associatedDisplayOption.ReportDefinitionLanguageImageSizing]);
                m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{m_renderingOptions.ImageContainerHeight}in"));
                m_xmlWriter.WriteElementString("Left", FormattableString.Invariant($"{(m_renderingOptions.DocumentMargins.Left / 100f) + (tableCtr * columnW)}in"));
                m_xmlWriter.WriteElementString("Top", FormattableString.Invariant($"{currentHeigthTracker}in"));
                m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{columnW}in"));
                m_xmlWriter.WriteStartElement("Style");
                m_xmlWriter.WriteElementString("TextAlign", "Center");
                m_xmlWriter.WriteElementString("VerticalAlign", "Middle");
                m_xmlWriter.WriteEndElement(); // Style Element
                m_xmlWriter.WriteEndElement(); // Image Element.
                // Only written images advance the column, so valid images pack to the left without
                // gaps.
                tableCtr++;
            }
        }

        /// <summary>
        /// Writes a one-row table for one data row: column widths, a 0.3 in header row of titles
        /// and a details row with literal values. It moves the shared tracker 0.5 in at the top and
        /// 0.3 in with the header, 0.8 in in total.
        /// </summary>
        private void WriteExplicitTableForRowIndex(IList<RdlField> mainRdlTableFields, ref double currentHeigthTracker, string tableName, int idx, DataRow row)
        {
            m_xmlWriter.WriteStartElement("Table");
            m_xmlWriter.WriteAttributeString("Name", $"Table{tableName}{idx}");
            m_xmlWriter.WriteElementString("Top", FormattableString.Invariant($"{currentHeigthTracker}in"));
            currentHeigthTracker += 0.5;

            m_xmlWriter.WriteElementString("Left", ".5in");
            m_xmlWriter.WriteElementString("Height", ".5in");
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{m_renderingOptions.AvailableWidth}in"));
            m_xmlWriter.WriteElementString("KeepTogether", "1");

            m_xmlWriter.WriteStartElement("TableColumns");
            foreach (RdlField field in mainRdlTableFields)
            {
                m_xmlWriter.WriteStartElement("TableColumn");
                double columnW;
                // Uses the same width rule as WriteExplicitHeaderRowTableCell, so column widths
                // match the header cells.
                if (m_renderingOptions.ColumnWidths.TryGetValue(field, out columnW) && columnW < s_maxTextColumnWidth && columnW > s_minTextColumnWidth)
                {
                    m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{columnW}in"));
                }
                else
                {
                    m_xmlWriter.WriteElementString("Width", "1.5in");
                }

                m_xmlWriter.WriteEndElement();
            }

            m_xmlWriter.WriteEndElement(); //Tablecolumns
            m_xmlWriter.WriteStartElement("Header");
            m_xmlWriter.WriteStartElement("TableRows");
            m_xmlWriter.WriteStartElement("TableRow");
            m_xmlWriter.WriteElementString("Height", ".3in");
            currentHeigthTracker += 0.3;

            m_xmlWriter.WriteStartElement("TableCells");
            foreach (RdlField field in mainRdlTableFields)
            {
                WriteExplicitHeaderRowTableCell(field, tableName, idx);
            }

            // Closes TableCells, TableRow, TableRows and Header, in that order.
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            // The largest RowHeights value divided by 100, or 1.5 in when there are no entries.
            // Heights of 120 and 200 give 2 in.
            double heightOfRow = m_renderingOptions.RowHeights.DefaultIfEmpty(new KeyValuePair<int, double>(0, 150)).Max(x => x.Value) / 100d;
            m_xmlWriter.WriteStartElement("Details");
            m_xmlWriter.WriteStartElement("TableRows");
            m_xmlWriter.WriteStartElement("TableRow");
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{heightOfRow}in"));

            m_xmlWriter.WriteStartElement("TableCells");
            foreach (RdlField field in mainRdlTableFields)
            {
                WriteExplicitDetailsRowTableCell(field, tableName, idx, row);
            }

            // Closes TableCells, TableRow, TableRows, Details and finally the Table element.
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one footer label as a fixed-size, left-aligned, bold and underlined textbox,
        /// positioned in inches inside the footer rectangle.
        /// </summary>
        private void WriteFooterTextBox(string textToPut, double columnWidth, double height, double horizontalOffset, double verticalOffset)
        {
            m_xmlWriter.WriteStartElement("Textbox");
            m_xmlWriter.WriteAttributeString("Name", $"{"Footer"}{Guid.NewGuid().ToString("N")}");
            m_xmlWriter.WriteElementString("CanGrow", "false");
            m_xmlWriter.WriteElementString("Width", FormattableString.Invariant($"{columnWidth}in"));
            m_xmlWriter.WriteElementString("Left", FormattableString.Invariant($"{horizontalOffset}in"));
            m_xmlWriter.WriteElementString("Height", FormattableString.Invariant($"{height}in"));
            m_xmlWriter.WriteElementString("Top", FormattableString.Invariant($"{verticalOffset}in"));
            m_xmlWriter.WriteElementString("Value", textToPut);
            m_xmlWriter.WriteStartElement("Style");
            m_xmlWriter.WriteElementString("TextAlign", "Left");
            m_xmlWriter.WriteElementString("VerticalAlign", "Middle");
            m_xmlWriter.WriteElementString("TextDecoration", "Underline");
            m_xmlWriter.WriteElementString("FontWeight", "Bold");
            m_xmlWriter.WriteElementString("FontSize", FormattableString.Invariant($"{EnhancedImageRdlGenerator.HeaderFont.SizeInPoints}pt"));
            m_xmlWriter.WriteEndElement();      // Style
            m_xmlWriter.WriteEndElement();      // TextBox
        }
        #endregion
    }
}
