// Stand-in for SharpKml.Base.Color32 (SharpKml.Core package, not served): a KML colour, written aabbggrr.
using System.Globalization;

namespace SharpKml.Base
{
    public struct Color32
    {
        public Color32(int abgr)
        {
            Abgr = abgr;
        }

        public Color32(byte alpha, byte blue, byte green, byte red)
        {
            Abgr = (alpha << 24) | (blue << 16) | (green << 8) | red;
        }

        public int Abgr { get; }

        public byte Alpha => (byte)(Abgr >> 24);

        public byte Blue => (byte)(Abgr >> 16);

        public byte Green => (byte)(Abgr >> 8);

        public byte Red => (byte)Abgr;

        public int Argb => (Alpha << 24) | (Red << 16) | (Green << 8) | Blue;

        public static Color32 Parse(string value)
        {
            var text = value.Trim().TrimStart('#');
            return new Color32(unchecked((int)uint.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture)));
        }

        public override string ToString() => unchecked((uint)Abgr).ToString("x8", CultureInfo.InvariantCulture);
    }
}
