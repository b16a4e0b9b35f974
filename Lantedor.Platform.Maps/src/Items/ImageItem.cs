namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Enumerations;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

    /// <summary>
    /// A picture placed on a map: the file of its map object (from the directory's file cache),
    /// drawn over the item's area with the map object's stretch mode. It may be linked to an
    /// entity and carry links.
    /// </summary>
    public class ImageItem : LinksItem
    {
        /// <summary>Identifies the <see cref="Source"/> dependency property.</summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(ImageSource), typeof(ImageItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Identifies the <see cref="Stretch"/> dependency property.</summary>
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register(nameof(Stretch), typeof(Stretch), typeof(ImageItem), new FrameworkPropertyMetadata(Stretch.Fill, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Initializes a new instance of the <see cref="ImageItem"/> class for a new picture.</summary>
        public ImageItem()
            : base(null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ImageItem"/> class from <paramref name="image"/>.</summary>
        public ImageItem(MOImage image)
            : base(image)
        {
            Stretch = image.Stretch;
            EntityId = image.EntityId;
            LoadSource(image);
        }

        /// <summary>Gets or sets the picture drawn.</summary>
        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>Gets or sets how the picture fills the item.</summary>
        public Stretch Stretch
        {
            get => (Stretch)GetValue(StretchProperty);
            set => SetValue(StretchProperty, value);
        }

        /// <inheritdoc />
        public override Guid Type => EntityTypeId.Image;

        /// <summary>Gets the entity types a picture stands for: none in particular.</summary>
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType>();

        /// <inheritdoc />
        protected override IMapObject CreateMapObject() => new MOImage();

        /// <inheritdoc />
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);
            if (obj is MOImage image)
            {
                image.Stretch = Stretch;
                image.EntityId = EntityId;
            }
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var source = Source;
            if (source == null || ActualWidth <= 0 || ActualHeight <= 0 || source.Width <= 0 || source.Height <= 0)
            {
                return;
            }

            drawingContext.DrawImage(source, GetDrawRect(new Size(ActualWidth, ActualHeight), new Size(source.Width, source.Height), Stretch));
        }

        /// <summary>
        /// The rectangle the picture takes in an item of <paramref name="area"/> for the stretch
        /// mode: the whole area (Fill), centred and fitted (Uniform), centred and covering
        /// (UniformToFill) or centred at its own size (None).
        /// </summary>
        internal static Rect GetDrawRect(Size area, Size picture, Stretch stretch)
        {
            double scale;
            switch (stretch)
            {
                case Stretch.Fill:
                    return new Rect(area);
                case Stretch.Uniform:
                    scale = Math.Min(area.Width / picture.Width, area.Height / picture.Height);
                    break;
                case Stretch.UniformToFill:
                    scale = Math.Max(area.Width / picture.Width, area.Height / picture.Height);
                    break;
                default:
                    scale = 1.0;
                    break;
            }

            var width = picture.Width * scale;
            var height = picture.Height * scale;
            return new Rect((area.Width - width) / 2, (area.Height - height) / 2, width, height);
        }

        private void LoadSource(MOImage image)
        {
            var proxy = image.Workspace?.Proxy ?? Proxy;
            if (image.File.HasValue && image.File.Value != Guid.Empty && proxy?.FileCacheManager != null)
            {
                Source = proxy.FileCacheManager.GetFile(image.File.Value)?.GetImageSource();
            }
        }
    }
}
