// Stand-in for the host platform's enum-to-text conversion (the member's name here; the product's texts are not in this tree).
using System;

namespace Lantedor.Platform.Common.Core.Converters
{
    public static class EnumTextConverter
    {
        public static string ConvertEnumToText(this Enum value) => value.ToString();
    }
}
