// Stand-in for the host platform's object helpers.
using System;

namespace Lantedor.Utils
{
    public static class ObjectExtensions
    {
        /// <summary>Whether the value is of a .NET numeric type.</summary>
        public static bool IsNumeric(this object value)
        {
            switch (Type.GetTypeCode(value?.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
