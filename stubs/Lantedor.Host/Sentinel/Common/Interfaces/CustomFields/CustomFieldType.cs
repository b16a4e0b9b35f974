// Stand-in for the host platform's custom field value type.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public enum CustomFieldType
    {
        String = 0,
        Integer,
        Boolean,
        Bool = Boolean,
        DateTime,
        Int,
        Link,
        Regex,
        Image,
        Entity,
        File,
        Decimal,
        Date,
        BinaryData,
        MultilineString,
        Double,
        Duration,
        Text,
        Time,
        Password,
        Picture,
        Numeric,
        Signature,
        Number = Numeric,
        DateTimeUtc = Signature + 1,
        DateUtc,
    }
}
