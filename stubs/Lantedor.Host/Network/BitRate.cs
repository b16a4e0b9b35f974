// Stand-in for the host platform's network library: a bit rate.
namespace Lantedor.Network
{
    public readonly struct BitRate
    {
        public BitRate(double bitsPerSecond)
        {
            BitsPerSecond = bitsPerSecond;
        }

        public double BitsPerSecond { get; }

        public static BitRate operator +(BitRate left, BitRate right) => new BitRate(left.BitsPerSecond + right.BitsPerSecond);

        public override string ToString() => BitsPerSecond + " bps";

        public static BitRate FromBytesPerSecond(double bytesPerSecond) => new BitRate(bytesPerSecond * 8);
    }
}
