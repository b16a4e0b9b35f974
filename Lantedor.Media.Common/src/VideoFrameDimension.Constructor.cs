namespace Lantedor.Media.Common
{
    public readonly partial struct VideoFrameDimension
    {
        /// <summary>
        /// The stride holds the cropped pixels; the rendering resolution is what is left once the cropping is removed
        /// and the pixel aspect ratio applied.
        /// </summary>
        public VideoFrameDimension(Resolution strideResolution, CropDimension cropping, PixelAspectRatio pixelAspectRatio)
        {
            StrideResolution = strideResolution;
            Cropping = cropping;
            PixelAspectRatio = pixelAspectRatio;
            RenderingResolution = strideResolution.Crop(cropping).Apply(pixelAspectRatio);
        }
    }
}
