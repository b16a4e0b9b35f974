using System;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Convert <see cref="Boolean"/> to <see cref="ImageSource"/> using a lookup table.
    /// </summary>
    [ValueConversion( typeof( Boolean ), typeof( ImageSource ) )]
    public class BooleanToImageConverter : OneWayValueConverter
    {
        /// <summary>
        /// Gets or sets the enum image for the true value.
        /// </summary>
        public Enum TrueImage { get; set; }

        /// <summary>
        /// Gets or sets the enum image for the false value.
        /// </summary>
        public Enum FalseImage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanToImageConverter"/> class.
        /// </summary>
        public BooleanToImageConverter()
        {
            // FalseImage has no default, so false gets no image unless FalseImage is set.
            TrueImage = SmallImage.RedChecked;
        }

        /// <inheritdoc/>
        public override object Convert( object value, Type typeTarget, object objParam, System.Globalization.CultureInfo objCulture )
        {
            ImageSource source = null;
            if( value is bool boolValue )
            {
                // A null image or a lookup that throws leaves source null, so no image is shown.
                Enum image = boolValue ? TrueImage : FalseImage;
                try
                {
                    source = ImageProvider.GetImageSource( image );
                }
                catch( Exception )
                {
                    // If the image doesn't exist, there is nothing to do.
                }
            }
            return source;
        }
    }
}
