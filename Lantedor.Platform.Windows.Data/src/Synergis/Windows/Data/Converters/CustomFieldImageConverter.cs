/*
 * Turns the value stored in a data row's custom field into a WPF BitmapSource for display, and
 * into JPEG bytes for printing. Both Convert overloads get a DataRow from the bound value through
 * GetAttachedDataRow and read the CustomFieldValueWrapper under FieldName. An Image held directly
 * in the wrapper is converted as is, while a Guid value is used as a key into
 * Proxy.FileCacheManager. ConvertForPrinting reuses the single-value Convert and encodes its
 * result, so both paths share the same lookup rules.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Utils;
using System.Data;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converter for showing CustomFieldImages
    /// </summary>
    [ValueConversion(typeof(DataRowView), typeof(BitmapSource))]
    public sealed class CustomFieldImageConverter: FieldConverter, IMultiValueConverter
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace">session</param>
        /// <param name="fieldName">The field name </param>
        public CustomFieldImageConverter(IWorkspace workspace, string fieldName) : base(workspace, fieldName)
        {
        }

        #endregion

        #region IMultiValueConverter Implementation

        /// <summary>
        /// Converts an image
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the second binding value is read. The whole conversion is skipped when Proxy is
            // absent, even if the wrapper already holds an Image, unlike the single-value
            // overload.
            if (Proxy == null || values[1] == null)
                return null;

            var row = GetAttachedDataRow(values[1]);
            if (row == null)
            {
                return null;
            }
            // A row whose table lacks the FieldName column yields null instead of letting the
            // DataRow indexer throw.
            if (row.Table.Columns.Contains(FieldName) == true)
            {
                var valueWrapper = row[FieldName] as CustomFieldValueWrapper;
                if (valueWrapper != null)
                {
                    // An Image held in the wrapper is converted but not disposed, because the
                    // wrapper still references it.
                    Image image = valueWrapper.Value as Image;
                    if (image != null)
                        return image.ToBitmapSource();

                    // Any value that is neither an Image nor a Guid, such as a string or null,
                    // produces null.
                    Guid imageGuid;
                    object valueObject = valueWrapper.Value;
                    if (valueObject is Guid)
                        imageGuid = (Guid)valueObject;
                    else
                        return null;

                    // A cache miss, where GetPicture returns null, falls through to the final null
                    // return.
                    image = Proxy.FileCacheManager.GetPicture(imageGuid);
                    if (image != null)
                    {
                        var bitmapSource = image.ToBitmapSource();
                        // The image fetched from the cache is disposed once it is converted, so
                        // only the BitmapSource outlives this call.
                        image.Dispose();
                        return bitmapSource;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts an image
        /// </summary>
        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            // Same lookup as the multi-value overload, but the bound value itself is the row
            // source.
            var row = GetAttachedDataRow(value);
            if (row == null)
            {
                return null;
            }
            if (row.Table.Columns.Contains(FieldName) == true)
            {
                var valueWrapper = row[FieldName] as CustomFieldValueWrapper;
                if (valueWrapper != null)
                {
                    var image = valueWrapper.Value as Image;
                    if (image != null)
                        return image.ToBitmapSource();

                    Guid imageGuid;
                    object valueObject = valueWrapper.Value;
                    if (valueObject is Guid)
                        imageGuid = (Guid)valueObject;
                    else
                        return null;

                    // Proxy is needed only for the cache lookup, so an Image already in the
                    // wrapper converts without it.
                    if (Proxy == null)
                        return null;

                    image = Proxy.FileCacheManager.GetPicture(imageGuid);
                    if (image != null)
                    {
                        var bitmapSource = image.ToBitmapSource();
                        image.Dispose();
                        return bitmapSource;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// IMultiValueConverter interface implementation not supported by this class
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Images cannot be turned back into field values.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts a multi-value field for printing
        /// </summary>
        /// <param name="value">the value to convert</param>
        /// <param name="row">the source data row</param>
        /// <param name="settings">conversion settings</param>
        /// <returns>the converted value</returns>
        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            // The DataRow is passed as the bound value, so the single-value Convert resolves the
            // row. The incoming value goes in as the converter parameter.
            BitmapSource bitmapSource = this.Convert(row, null, value, CultureInfo.CurrentUICulture) as BitmapSource;

            if (bitmapSource is null)
            {
                // When no image is found, the printed result is an empty byte array rather than
                // null.
                return Array.Empty<byte>();
            }

            using (var ms = new MemoryStream())
            {
                // The bitmap is encoded as a single JPEG frame, and the stream's bytes are copied
                // out by ToArray before the MemoryStream is disposed.
                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(ms);
                return ms.ToArray();
            }
        }
        #endregion
    }
}
