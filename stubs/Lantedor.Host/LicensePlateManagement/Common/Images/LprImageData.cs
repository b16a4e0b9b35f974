// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Images.LprImageData (the images of one plate read, as the image service returns them).
namespace Lantedor.LicensePlateManagement.Common.Images
{
    public class LprImageData
    {
        public LprImageData(LprImageDataKey imageKey, byte[] lprImage, byte[] contextImage, byte[] overviewOrTireImage)
        {
            ImageKey = imageKey;
            LprImage = lprImage;
            ContextImage = contextImage;
            OverviewOrTireImage = overviewOrTireImage;
        }

        public LprImageDataKey ImageKey { get; }

        public byte[] LprImage { get; }

        public byte[] ContextImage { get; }

        public byte[] OverviewOrTireImage { get; }
    }
}
