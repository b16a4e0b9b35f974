/*
 * Turns an entity Guid into that entity's image from EntityImage, small by default or large when
 * UseLargeImages is set; without a Proxy, or for a non-Guid value, it returns null.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Platform.Common.Core;

namespace Lantedor.Synergis.Windows.Data.Converters
{

    [ValueConversion(typeof(Guid), typeof(Image))]
    public sealed class EntityToImageConverter : WorkspaceConverter
    {
        public bool UseLargeImages { get; set; }

        public EntityToImageConverter()
        {
            UseLargeImages = false;
        }

        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            if (Proxy != null && value is Guid)
            {
                return UseLargeImages ? EntityImage.GetLargeImage(Proxy, (Guid)value, true) : EntityImage.GetSmallImage(Proxy, (Guid)value, true);
            }

            return null;
        }
    }
}
