// Stand-in for the host platform's business-object helpers: the images an enum member's EnumerationAttribute names.
using System;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.BusinessObjects
{
    public static class EnumImageExtensions
    {
        public static SmallImage GetSmallImage(this Enum value) => value.GetEnumerationAttribute()?.SmallImage ?? SmallImage.None;

        public static LargeImage GetLargeImage(this Enum value) => value.GetEnumerationAttribute()?.LargeImage ?? LargeImage.None;
    }
}
