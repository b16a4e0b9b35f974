/*
 * Generates the image print layout (RDL) for a one-row table of reads with a footer. The test
 * parses the XML to check that a DataSet named after the table lists the printed fields and that a
 * separate FooterData data set lists only the footer field. WpfFact skips the test under Mono.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Lantedor.Platform.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Windows.Data.Fields;
using Xunit;

namespace Lantedor.LicensePlateManagement.Reporting.Tests
{
    /// <summary>A test that needs WPF imaging (the RDL embeds the placeholder image read through a pack URI) and WinForms text
    /// measuring (an X display under Mono): skipped under Mono.</summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            // The Mono.Runtime type exists only under Mono. Setting Skip in the constructor makes
            // xUnit report the test as skipped instead of running it.
            if (Type.GetType("Mono.Runtime") != null) Skip = "WPF imaging (BitmapImage, JpegBitmapEncoder) is not in Mono; TextRenderer needs an X display";
        }
    }

    public class RdlTests
    {
        /// <summary>
        /// A plain property bag that passes the headers, fields and footer to the generator.
        /// </summary>
        private sealed class ExportSettings : IReportExporterSettings
        {
            public IEnumerable<KeyValuePair<string, string>> Headers { get; set; }
            public IEnumerable<IField> Fields { get; set; }
            public DataTable FooterData { get; set; }
            public IEnumerable<IField> FooterFields { get; set; }
        }

        [WpfFact]
        public void ThePrintLayoutHasADataSetPerTableWithTheFieldsPrinted()
        {
            var data = new DataTable("Reads");
            data.Columns.Add("LprPlate", typeof(string));
            data.Columns.Add("ContextImage", typeof(byte[]));
            // An empty byte array stands in for the context image of the single row.
            data.Rows.Add("ABC 123", new byte[0]);
            var footer = new DataTable();
            footer.Columns.Add("Total", typeof(int));
            footer.Rows.Add(1);
            var image = new Field("ContextImage", typeof(byte[]), true);
            var settings = new ExportSettings
            {
                Headers = new[] { new KeyValuePair<string, string>("Rows", "1") },
                Fields = new IField[] { new Field("LprPlate", typeof(string), true), image },
                FooterData = footer,
                FooterFields = new IField[] { new Field("Total", typeof(int), true) },
            };

            // The image field is passed both among the printed Fields and in the image field list.
            var rdl = XDocument.Parse(EnhancedImageRdlGenerator.GenerateImageRdl(data, settings, LayoutOrientation.Portrait, new IField[] { image }));

            // Finds the one DataSet whose Name matches (Single throws if there are none or
            // several), then returns the Name of every Field element below it. Matching on
            // LocalName ignores the RDL namespace.
            IEnumerable<string> Fields(string dataSet) => rdl.Descendants().Single(e => e.Name.LocalName == "DataSet" && (string)e.Attribute("Name") == dataSet)
                .Descendants().Where(e => e.Name.LocalName == "Field").Select(e => (string)e.Attribute("Name"));
            Assert.Contains("LprPlate", Fields("Reads"));
            Assert.Contains("ContextImage", Fields("Reads"));
            // The footer data set must hold exactly the single Total field.
            Assert.Equal(new[] { "Total" }, Fields("FooterData"));
        }
    }
}
