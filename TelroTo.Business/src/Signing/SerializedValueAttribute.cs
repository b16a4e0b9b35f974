/*
 * Attaches serialized text values to fields, several per field, through the ValueAttribute base.
 */
using System;
using TelroTo.Business.Attributes;

namespace TelroTo.Business.Signing
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SerializedValueAttribute : ValueAttribute
    {
        public SerializedValueAttribute(String value) : base(value) { }
    }
}
