/*
 * A WPF value converter that turns a boolean into a small image source for a cell. The boolean is
 * either passed in directly or read from a named column of a DataRowView. The column name comes
 * from a string converter parameter, falling back to the name given to the constructor. True maps
 * to SmallImage.Ok. False maps to SmallImage.Unknown only when ShowFalseImage is set; otherwise it
 * gives null, the same as a missing value. Conversion runs one way only.
 */
using System;
using System.Data;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Fields;
using Image = System.Windows.Controls.Image;

namespace Lantedor.Synergis.Windows.Data.Search
{
    [ValueConversion(typeof(DataRowView), typeof(BitmapImage))]
    public class BooleanToImageConverter : IValueConverter
    {
        /// <summary>
        /// Both constructors leave this false, so false values show no image unless the caller sets
        /// it afterwards.
        /// </summary>
        public bool ShowFalseImage { get; set; }

        private const SmallImage TrueImage = SmallImage.Ok;
        private const SmallImage FalseImage = SmallImage.Unknown;
        private readonly string m_fieldName;

        public BooleanToImageConverter()
        {
            ShowFalseImage = false;
        }

        public BooleanToImageConverter(string fieldName)
        {
            m_fieldName = fieldName;
        }

        public object Convert(object value, Type typeTarget, object objParam, System.Globalization.CultureInfo objCulture)
        {
            bool? booleanValue = null;

            if (value is bool)
            {
                booleanValue = ((bool)value);
            }
            else if (value is DataRowView)
            {
                var dataRow = (DataRowView)value;

                // A string ConverterParameter overrides the constructor's field name for this one
                // conversion.
                var fieldName = objParam as string;
                if (fieldName == null)
                {
                    fieldName = m_fieldName;
                }

                if (fieldName == null)
                {
                    return null;
                }
                // A missing column yields no image rather than letting the row indexer throw.
                if (!dataRow.Row.Table.Columns.Contains(fieldName))
                {
                    return null;
                }

                // If the row is detached this means that the matching row was deleted and that the query is still alive.
                // The behaviour we want in this case is the same as if the row is null - No image is displayed
                if (dataRow.Row.RowState == DataRowState.Detached)
                {
                    return null;
                }

                var valueObj = dataRow.Row[fieldName];
                // A DBNull or any other non-bool, non-wrapper value leaves booleanValue null, so
                // no image is shown.
                if (valueObj is bool)
                {
                    booleanValue = ((bool)valueObj);
                }
                else if (valueObj is CustomFieldValueWrapper)
                {
                    //when boolean custom field is null
                    var customFieldValueWrapper = (CustomFieldValueWrapper)valueObj;
                    // A wrapper holding null is treated like a missing value.
                    if (customFieldValueWrapper.Value != null)
                    {
                        booleanValue = ((bool)customFieldValueWrapper.Value);
                    }
                }
            }
           


            // Outcomes: no value gives null; false with ShowFalseImage off gives null; false with
            // it on gives the Unknown image; true gives the Ok image.
            if (!booleanValue.HasValue || (!booleanValue.Value && !ShowFalseImage))
            {
                return null;
            }

            if (!booleanValue.Value)
                return ImageProvider.GetImageSource(FalseImage);

            return ImageProvider.GetImageSource(TrueImage);
        }

        public object ConvertBack(object objValue, Type typeTarget, object objParam, System.Globalization.CultureInfo objCulture)
        {
            // Bindings using this converter must stay one-way, because pushing a value back
            // throws.
            throw new NotSupportedException("ConvertBack not supported");
        }
    }
}
