namespace Lantedor.Platform.Maps.Helpers
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Lantedor.Mapping.Wkt;
    using Lantedor.Platform.Maps.Kml;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Windows.Controls;
    using Lantedor.Synergis.Configuration.ApplicationSettings;
    using SharpKml.Base;
    using SharpKml.Engine;

    /// <summary>
    ///   KML helper for performing common tasks, like import and export kml file.
    /// </summary>
    public static class KmlHelper
    {
        /// <summary>
        ///   Gets the default maximum import file size in kb, read from the application configuration.
        /// </summary>
        /// <value>
        ///   The default maximum import file size in kb.
        /// </value>
        private static int DefaultMaximumImportFileSizeKb { get; }

        /// <summary>
        ///   Gets the maximum import file size in kb.
        /// </summary>
        /// <value>
        ///   The maximum import file size in kb.
        /// </value>
        private static int MaximumImportFileSizeKb { get; }

        /// <summary>
        /// Standards windows filter pattern: "display text|pattern"
        /// </summary>
        private static readonly string AllFilesFilterPattern = $"{TLanguage.GetString(1999)}|*.*";

        /// <summary>
        /// Filter pattern: "display text|pattern"
        /// </summary>
        private static readonly string KmlFilterPattern = $"{TLanguage.GetString(16011)}|*.kml;*.kmz";

        /// <summary>
        ///   Initializes the <see cref="KmlHelper" /> class.
        /// </summary>
        static KmlHelper()
        {
            // Outside a UI configuration the default stays 0, which the import treats as no size
            // limit.
            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase uiApplicationConfiguration)
            {
                DefaultMaximumImportFileSizeKb = uiApplicationConfiguration.Maps.MaxImportFileSizeKb;
            }

            // Zero or a negative value here disables the size check in ExecuteKmlImport.
            MaximumImportFileSizeKb = DefaultMaximumImportFileSizeKb;
        }

        /// <summary>
        ///   Shows a file export dialog and save kml file to disk.
        /// </summary>
        public static void ExecuteKmlExport(KmlFile kmlFile)
        {
            if (kmlFile == null)
            {
                return;
            }

            using (var saveFileDialog = new SaveFileDialog())
            {
                // DefaultExt is a file-name extension setting, so this value is not applied as a
                // filter; the extension is handled below instead.
                saveFileDialog.DefaultExt = "*.kml;*.kmz";
                saveFileDialog.Filter = $"{KmlFilterPattern}|{AllFilesFilterPattern}";
                saveFileDialog.FilterIndex = 0;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    var outputPath = saveFileDialog.FileName;

                    // check file extension
                    var extension = Path.GetExtension(outputPath)?.ToLowerInvariant();
                    // The extension is read before any change, so a name without one is saved as
                    // plain KML, not KMZ.
                    if (string.IsNullOrWhiteSpace(extension))
                    {
                        // appends '.kml' at the end of file
                        outputPath = Path.ChangeExtension(outputPath, ".kml");
                    }

                    // File.Create truncates an existing file; the dialog's overwrite prompt is the
                    // only guard.
                    using (var file = File.Create(outputPath))
                    {
                        // Matches only the lowercased ".kmz"; every other extension, including
                        // unknown ones, is written as KML text.
                        if (extension == ".kmz")
                        {
                            // Saves kmz
                            KmzFile.Create(kmlFile).Save(file);
                        }
                        else
                        {
                            // Saves kml
                            kmlFile.Save(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Shows a file import dialog and returns a list of geofences from the kmz/kml file choosen.
        /// </summary>
        public static IEnumerable<Polygon> ExecuteKmlImport()
        {
            var geofences = Enumerable.Empty<Polygon>();
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Multiselect = false;
                openFileDialog.DefaultExt = "*.kml;*.kmz";
                openFileDialog.Filter = $"{KmlFilterPattern}|{AllFilesFilterPattern}";
                openFileDialog.FilterIndex = 0;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    var filePath = openFileDialog.FileName;
                    var fileInfo = new FileInfo(filePath);
                    if (fileInfo.Exists)
                    {
                        // Check file size
                        var maximumImportFileSizeBytes = MaximumImportFileSizeKb * 1024;
                        // Example: 2048 kb gives 2,097,152 bytes, and a file of exactly that size
                        // is still accepted. The int product overflows for limits above about
                        // 2,097,151 kb.
                        if (maximumImportFileSizeBytes <= 0 || fileInfo.Length <= maximumImportFileSizeBytes)
                        {
                            try
                            {
                                // Check extension
                                if (Path.GetExtension(filePath)?.ToLowerInvariant() == ".kmz")
                                {
                                    geofences = ParseKmzImport(filePath);
                                }
                                else
                                {
                                    geofences = ParseKmlImport(filePath);
                                }

                                // Warns if the collection is empty.
                                if (!geofences.Any())
                                {
                                    var message = string.Format(TLanguage.GetString(11854), filePath);
                                    EmoMessageBox.Show(TLanguage.GetString(11855), message, TLanguage.GetString(2322), EmoMessageBoxImage.Warning);
                                }
                            }
                            catch (System.Exception exception)
                            {
                                // Any parse or IO failure only shows the exception message, and
                                // the caller gets an empty sequence.
                                EmoMessageBox.Show(TLanguage.GetString(11856), exception.Message, TLanguage.GetString(2322), EmoMessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            var title = TLanguage.GetString(10810);
                            // Integer division, so a 1536 kb limit is shown as 1; limits under
                            // 1024 kb are shown as 0.
                            var megabits = MaximumImportFileSizeKb / 1024;
                            var message = string.Format(TLanguage.GetString(12750), megabits);
                            EmoMessageBox.Show(title, message, TLanguage.GetString(2322), EmoMessageBoxImage.Error);
                        }
                    }
                }
            }

            // A cancelled dialog or a missing file also gives an empty sequence, with no message.
            return geofences;
        }

        /// <summary>
        ///   Creates a list of Polygon geofences from a KML file.
        /// </summary>
        private static IEnumerable<Polygon> ParseKmlImport(string filePath)
        {
            return KmlConverter.KmlToPolygons(File.ReadAllText(filePath));
        }

        /// <summary>
        ///   Creates a list of Polygon geofences from a KMZ file.
        /// </summary>
        private static IEnumerable<Polygon> ParseKmzImport(string filePath)
        {
            var polygons = KmlConverter.ImportKml(filePath);
            var result = new List<Polygon>();
            if (polygons != null && polygons.Any())
            {
                foreach (var polygon in polygons)
                {
                    // Only the outer boundary is read, so polygon holes are dropped; latitude goes
                    // first into Point.
                    var coordinates = polygon.OuterBoundary.LinearRing.Coordinates.Select(coordinate => new Point(coordinate.Latitude, coordinate.Longitude));
                    result.Add(new Polygon(coordinates));
                }
            }

            return result;
        }
    }
}
