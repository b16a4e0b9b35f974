namespace Lantedor.Media.Common
{
    /// <summary>The parameters of a codec that takes none: no resolution limit.</summary>
    public sealed class NoEncoderParameters : IEncoderParameters
    {
        public static readonly NoEncoderParameters Instance = new NoEncoderParameters();

        private NoEncoderParameters()
        {
        }

        public Resolution MaximumResolution => Resolution.Zero;
    }
}
