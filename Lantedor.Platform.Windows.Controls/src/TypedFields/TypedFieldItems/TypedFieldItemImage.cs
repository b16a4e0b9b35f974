/*
 * Holds an image custom field and keeps two things in step through the workspace's file cache: a
 * picture guid, which is the field's stored value, and a displayable BitmapSource. When the guid
 * changes and OnValueChanged runs, any picture on hand is cleared and the cached picture for the
 * new guid is loaded into ImageData. Once an entity provider is attached, a change to ImageData
 * goes the other way: the bitmap is re-encoded, passed to the shrinker and stored, and the cache
 * returns a new guid. The flags m_isUpdatingData and m_isUpdatingGuid stop each direction from
 * setting off the other. Initialize must supply the workspace before any load or store, because
 * the cache is reached through its proxy.
 */
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Utils;
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class TypedFieldItemImage : TypedFieldItemValueBase, ICustomFieldCachedData
    {
        /// <summary>
        /// Decoded picture shown to the user. Its change callback hands off to OnImageDataChanged,
        /// which may store the picture and replace ImageGuid.
        /// </summary>
        public BitmapSource ImageData
        {
            get
            {
                return (BitmapSource)GetValue(ImageDataProperty);
            }
            set
            {
                SetValue(ImageDataProperty, value);
            }
        }

        /// <summary>
        /// Format detected when the picture was loaded. It picks the encoder when storing and is
        /// appended to ValueAsText. Its property has no change callback, so setting it alone stores
        /// nothing.
        /// </summary>
        public ImageType ImageType
        {
            get
            {
                return (ImageType)GetValue(ImageTypeProperty);
            }
            set
            {
                SetValue(ImageTypeProperty, value);
            }
        }

        /// <summary>
        /// Guid of the picture in the file cache and the field's persisted value; Guid.Empty means
        /// there is no picture to load. Its property uses the shared value-changed callback.
        /// </summary>
        public Guid ImageGuid
        {
            get
            {
                return (Guid)GetValue(ImageGuidProperty);
            }
            set
            {
                SetValue(ImageGuidProperty, value);
            }
        }

        /// <summary>
        /// Limit passed to the image shrinker before each store. It is read from the system
        /// configuration while logged on and is 20 otherwise, and it is read again on every store.
        /// </summary>
        public int MaximumImageSize
        {
            get
            {
                if (Proxy != null && Proxy.Login.IsLoggedOn)
                {
                    return Proxy.EntityManager.SystemConfiguration.MaxImageFileSizeInKB;
                }

                return 20;
            }
        }

        /// <summary>
        /// The field value is the cache guid, not the bitmap, so callers of Value get a reference
        /// rather than pixels.
        /// </summary>
        public override object Value
        {
            get
            {
                return ImageGuid;
            }
        }

        /// <summary>
        /// Derived from Workspace on each read, so it is null until Initialize sets a workspace.
        /// </summary>
        public IDatastoreProxy Proxy
        {
            get
            {
                if (Workspace != null)
                {
                    return Workspace.Proxy;
                }

                return null;
            }
        }

        public IWorkspace Workspace
        {
            get
            {
                return (IWorkspace)GetValue(WorkspaceProperty);
            }
            set
            {
                SetValue(WorkspaceProperty, value);
            }
        }

        /// <summary>
        /// Entity that receives the guid in SaveExtraData. While it is null, ImageData changes are
        /// not stored to the cache.
        /// </summary>
        public ICustomFieldEntity EntityProvider
        {
            get;
            private set;
        }

        public TypedFieldItemImage(Guid guidValue)
            : base(guidValue, Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Image)
        {
            ImageGuid = Guid.Empty;
        }

        /// <summary>
        /// Base initialization runs first. The workspace is then kept so that Proxy can reach the
        /// file cache.
        /// </summary>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            Workspace = workspace;
        }

        /// <summary>
        /// Attaches the entity and tries to load the picture for the current guid. The load is
        /// skipped when the guid is empty or a picture is already present.
        /// </summary>
        public void InitializeExtraData(ICustomFieldEntity entityProvider)
        {
            EntityProvider = entityProvider;
            UpdateImageDataFromImageGuid();
        }

        /// <summary>
        /// Re-attaches the entity, then pushes the current ImageData through the store path. The
        /// picture is stored under this entity's provider guid and ImageGuid is replaced; with no
        /// picture, the store is called with null.
        /// </summary>
        public void UpdateExtraData(ICustomFieldEntity entityProvider)
        {
            InitializeExtraData(entityProvider);
            UpdateImageGuidFromImageData();
        }

        /// <summary>
        /// Writes the current guid to the entity under this field's guid, and does nothing when no
        /// entity is attached.
        /// </summary>
        public void SaveExtraData()
        {
            EntityProvider?.SetCustomFieldImageValue(GuidValue, ImageGuid);
        }

        /// <summary>
        /// Only a Guid default applies; any other default, null included, leaves the field
        /// unchanged.
        /// </summary>
        public override void ResetToDefaultValue()
        {
            if (DefaultValue is Guid)
            {
                SetValue((Guid)DefaultValue);
            }
        }

        /// <summary>
        /// Reads only the image part of the pair. Loading the picture follows from the guid change.
        /// </summary>
        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            ImageGuid = keyPair.ImageValue;
        }

        /// <summary>
        /// A Guid replaces the cache reference and a BitmapSource replaces the picture. Anything
        /// else, null included, throws.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value is Guid)
            {
                ImageGuid = (Guid)value;
            }
            else if (value is BitmapSource)
            {
                ImageData = (BitmapSource)value;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A mandatory image needs a decoded picture, not just a guid. A guid whose cached picture
        /// is not a Bitmap leaves ImageData null and fails this check.
        /// </summary>
        public override bool IsValueValid()
        {
            if (IsMandatory)
            {
                return ImageData != null;
            }

            return base.IsValueValid();
        }

        /// <summary>
        /// Shows the file name for a picture loaded from a URI, otherwise the bitmap's own text,
        /// followed by the format in parentheses unless the format is Unknown. For example, a
        /// BitmapImage whose source ends in logo.png with type Png gives "logo.png (Png)".
        /// </summary>
        public override string ValueAsText
        {
            get
            {
                if (ImageData == null)
                {
                    return null;
                }
                var path = ImageData.ToString();

                if(ImageData is BitmapImage bitMap_img)
                {
                    // A null or relative UriSource, or an invalid path, makes this lookup throw.
                    // The exception is written to the console and the fallback text is kept.
                    try 
                    {
                        var path_info = new FileInfo(bitMap_img.UriSource.LocalPath);                      
                        path = path_info.Name;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Problem while getting CustomFieldItemImage's image path: "+ e);
                    }

                }

                if (ImageType == ImageType.Unknown)
                {
                    return path;
                }

                return string.Format("{0} ({1})", path, ImageType);
            }
        }

        /// <summary>
        /// Loads only when there is a guid, no picture yet, and the call does not come from the
        /// store path, which would otherwise re-read the image it has just written.
        /// </summary>
        private void UpdateImageDataFromImageGuid()
        {
            if (ImageGuid != Guid.Empty && ImageData == null && !m_isUpdatingGuid)
            {
                try
                {
                    // Set while ImageData is filled, so its change callback does not store the
                    // loaded picture back and produce another guid. The finally block clears it
                    // even if the cache throws.
                    m_isUpdatingData = true;
                    using (System.Drawing.Image image = Proxy.FileCacheManager.GetPicture(ImageGuid))
                    {
                        // The type is read before conversion, so it is kept even when the picture
                        // is not a Bitmap; a null picture gives Unknown.
                        ImageType = GetImageType(image);

                        // Only Bitmap results can be converted. Other Image kinds, such as
                        // metafiles, leave ImageData null.
                        Bitmap bitmap = image as Bitmap;
                        if (bitmap != null)
                        {
                            ImageData = bitmap.ToBitmapSource();
                        }
                        else
                        {
                            ImageData = null;
                        }
                    }
                }
                finally
                {
                    m_isUpdatingData = false;
                }
            }
        }

        /// <summary>
        /// Stores the current picture and replaces ImageGuid with the guid the cache returns. It
        /// returns at once while a load is filling ImageData or when no entity is attached.
        /// m_isUpdatingGuid is held during the guid write, so OnValueChanged neither clears
        /// ImageData nor reloads it.
        /// </summary>
        private void UpdateImageGuidFromImageData()
        {
            if (m_isUpdatingData)
            {
                return;
            }

            if (EntityProvider == null)
            {
                return;
            }

            m_isUpdatingGuid = true;
            if (ImageData != null)
            {
                // The picture is encoded in its detected format, read back as a System.Drawing
                // image, and handed to the shrinker with the size limit and PNG as the target
                // before it is stored.
                BitmapEncoder encoder = GetEncoder(ImageType);
                encoder.Frames.Add(BitmapFrame.Create(ImageData));

                using (MemoryStream imageStream = new MemoryStream())
                {
                    encoder.Save(imageStream);
                    // Rewinds the stream so Image.FromStream reads from the first encoded byte.
                    imageStream.Seek(0, SeekOrigin.Begin);

                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream))
                    {
                        using (System.Drawing.Image shrinkedImage = Lantedor.Drawing.DrawUtil.ImageResizerEngine.ShrinkImage(image, MaximumImageSize, System.Drawing.Imaging.ImageFormat.Png))
                        {
                            ImageGuid = Proxy.FileCacheManager.SetCustomFieldPicture(EntityProvider.CustomFieldProviderGuid, GuidValue, shrinkedImage);
                        }
                    }
                }
            }
            else
            {
                // With no picture, the store is called with null, and whatever guid it returns
                // becomes the value.
                ImageGuid = Proxy.FileCacheManager.SetCustomFieldPicture(EntityProvider.CustomFieldProviderGuid, GuidValue, null);
            }
            m_isUpdatingGuid = false;
        }

        /// <summary>
        /// Jpeg is written at quality 100, and Bmp and Gif keep their own encoders. Png, Unknown
        /// and any other value use PNG.
        /// </summary>
        private BitmapEncoder GetEncoder(ImageType imageType)
        {
            switch (imageType)
            {
                case ImageType.Jpeg:
                    {
                        var encoder = new JpegBitmapEncoder();
                        encoder.QualityLevel = 100;
                        return encoder;
                    }

                case ImageType.Bmp:
                    return new BmpBitmapEncoder();

                case ImageType.Gif:
                    return new GifBitmapEncoder();

                case ImageType.Png:
                case ImageType.Unknown:
                default:
                    return new PngBitmapEncoder();
            }
        }

        /// <summary>
        /// Matches the raw format guid against BMP, GIF and JPEG. Every other format, PNG or not,
        /// maps to Png, so only a null image yields Unknown.
        /// </summary>
        private Lantedor.Drawing.ImageType GetImageType(System.Drawing.Image image)
        {
            if (image == null)
            {
                return ImageType.Unknown;

            }
            else if (image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Bmp.Guid)
            {
                return ImageType.Bmp;

            }
            else if (image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Gif.Guid)
            {
                return ImageType.Gif;

            }
            else if (image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
            {
                return ImageType.Jpeg;
            }
            else
            {
                return ImageType.Png;
            }
        }

        /// <summary>
        /// Writes the guid, not the pixels, into the pair.
        /// </summary>
        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.ImageValue = ImageGuid;
        }

        /// <summary>
        /// Runs after a guid change. When the change came from the store path, m_isUpdatingGuid
        /// skips both the clearing and the reload, so the picture that was just stored is kept. A
        /// new Guid.Empty leaves ImageData null.
        /// </summary>
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            if (!m_isUpdatingGuid && ImageData != null)
            {
                // A changed guid replaces the picture on hand, so it is cleared before the reload.
                m_isUpdatingData = true;
                ImageData = null;
                m_isUpdatingData = false;
            }
            UpdateImageDataFromImageGuid();
        }

        /// <summary>
        /// With an entity attached, a new picture is stored and produces a new guid. Without one,
        /// only the base value-changed handling runs and ImageGuid stays as it is.
        /// </summary>
        private void OnImageDataChanged()
        {
            if (EntityProvider != null)
            {
                UpdateImageGuidFromImageData();
            }
            else
            {
                base.OnValueChanged();
            }
        }

        /// <summary>
        /// Static callback registered on ImageDataProperty; it forwards to the instance.
        /// </summary>
        private static void OnPropertyImageDataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TypedFieldItemImage field = sender as TypedFieldItemImage;
            if (field != null)
            {
                field.OnImageDataChanged();
            }
        }

        /// <summary>
        /// Drops the picture with m_isUpdatingData set, so disposal never stores an empty image or
        /// replaces the guid.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_isUpdatingData = true;

                ImageData = null;
                m_isUpdatingData = false;
            }
        }
        public static readonly DependencyProperty ImageDataProperty = DependencyProperty.Register("ImageData", typeof(BitmapSource), typeof(TypedFieldItemImage), new PropertyMetadata(new PropertyChangedCallback(OnPropertyImageDataChanged)));
        public static readonly DependencyProperty ImageTypeProperty = DependencyProperty.Register("ImageType", typeof(ImageType), typeof(TypedFieldItemImage));
        public static readonly DependencyProperty ImageGuidProperty = DependencyProperty.Register("ImageGuid", typeof(Guid), typeof(TypedFieldItemImage), new PropertyMetadata(new PropertyChangedCallback(TypedFieldItem.OnPropertyValueChanged)));
        public static readonly DependencyProperty WorkspaceProperty = DependencyProperty.Register("Workspace", typeof(IWorkspace), typeof(TypedFieldItemImage), new PropertyMetadata(null));
        /// <summary>
        /// Set while a cache load assigns ImageData; it tells the store path to ignore that change.
        /// </summary>
        private bool m_isUpdatingData;
        /// <summary>
        /// Set while a store assigns ImageGuid; it tells OnValueChanged and the loader to leave
        /// ImageData alone.
        /// </summary>
        private bool m_isUpdatingGuid;
    }
}
