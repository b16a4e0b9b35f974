using System;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// A report column showing an image of a plate read: its cells use the full-size image template when full-size
    /// report images are enabled, else the thumbnail template.
    /// </summary>
    public class LprImageField : Field
    {
        /// <param name="name">The column name.</param>
        /// <param name="type">The type of the column's values.</param>
        /// <param name="isDisplayable">Whether the column can be shown.</param>
        /// <param name="resourceId">The text id of the column title.</param>
        /// <param name="fullSizeImageKey">The key of the full-size image template.</param>
        /// <param name="thumbnailImageKey">The key of the thumbnail template.</param>
        /// <param name="isFullSizedReportImagesEnabled">Whether full-size images are shown.</param>
        public LprImageField(string name, Type type, bool isDisplayable, int resourceId, string fullSizeImageKey, string thumbnailImageKey, bool isFullSizedReportImagesEnabled)
            : base(name, type, isDisplayable, resourceId, isFullSizedReportImagesEnabled ? fullSizeImageKey : thumbnailImageKey)
        {
            FullSizeImageKey = fullSizeImageKey;
            ThumbnailImageKey = thumbnailImageKey;
            IsFullSizedReportImagesEnabled = isFullSizedReportImagesEnabled;
        }

        /// <summary>The key of the full-size image template.</summary>
        public string FullSizeImageKey { get; }

        /// <summary>The key of the thumbnail template.</summary>
        public string ThumbnailImageKey { get; }

        /// <summary>Whether the column shows full-size images.</summary>
        public bool IsFullSizedReportImagesEnabled { get; }
    }
}
