// Stand-in for the host platform's converter between a built-in image enum member and its custom-icon guid (the product's image guids are not in this tree: none is known).
using System;

namespace Lantedor.Platform.Common.Core
{
    public class ImageEnumToImageConverter
    {
        /// <summary>The custom-icon guid of the image enum member; Guid.Empty when it has none.</summary>
        public object ConvertBack(object value) => Guid.Empty;
    }
}
