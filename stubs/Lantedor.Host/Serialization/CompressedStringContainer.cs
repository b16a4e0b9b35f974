// Stand-in for the host platform's Lantedor.Serialization.CompressedStringContainer (a string kept compressed in an entity). The text is kept as is here.
using System;

namespace Lantedor.Serialization
{
    [Serializable]
    public sealed class CompressedStringContainer
    {
        public CompressedStringContainer(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public static explicit operator CompressedStringContainer(string value) => new CompressedStringContainer(value);

        public static implicit operator string(CompressedStringContainer container) => container?.Value;

        public override string ToString() => Value;
    }
}
