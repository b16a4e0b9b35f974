/*
 * Decodes an image byte array once to record whether it is readable and its pixel size, then
 * scales that size to a requested height while keeping the aspect ratio.
 */
using System;
using System.Drawing;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
   internal class ImageInformation
   {
      public bool IsValid { get; }
      public Size OriginalSize { get; }
      public ImageInformation(byte[] imageData)
      {
         if (imageData == null || imageData.Length == 0)
         {
            IsValid = false;
            OriginalSize = Size.Empty;
         }
         else
         {
            //Original image information
            try
            {
               using (Image originalImage = RdlHelper.ExtractDrawingImage(imageData))
               {
                  OriginalSize = originalImage.Size;
                  IsValid = true;
               }
            }
            catch (Exception)
            {
               // OriginalSize keeps its default of 0x0 here, so GetSizeForHeight returns
               // Size.Empty.
               IsValid = false;
            }
         }
      }

      public static Size SizeForHeight(Size originalSize, int desiredHeight)
      {
         if (originalSize.Width == 0)
            return Size.Empty;

         // Example: 400x100 at height 50 gives a ratio of 0.5 and a width of 200; fractional
         // widths are truncated.
         var diff = (double)desiredHeight / originalSize.Height;
         return new Size((int)(originalSize.Width * diff), desiredHeight);
      }

      public Size GetSizeForHeight(int desiredHeight)
      {
         return SizeForHeight(OriginalSize, desiredHeight);
      }
   }
}
