using Lantedor.Mapping.Interface;
using System;
using System.Windows;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Represents pre-calculated data to use for the CAD &lt;-&gt; World projection.
    /// </summary>
    public class AutoCadProjectionInfo
    {
        /// <summary>
        /// The rotation of the map object image.
        /// </summary>
        public double Rotation { get; }

        /// <summary>
        /// Are we using a crop box.
        /// </summary>
        public bool IsMapCropped { get; }

        /// <summary>
        /// Map engine.
        /// </summary>
        public IMapEngine MapEngine { get; }

        /// <summary>
        /// The crop box for the cropped image.
        /// </summary>
        public Thickness CropBox { get; }

        /// <summary>
        /// Crop ratio width.
        /// </summary>
        public double CropRatioX { get; }

        /// <summary>
        /// Crop ratio height.
        /// </summary>
        public double CropRatioY { get; }

        /// <summary>
        /// Image ratio width.
        /// </summary>
        public double ImageRatioX { get; }

        /// <summary>
        /// Image ratio height.
        /// </summary>
        public double ImageRatioY { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCadProjectionInfo"/> class.
        /// </summary>
        /// <param name="mapEngine">Map Engine</param>
        /// <param name="crop">The crop box</param>
        /// <param name="rotation">The floor image rotation</param>
        /// <param name="imageRatio">Image ratio</param>
        public AutoCadProjectionInfo(IMapEngine mapEngine, Thickness crop, double rotation, Point imageRatio)
        {
            MapEngine = mapEngine;
            CropBox = crop;
            // Every crop-related value below depends on this check.
            IsMapCropped = MapsHelper.ValidateCropBox(CropBox);
            // Neutral ratios, which only matter when the map is cropped.
            CropRatioX = 1;
            CropRatioY = 1;

            if (IsMapCropped)
            {
                // Converts the box size into a scale back to 0..1. A box from 0.2 to 0.7 gives 1 /
                // 0.5 = 2, and Abs makes the edge order irrelevant.
                CropRatioX = 1 / Math.Abs(CropBox.Right - CropBox.Left);
                CropRatioY = 1 / Math.Abs(CropBox.Bottom - CropBox.Top);
            }

            Rotation = rotation;
            ImageRatioX = imageRatio.X;
            ImageRatioY = imageRatio.Y;
        }
    }
}
