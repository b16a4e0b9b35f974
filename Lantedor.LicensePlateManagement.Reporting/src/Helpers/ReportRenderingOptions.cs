using Lantedor.Platform.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.RDL;
using Lantedor.Synergis.Routables.Actions;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
   /// <summary>
   /// Options that should affect the output of the report when rendering.
   /// </summary>
   internal sealed class ReportRenderingOptions
   {
      /// <summary>
      /// Converts the hundredths-of-inch unit used by SheetSize and Margins into inches.
      /// </summary>
      internal const float HundrethsOfInchPerInch = 100f;

      #region Properties

      /// <summary>
      /// Report column widths.
      /// </summary>
      public IDictionary<RdlField, double> ColumnWidths { get; set; }

      /// <summary>
      /// Indicates if the report should display a grid.
      /// </summary>
      public bool DisplayGrid { get; set; }

      /// <summary>
      /// Document margins.
      /// </summary>
      public Margins DocumentMargins { get; set; }

      /// <summary>
      /// Indicates if the report should hide duplicate values in the output.
      /// </summary>
      public bool HideDuplicates { get; set; }

      /// <summary>
      /// Desired height of thumbnails.
      /// </summary>
      public double ImageContainerHeight { get; }

      /// <summary>
      /// Report orientation.
      /// </summary>
      public LayoutOrientation Orientation { get; }

      /// <summary>
      /// Pixel per inch for current device.
      /// </summary>
      public float PixelPerInch { get; }

      /// <summary>
      /// Indicates if the report should use RDL list control for rows.
      /// </summary>
      public bool UseListRdlControl { get; }

      /// <summary>
      /// Maximum number of row per page.
      /// </summary>
      public int NumberOfRowPerPage { get; }

      /// <summary>
      /// Report row heights.
      /// </summary>
      public IDictionary<int, double> RowHeights { get; set; }

      /// <summary>
      /// The size of the sheet in hundredths of an inch.
      /// </summary>
      public System.Drawing.Size SheetSize { get; set; }

      /// <summary>
      /// Display options per fields.
      /// </summary>
      public IDictionary<string, IReportDefinitionLanguageDisplayOptions> UserDisplayOptions { get; set; }

      /// <summary>
      /// Available height (size - margins).
      /// </summary>
      public double AvailableHeight
      {
         get
         {
            // SheetSize and DocumentMargins must be set before this is read. The subtraction stays
            // in hundredths of an inch and only the final result is converted to inches. For
            // example, a sheet height of 1100 with 50 top and 50 bottom gives 10.0 inches.
            return ((SheetSize.Height - DocumentMargins.Top - DocumentMargins.Bottom) / HundrethsOfInchPerInch);
         }
      }

      /// <summary>
      /// Available width (size - margins).
      /// </summary>
      public double AvailableWidth
      {
         get
         {
            // This works the same way as AvailableHeight. For example, a sheet width of 850 with
            // margins of 25 and 25 gives 8.0 inches.
            return ((SheetSize.Width - DocumentMargins.Left - DocumentMargins.Right) / HundrethsOfInchPerInch);
         }
      }
      #endregion

      #region Constructor
      /// <summary>
      /// ColumnWidths, RowHeights, DocumentMargins, SheetSize and UserDisplayOptions are not set
      /// here and must be assigned separately.
      /// </summary>
      public ReportRenderingOptions(LayoutOrientation orientation, double imageContainerHeight, float pixelPerInch, bool useListRdlControl, int numberOfRowPerPage)
      {
         Orientation = orientation;
         ImageContainerHeight = imageContainerHeight;
         PixelPerInch = pixelPerInch;
         UseListRdlControl = useListRdlControl;
         NumberOfRowPerPage = numberOfRowPerPage;
      }
      #endregion
   }
}
