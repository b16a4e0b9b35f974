/*
 * Describes a tile layout as a column count and a row count plus a column span and a row span for
 * each tile, and turns it into WPF Grid layouts and preview images. A static dictionary of
 * built-in patterns keyed by tile count is filled once by the static constructor. User patterns
 * are read from and written to XML files under the machine application data folder, and one shared
 * list caches them. The Patterns property reloads that cache after SavePatterns or
 * SetPatternsOutOfDate has flagged it stale. SetupGridForPattern places tiles into the first free
 * cells in row-major order, and CreatePreview renders such a grid to a frozen bitmap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Resources;
using static Lantedor.Synergis.Common.Config.Define;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Controls;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// Defines a pattern for tiles. Given a set of tiles to display, it will choose a pattern that will minimize the space left empty.
    /// </summary>
    [Serializable]
    [XmlRoot("TilePattern")]
    [DataContractAttribute(Name = "TilePattern")]
    public class TilePattern : ITilePattern
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs. It leaves a 1x1 grid with empty
        /// span lists, so Count is 0 until spans are added.
        /// </summary>
        public TilePattern()
        {
        }


        /// <summary>
        /// Creates a 2x2 pattern of four single-cell tiles; ColumnSpans and RowSpans get one entry
        /// per tile, and the two lists must keep the same length.
        /// </summary>
        public TilePattern(string name, string category)
        {
            m_name     = name;
            m_category = category;
            Columns    = 2;
            ColumnSpans.Add(1);
            ColumnSpans.Add(1);
            ColumnSpans.Add(1);
            ColumnSpans.Add(1);
            Rows = 2;
            RowSpans.Add(1);
            RowSpans.Add(1);
            RowSpans.Add(1);
            RowSpans.Add(1);
        }


        /// <summary>
        /// C# runs the static field initializers, including DefaultPatterns and s_logger, before
        /// this body, so BuildDefaultPatterns finds an empty dictionary ready to fill and also sets
        /// SinglePattern.
        /// </summary>
        static TilePattern()
        {
            BuildDefaultPatterns();
        }

        #endregion

        #region Properties


        [XmlElement("Category")]
        [DataMember(Name = "Category")]
        public string Category
        {
            get
            {
                return m_category;
            }

            set
            {
                m_category = value;
            }
        }


        /// <summary>
        /// When non-zero, this ID takes precedence over Category: LoadPatterns and GetCategoryText
        /// replace the text with the localized string for this ID.
        /// </summary>
        [XmlElement("CategoryID")]
        [DataMember(Name = "CategoryID")]
        public int CategoryID
        {
            get
            {
                return m_categoryId;
            }

            set
            {
                m_categoryId = value;
            }
        }


        [XmlElement("Columns")]
        [DataMember(Name = "Columns")]
        public int Columns
        {
            get
            {
                return m_columns;
            }

            // Values below 1 throw. This keeps SetupGridForPattern's 1.0 / columns width factor
            // finite and its occupancy arrays non-empty.
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException();
                }
                m_columns = value;
            }
        }


        /// <summary>
        /// Holds one entry per tile in placement order; entry i is the number of columns tile i
        /// covers. The setter replaces the whole list and does not compare its length with
        /// RowSpans.
        /// </summary>
        [XmlArray("ColumnSpans")]
        [XmlArrayItem("ColSpan")]
        [DataMember(Name = "ColumnSpans")]
        public List<int> ColumnSpans
        {
            get
            {
                return m_columnSpans;
            }

            set
            {
                m_columnSpans = value;
            }
        }


        /// <summary>
        /// The tile count comes from ColumnSpans alone, so RowSpans must have at least this many
        /// entries, since SetupGridForPattern indexes both lists by tile.
        /// </summary>
        [XmlIgnore]
        public int Count
        {
            get
            {
                return m_columnSpans.Count;
            }
        }


        [XmlElement("Default")]
        [DataMember(Name = "Default")]
        public bool Default { get; set; }


        [XmlElement("Extended")]
        [DataMember(Name = "Extended")]
        public bool Extended { get; set; }


        /// <summary>
        /// Defaults to true through the initializer of m_isAvailable.
        /// </summary>
        [XmlElement("IsAvailable")]
        [DataMember(Name = "IsAvailable")]
        public bool IsAvailable
        {
            get
            {
                return m_isAvailable;
            }

            set
            {
                m_isAvailable = value;
            }
        }


        [XmlElement("Name")]
        [DataMember(Name = "Name")]
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }


        [XmlElement("Rows")]
        [DataMember(Name = "Rows")]
        public int Rows
        {
            get
            {
                return m_rows;
            }

            // Uses the same lower bound as Columns, which protects the 1.0 / rows height factor.
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException();
                }
                m_rows = value;
            }
        }


        /// <summary>
        /// Parallel to ColumnSpans: entry i is the number of rows tile i covers.
        /// </summary>
        [XmlArray("RowSpans")]
        [XmlArrayItem("RowSpan")]
        [DataMember(Name = "RowSpans")]
        public List<int> RowSpans
        {
            get
            {
                return m_rowSpans;
            }

            set
            {
                m_rowSpans = value;
            }
        }


        /// <summary>
        /// Loads the user patterns file lazily, and again after the stale flag is raised; because
        /// s_patternsOutOfDate starts true, the first read always loads the file. Each call wraps
        /// the current cached list in a new read-only view. A reload assigns a new list, so an
        /// older view keeps showing the previous patterns.
        /// </summary>
        public static ReadOnlyCollection<ITilePattern> Patterns
        {
            get
            {
                if (s_patterns == null || s_patternsOutOfDate)
                {
                    s_patterns          = LoadPatterns(false);
                    s_patternsOutOfDate = false;
                }
                return new ReadOnlyCollection<ITilePattern>(s_patterns);
            }
        }


        /// <summary>
        /// Set by the static constructor to the built-in 1x1 pattern; GetDefaultPattern returns it
        /// when a tile count has no entry.
        /// </summary>
        public static TilePattern SinglePattern{ get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a preview grid at the requested size and arranges it without a parent so that its
        /// actual size is set. It then renders the grid at 96 DPI, with the pixel size truncated to
        /// int, and freezes the bitmap so it can be shared across threads.
        /// </summary>
        public static System.Windows.Media.ImageSource CreatePreview(ITilePattern pattern, Size size)
        {
            Grid grid = CreatePreviewGrid(pattern, size);
            grid.Arrange(new Rect(0, 0, size.Width, size.Height));
            RenderTargetBitmap target = new RenderTargetBitmap((int)grid.ActualWidth, (int)grid.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            target.Render(grid);
            target.Freeze();
            return target;
        }

        /// <summary>
        /// Builds a uniform grid where every cell holds one single-cell tile; for example rows 2
        /// and column 3 give six tiles, each 1x1. A count below 1 throws from the Columns or Rows
        /// setter.
        /// </summary>
        public static TilePattern CreatePattern(int rows, int column)
        {
            TilePattern pattern = new TilePattern
            {
                Columns = column,
                Rows    = rows
            };
            List<int> spans = new List<int>(column * rows);
            for (int i = 0; i < column * rows; i++)
            {
                spans.Add(1);
            }
            // ColumnSpans gets the list itself and RowSpans gets a copy, so a later edit to one
            // span list leaves the other unchanged.
            pattern.RowSpans = new List<int>(pattern.ColumnSpans = spans);
            return pattern;
        }

        /// <summary>
        /// Parses a single TilePattern XML document. Any failure, such as malformed XML, is logged
        /// as a warning and returns null instead of throwing.
        /// </summary>
        public static TilePattern Deserialize(string xml)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(TilePattern));
                using (StringReader reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader) as TilePattern;
                }
            }
            catch (Exception e)
            {
                s_logger.TraceWarning(e, "Error while deserializing TilePattern");
            }
            return null;
        }


        /// <summary>
        /// Counts above 16 are clamped to 16, and counts with no key, such as 0 or a negative
        /// number, fall back to SinglePattern. For example, 20 tiles give the 4x4 pattern, 5 give
        /// 3x2 and 0 gives 1x1.
        /// </summary>
        public static ITilePattern GetDefaultPattern(int tileCount)
        {
            if (tileCount > 16) tileCount = 16;
            ITilePattern pattern;
            if (!DefaultPatterns.TryGetValue(tileCount, out pattern))
            {
                pattern = SinglePattern;
            }
            return pattern;
        }

        /// <summary>
        /// Reads the same user file that the Patterns property caches, but returns a fresh list and
        /// leaves the cache untouched.
        /// </summary>
        public static List<ITilePattern> LoadPatterns()
        {
            return LoadPatterns(false);
        }

        /// <summary>
        /// Chooses the built-in defaults file or the user file. It then resolves each pattern's
        /// Category from its CategoryID when that ID is non-zero, so callers receive localized
        /// category text.
        /// </summary>
        public static List<ITilePattern> LoadPatterns(bool isDefaultPattern)
        {
            List<ITilePattern> patterns = new List<ITilePattern>();
            if (isDefaultPattern)
            {
                patterns = LoadPatterns(DefaultPatternsFilename);
            }
            else
            { 
                patterns = LoadPatterns(Filename);
            }
            foreach (var pattern in patterns)
            {
                // The list comes from deserializing a List<TilePattern>, so every entry is a
                // TilePattern and the cast yields a non-null object.
                TilePattern tilePattern = pattern as TilePattern;
                if (tilePattern.CategoryID != 0)
                {
                    tilePattern.Category = TLanguage.GetString(tilePattern.CategoryID);
                }
            }
            return patterns;
        }

        /// <summary>
        /// Reads a List&lt;TilePattern&gt; from the named file under the machine application data
        /// folder. A missing file, a read or parse exception, or a null result is logged as an
        /// error and returns an empty list, so callers never receive null.
        /// </summary>
        public static List<ITilePattern> LoadPatterns(string fileName)
        {
            string filePath = GetFilePath(fileName);
            if (File.Exists(filePath))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<TilePattern>));
                        List<TilePattern> patterns = serializer.Deserialize(reader) as List<TilePattern>;

                        if (patterns != null)
                        {
                            return new List<ITilePattern>(patterns);
                        }
                    }
                }
                catch (Exception exception)
                {
                    s_logger.TraceError(exception, "Unable to read file {0}", fileName);
                }
            }
            else
            {
                s_logger.TraceError(string.Format("Tile pattern file ({0}) does not exist.", filePath));
            }

            return new List<ITilePattern>();
        }
        
        /// <summary>
        /// Overwrites the user patterns file with the given list. On failure it logs the error and
        /// shows an error box with localized text naming the file and its full path. The cache is
        /// flagged stale either way, so the next Patterns read reloads whatever the file now holds.
        /// </summary>
        public static void SavePatterns(List<TilePattern> patterns)
        {
            string filePath = GetFilePath(Filename);
            
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath, false))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<TilePattern>));
                    serializer.Serialize(writer, patterns);
                }
            }
            catch (Exception exception)
            {
                s_logger.TraceError(exception, "Unable to save file {0}", filePath);

                string sMessage = String.Format(TLanguage.GetString(10856), Filename);
                string sDetailedMessage = String.Format(TLanguage.GetString(10857),filePath);
                string sCaption = TLanguage.GetString(25);

                EmoMessageBox.Show(sMessage, sDetailedMessage, sCaption, EmoMessageBoxImage.Error, null, null);

            }

            SetPatternsOutOfDate();
        }

        /// <summary>
        /// Sets the patterns out of date flag so that the Patterns will be automatically refreshed on next request to the
        /// Patterns property.
        /// </summary>
        public static void SetPatternsOutOfDate()
        {
            s_patternsOutOfDate = true;
        }

        /// <summary>
        /// Rebuilds the grid's columns and rows as equal star sizes. When a callback is given, it
        /// asks the callback for one element per tile and positions that element; without a
        /// callback only the row and column definitions change. Both span lists must have at least
        /// Count entries.
        /// </summary>
        public static void SetupGridForPattern(ITilePattern pattern, Grid grid, Func<int, UIElement> callback)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }
            int          columns      = pattern.Columns;
            int          rows         = pattern.Rows;
            List<int>    colSpans     = pattern.ColumnSpans;
            List<int>    rowSpans     = pattern.RowSpans;
            int          count        = pattern.Count;


            grid.ColumnDefinitions.Clear();
            // Star sizes are relative, so giving every column 1/columns makes them all equal; with
            // 4 columns each gets 0.25*.
            double widthFactor = 1.0 / columns;
            for (int i = 0; i < columns; i++)
            {
                ColumnDefinition column = new ColumnDefinition
                {
                    Width = new GridLength(widthFactor, GridUnitType.Star),
                };
                grid.ColumnDefinitions.Add(column);
            }
            grid.RowDefinitions.Clear();
            double heightFactor = 1.0 / rows;
            for (int i = 0; i < rows; i++)
            {
                RowDefinition row = new RowDefinition
                {
                    Height = new GridLength(heightFactor, GridUnitType.Star),
                };
                grid.RowDefinitions.Add(row);
            }

            if (callback != null)
            {
                // Occupancy map indexed [row][column]; a cell becomes true once a placed tile
                // covers it.
                bool[][] dump = new bool[rows][];
                for (int i = 0; i < rows; i++)
                {
                    dump[i] = new bool[columns];
                }
                for (int i = 0; i < count; i++)
                {
                    // Scans rows top to bottom and columns left to right for the first uncovered
                    // cell, and both breaks leave x and y at that cell. Trace for a 3x2 pattern
                    // with column spans {2,1,1,1}: tile 0 goes to (0,0) and covers two columns,
                    // tile 1 goes to column 2 of row 0, tile 2 goes to (0,1) and tile 3 goes to
                    // (1,1).
                    int x = 0, y = 0;
                    bool isPositionable = false;
                    for (y = 0; y < rows; y++)
                    {
                        bool[] line = dump[y];
                        for (x = 0; x < columns; x++)
                        {
                            isPositionable = !line[x];
                            if (isPositionable)
                            {
                                break;
                            }
                        }
                        if (isPositionable)
                        {
                            break;
                        }
                    }
                    // A null element is skipped before any cells are marked, so the next tile is
                    // placed in the same free cell.
                    var item = callback(i);
                    if (item == null)
                    {
                        continue;
                    }
                    int span = colSpans[i];
                    int height = rowSpans[i];
                    item.SetValue(Grid.ColumnProperty, x);
                    item.SetValue(Grid.ColumnSpanProperty, span);
                    item.SetValue(Grid.RowProperty, y);
                    item.SetValue(Grid.RowSpanProperty, height);
                    // Marks every cell under the tile's span rectangle so that later tiles skip
                    // them. The spans must fit inside the grid from the tile's start cell, or the
                    // indexing here throws.
                    for (int k = y; k < y + height; k++)
                    {
                        var line = dump[k];
                        for (int l = x; l < x + span; l++)
                        {
                            line[l] = true;
                        }
                    }
                    // An element already in the grid is only repositioned, so calling this again
                    // with the same elements adds no duplicates.
                    if (!grid.Children.Contains(item))
                    {
                        grid.Children.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Two TilePatterns are equal when name, category text, category ID, column count and row
        /// count match; span lists and the Default, Extended and IsAvailable flags are ignored. Any
        /// other object falls back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TilePattern)
            {
                TilePattern temp = (TilePattern)obj;

                bool equality = true;
                equality &= m_name.Equals(temp.m_name);
                equality &= m_category.Equals(temp.m_category);
                equality &= m_categoryId.Equals(temp.m_categoryId);
                equality &= m_columns.Equals(temp.m_columns);
                equality &= m_rows.Equals(temp.m_rows);
                return equality;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Prefers the localized string for a non-zero CategoryID over the stored Category text.
        /// </summary>
        public string GetCategoryText()
        {
            if (CategoryID != 0)
            {
                return TLanguage.GetString(CategoryID);
            }
            return Category;
        }

        /// <summary>
        /// Hashes the concatenation of the five fields that Equals compares, so equal patterns get
        /// equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return string.Format("{0}{1}{2}{3}{4}", m_name, m_category, m_columns, m_rows, m_categoryId).GetHashCode();
        }


        /// <summary>
        /// Writes this pattern as a TilePattern XML document that Deserialize can read back. Errors
        /// are logged as warnings and return null.
        /// </summary>
        public string Serialize()
        {
            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(TilePattern));
                    serializer.Serialize(writer, this);
                    return writer.ToString();
                }
            }
            catch (Exception e)
            {
                s_logger.TraceWarning(e, "Error while serializing TilePattern");
            }
            return null;
        }

        /// <summary>
        /// Returns the name alone, so two patterns with the same name print the same.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Fills DefaultPatterns with keys 1 to 16. Each tile count maps to the smallest listed
        /// grid that has at least that many cells: 1 to 1x1, 2-4 to 2x2, 5-6 to 3x2, 7-9 to 3x3,
        /// 10-12 to 4x3 and 13-16 to 4x4. Names read columns by rows. Several keys share one
        /// instance, so changing the pattern under key 2 also changes keys 3 and 4.
        /// </summary>
        private static void BuildDefaultPatterns()
        {
            TilePattern pattern = new TilePattern();
            pattern.Name = "1x1 pattern";
            pattern.Columns = 1;
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 1;
            pattern.RowSpans.Add(1);
            DefaultPatterns.Add(1, pattern);
            SinglePattern = pattern;

            pattern         = new TilePattern();
            pattern.Extended = true;
            pattern.Name = "2x1 pattern";
            pattern.Columns = 2;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 1;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);

            pattern         = new TilePattern();
            pattern.Extended = true;
            pattern.Name = "3x1 pattern";
            pattern.Columns = 3;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 1;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);

            pattern = new TilePattern();
            pattern.Name = "2x2 pattern";
            pattern.Columns = 2;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 2;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            DefaultPatterns.Add(2, pattern);
            DefaultPatterns.Add(3, pattern);
            DefaultPatterns.Add(4, pattern);

            pattern = new TilePattern();
            pattern.Name = "3x2 pattern";
            pattern.Extended = true;
            pattern.Columns = 3;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 2;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            DefaultPatterns.Add(5, pattern);
            DefaultPatterns.Add(6, pattern);

            pattern = new TilePattern();
            pattern.Name = "3x3 pattern";
            pattern.Columns = 3;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 3;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            DefaultPatterns.Add(7, pattern);
            DefaultPatterns.Add(8, pattern);
            DefaultPatterns.Add(9, pattern);

            pattern = new TilePattern();
            pattern.Name = "4x3 pattern";
            pattern.Columns = 4;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 3;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            DefaultPatterns.Add(10, pattern);
            DefaultPatterns.Add(11, pattern);
            DefaultPatterns.Add(12, pattern);

            pattern = new TilePattern();
            pattern.Name = "4x4 pattern";
            pattern.Columns = 4;
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.ColumnSpans.Add(1);
            pattern.Rows = 4;
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            pattern.RowSpans.Add(1);
            DefaultPatterns.Add(13, pattern);
            DefaultPatterns.Add(14, pattern);
            DefaultPatterns.Add(15, pattern);
            DefaultPatterns.Add(16, pattern);
        }

        /// <summary>
        /// Builds an unparented Grid of the requested size and fills it through SetupGridForPattern
        /// with one placeholder per tile. In compact mode each placeholder is an outlined rectangle
        /// whose stroke follows the ForegroundDisabledBrush resource; otherwise it is a rectangle
        /// with a top-to-bottom gradient and slightly rounded corners. NaN width and height leave
        /// the rectangles auto-sized, so they stretch over their cells.
        /// </summary>
        private static Grid CreatePreviewGrid(ITilePattern pattern, Size size)
        {
            Grid grid   = new Grid();
            grid.Height = size.Height;
            grid.Width  = size.Width;
            Func<int, UIElement> factory;

            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                factory = (i) =>
                          {
                              var rectangle = new System.Windows.Shapes.Rectangle
                              {
                                  StrokeThickness = 1.0,
                                  Width           = Double.NaN,
                                  Height          = Double.NaN
                              };
                              rectangle.SetResourceReference(System.Windows.Shapes.Shape.StrokeProperty, "ForegroundDisabledBrush");
                              return new Border { Child = rectangle };
                          };
            }
            else
            {
                factory = (i) =>
                          {
                              LinearGradientBrush background = new LinearGradientBrush
                              {
                                  EndPoint   = new Point(0, 1),
                                  StartPoint = new Point(0, 0)
                              };
                              background.GradientStops.Add(new GradientStop(Color.FromArgb(255, 107, 202, 225), 0));
                              background.GradientStops.Add(new GradientStop(Color.FromArgb(255, 0, 115, 179), 1));
                              var border = new System.Windows.Shapes.Rectangle
                              {
                                  Stroke  = new SolidColorBrush(Color.FromArgb(255, 12, 45, 72)),
                                  Fill    = background,
                                  Width   = Double.NaN,
                                  Height  = Double.NaN,
                                  RadiusX = 1,
                                  RadiusY = 1
                              };
                              return new Border { Child = border };
                          };
            }
            SetupGridForPattern(pattern, grid, factory);
            return grid;
        }

        /// <summary>
        /// Returns the full path of the specified file.
        /// </summary>
        /// <param name="fileName">File name whose full path is required.</param>
        /// <returns>The full path.</returns>
        private static string GetFilePath(string fileName)
        {
            return Path.Combine(Product.MachineApplicationData, fileName);
        }
        /// <summary>
        /// Debug command that prints the user file path, whether that file exists, and each cached
        /// pattern's name, category, rows and columns. Reading Patterns first refreshes s_patterns
        /// when stale, so the loop over the field sees the current list.
        /// </summary>
        [DebugMethod(DisplayName = "ListTilePatterns", Description = "List the different tile patterns loaded from the TilePattern file.")]
        private static void ListTilePatterns()
        {
            DebugMethodContext.Output.AppendLine("** ListTilePatterns **********************");

            int patternCount = -1;
            if (Patterns != null)
            {
                patternCount = Patterns.Count;
            }

            string filePath = GetFilePath(Filename);
            DebugMethodContext.Output.AppendLine(string.Format("Tile patterns file: '{0}', exists: {1})", filePath, File.Exists(filePath)));

            DebugMethodContext.Output.AppendLine(string.Format("Pattern list (count: {0})", patternCount));

            if (patternCount > 0)
            {
                foreach (var pattern in s_patterns)
                {
                    DebugMethodContext.Output.AppendLine(string.Format("  Name: {0} ({1}), Row:{2} Column:{3}", pattern.Name, pattern.Category, pattern.Rows, pattern.Columns));
                }
            }

            DebugMethodContext.Output.AppendLine("** End ListTilePatterns ******************");
        }

        /// <summary>
        /// Debug command that forces a reload: clearing s_patterns makes the Patterns getter read
        /// the file even when the stale flag is false. Exceptions go to the debug output instead of
        /// propagating.
        /// </summary>
        [DebugMethod(DisplayName = "LoadTilePatterns", Description = "Reload the tile patterns from the file.")]
        private static void LoadTilePatterns()
        {
            DebugMethodContext.Output.AppendLine("** LoadTilePatterns **********************");
            try
            {
                // Force a reload of the file
                s_patterns = null;
                var patterns = Patterns;

                DebugMethodContext.Output.AppendLine("Pattern loaded. Count: " + patterns.Count);
            }
            catch (Exception e)
            {
                DebugMethodContext.Output.AppendLine("** Exception while loading patterns.");
                DebugMethodContext.Output.AppendLine(e.ToString());
            }
            finally
            {
                DebugMethodContext.Output.AppendLine("** End LoadTilePatterns ******************");
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Built-in patterns keyed by tile count from 1 to 16, filled once by the static
        /// constructor and read by GetDefaultPattern.
        /// </summary>
        public static readonly Dictionary<int, ITilePattern> DefaultPatterns = new Dictionary<int, ITilePattern>();
        /// <summary>
        /// GetFilePath resolves both file names under Product.MachineApplicationData.
        /// </summary>
        public static readonly string                        DefaultPatternsFilename = "DefaultPatterns.xml";
        public static readonly string                        Filename         = "Patterns.xml";
        private static         ILogger                       s_logger = GlobalLogManager.GetClassLogger(typeof(TilePattern));
        /// <summary>
        /// Shared cache behind Patterns; it is null until the first load and is replaced, not
        /// modified, on each reload.
        /// </summary>
        private static          List<ITilePattern>           s_patterns;
        /// <summary>
        /// Starts true so that the first Patterns read loads the file; SetPatternsOutOfDate sets it
        /// again, for example after SavePatterns.
        /// </summary>
        private static          bool                         s_patternsOutOfDate = true;
        /// <summary>
        /// Starts as an empty string rather than null, as does m_name; Equals calls Equals on both
        /// fields and GetHashCode formats them.
        /// </summary>
        private         string                               m_category          = string.Empty;
        private         int                                  m_categoryId;
        private         int                                  m_columns  =  1;
        private         List<int>                            m_columnSpans = new List<int>();
        private         Guid                                 m_id = Guid.NewGuid();
        private         bool                                 m_isAvailable  =  true;
        private         string                               m_name = string.Empty;
        private         int                                  m_rows  =  1;
        private         List<int>                            m_rowSpans    = new List<int>();
        #endregion
    }
}
