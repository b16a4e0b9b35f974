using Lantedor.Drawing;
using Lantedor.Platform.Interfaces.Reporting;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
   /// <summary>
   /// Exposes helpers for RDL.
   /// </summary>
   public static class RdlHelper
   {
      #region Fields

      /// <summary>
      /// Defines correspondence between image sizing control values and RDL values.
      /// </summary>
      public static readonly IReadOnlyDictionary<ReportDefinitionLanguageImageSizing, string> RdlImageSizing = new Dictionary<ReportDefinitionLanguageImageSizing, string>
      {
         [ReportDefinitionLanguageImageSizing.AutoSize] = "AutoSize",
         [ReportDefinitionLanguageImageSizing.Clip] = "Clip",
         [ReportDefinitionLanguageImageSizing.Fit] = "Fit",
         [ReportDefinitionLanguageImageSizing.Proportional] = "FitProportional",
      };

      /// <summary>
      /// Defines correspondence between image format of reports and RDL names for them.
      /// </summary>
      public static readonly IReadOnlyDictionary<ImageType, string> RdlImageType = new Dictionary<ImageType, string>
      {
         [ImageType.Bitmap] = "image/bmp",
         [ImageType.GIF] = "image/gif",
         [ImageType.Jpg] = "image/jpeg",
         [ImageType.Png] = "image/png"
      };
      #endregion

      #region Methods

      /// <summary>
      /// Extracts the image from thumbnail data.
      /// </summary>
      public static Image ExtractDrawingImage(byte[] data)
      {
         // The stream is disposed as soon as the image has been created.
         using (var stream = new MemoryStream(data))
         {
            return Image.FromStream(stream);
         }
      }

      /// <summary>
      /// Clamps either dimension of the size between the min and max sizes.
      /// </summary>
      public static void ClampEachDimemsion(int minWidth, int maxWidth, int minHeight, int maxHeight, ref Size valueToClamp)
      {
         // Each axis is clamped on its own, so the aspect ratio of the size is not preserved.
         valueToClamp.Height = valueToClamp.Height.Clamp(minHeight, maxHeight);
         valueToClamp.Width = valueToClamp.Width.Clamp(minWidth, maxWidth);
      }

      /// <summary>
      /// Clamps either dimension of the size between the min and max sizes.
      /// </summary>
      public static void ClampEachDimemsion(Size minSize, Size maxSize, ref Size valueToClamp)
      {
         // minSize and maxSize supply the bounds for each axis separately; they do not bound the
         // size as a whole.
         ClampEachDimemsion(minSize.Width, maxSize.Width, minSize.Height, maxSize.Height, ref valueToClamp);
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Loads the placeholder image from an embedded WPF resource and re-encodes it as JPEG on
      /// every call. The pack URI only resolves if NoImage.jpg is built as a Resource of this
      /// assembly.
      /// </summary>
      internal static byte[] GetNoImageData()
      {
         var picture = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Lantedor.LicensePlateManagement.Reporting;Component/Helpers/NoImage.jpg", System.UriKind.Absolute));

         using (var stream = new MemoryStream())
         {
            var encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(picture));
            // Saving must finish before ToArray, or the returned bytes would be incomplete.
            encoder.Save(stream);
            return stream.ToArray();
         }
      }
      #endregion
   }
}
