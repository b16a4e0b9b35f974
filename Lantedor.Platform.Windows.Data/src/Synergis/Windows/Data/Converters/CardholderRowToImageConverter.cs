/*
 * Turns a data row that stands for a cardholder, guest or visitor into that entity's picture, both
 * for WPF bindings and as bytes for printing. RetrieveEntity resolves the row to an
 * ISupportPicture through Proxy, and RetrievePicture loads the full picture or the thumbnail,
 * falling back to the large placeholder image. The single-value Convert returns the picture
 * directly. The multi-value Convert shows the placeholder on an Image at once and queues the real
 * load. ConvertForPrinting picks raw cached bytes or a re-encoded bitmap based on a setting read
 * once per process.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Synergis.Windows.Data.FileCache;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [ValueConversion(typeof(DataRowView), typeof(BitmapImage))]
    public class CardholderRowToImageConverter : FieldConverter, IMultiValueConverter
    {
        #region Static members

        /// <summary>
        /// Set only by the static constructor; it stays false when the current configuration is not
        /// a UiApplicationConfigurationBase or has no Presentation section.
        /// </summary>
        private static readonly bool s_keepRawImage;
        static CardholderRowToImageConverter()
        {
            var uiApplicationConfigurationBase = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (uiApplicationConfigurationBase?.Presentation != null)
            {
                s_keepRawImage = uiApplicationConfigurationBase.Presentation.KeepRawImage;
            }
        }
        #endregion

        #region IValueConverter Members

        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            if (Proxy == null || value == null)
            {
                return null;
            }
                    
            var row = GetAttachedDataRow(value);
            if (row == null)
            {
                return null;
            }

            var boSupportPicture = RetrieveEntity(row);
            // The thumbnail is used only when the parameter is a boxed bool true; a missing or
            // non-bool parameter loads the full picture.
            return boSupportPicture != null ? RetrievePicture(boSupportPicture, parameter is bool && (bool)parameter) : null;
        }
                    
        /// <summary>
        /// values[0] is expected to be the target Image and values[1] the row source. The picture
        /// reaches the Image only through the queued action, so this method itself always returns
        /// null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (Proxy == null || values[1] == null)
            {
                return null;
            }
            var row = GetAttachedDataRow(values[1]);
          
            if (row == null)
            {
                return null;
            }

            var image = values[0] as Image;
            if (image != null)
            {
                image.Source = ImageProvider.GetImageSource((Images.LargeImage));
            }

            // Either the loading picture takes time or the image is not in the cache.
            var boSupportPicture = RetrieveEntity(row);
            if (boSupportPicture != null)
            {
                Action action = () =>
                {
                    var imgSource = RetrievePicture(boSupportPicture, false);
                    // Freezing makes the image immutable so it can be handed from whatever thread
                    // runs the action to the Image's dispatcher thread.
                    imgSource?.Freeze();
                    image?.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() => {
                        // SetCurrentValue changes the shown source without replacing a binding set
                        // on Source.
                        image.SetCurrentValue(Image.SourceProperty, imgSource);
                    }));
                };

                // Nothing is queued when no entity is found, so the placeholder set above stays in
                // place.
                FileCacheQueueManager.Enqueue(action);
            }

            return null;
        }
                    
        #endregion
                    
        #region IMultiValueConverter members
        
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region FieldConverter Members

        /// <summary>
        /// With s_keepRawImage the result is the raw cached file bytes, or an empty array when the
        /// entity or its cache entry is missing. Otherwise it is the converted bitmap re-encoded by
        /// ConvertBitmapSourceToByteArray.
        /// </summary>
        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            byte[] objBytes = new byte[0];
            if (s_keepRawImage)
            {
                var boSupportPicture = RetrieveEntity(row);
                var cacheInfo = boSupportPicture != null ? Proxy.FileCacheManager.GetFile(boSupportPicture.Picture) : null;

                if (cacheInfo != null)
                {
                    objBytes = cacheInfo.FileContents;
                }
            }
            else
            {
                //obtain the image source by a classic conversion
                var rBitMapSource = Convert(row, null, value, CultureInfo.CurrentUICulture) as BitmapSource;
                // Convert received the row as its value and the field value as its parameter, so a
                // boxed true here prints the thumbnail; a non-bitmap result gives null instead of
                // bytes.
                if (rBitMapSource == null)
                {
                    return null;
                }
                //convert image source to byte array according to image format
                objBytes = Lantedor.Threading.DispatcherThreadPool.Images.ConvertBitmapSourceToByteArray(rBitMapSource, true);
            }
            return objBytes;
        }
        #endregion


        #region Private methods

        /// <summary>
        /// Retrieve a picture from the <see cref="ISupportPicture"/> specified.
        /// </summary>
        /// <param name="boSupportPicture">This object should implement the <see cref="ISupportPicture"/> interface </param>
        /// <param name="useThumbnail">Determines whether the picture is a thumbnail.</param>
        /// <returns> The picture retrieved; otherwise a default image.</returns>
        private static System.Windows.Media.ImageSource RetrievePicture(ISupportPicture boSupportPicture, bool useThumbnail)
        {
            System.Windows.Media.ImageSource imgSource = null;
            if (boSupportPicture != null)
            {
                try
                {
                    imgSource = useThumbnail ? boSupportPicture.GetThumbnail() : boSupportPicture.GetPicture();
                }
                catch (OutOfMemoryException)
                {
                    // Ignore OutOfMemory exception if picture cannot be loaded.
                }

                // A swallowed OutOfMemoryException and a null result from the entity both end in
                // the large placeholder image; only a null entity returns null.
                imgSource ??= ImageProvider.GetImageSource(Images.LargeImage);
            }
            return imgSource;
        }

        /// <summary>
        /// Returns null for detached or deleted rows, rows without a recognised Guid column, empty
        /// or non-Guid cells, and cardholder groups.
        /// </summary>
        private ISupportPicture RetrieveEntity(DataRow row)
        {
            if (row == null || row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
            {
                return null;
            }

            string colName = null;

            // Column priority is GuestGuid, then CardholderGuid, then Guid; only the first one
            // present is read, even when its value is empty.
            if (row.Table.Columns.Contains("GuestGuid"))
            {
                colName = "GuestGuid";
            }
            else if (row.Table.Columns.Contains("CardholderGuid"))
            {
                colName = "CardholderGuid";
            }
            else if (row.Table.Columns.Contains("Guid"))
            {
                colName = "Guid";
            }

            if (colName == null)
            {
                return null;
            }

            var value = row[colName];

            if (value is Guid guid)
            {
                if (guid != Guid.Empty)
                {
                    var boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                    if (boEntity is { Type: EntityType.CardholderGroup })
                    {
                        // We don't allow cardholder groups to support pictures.
                        return null;
                    }
                    if (boEntity is ISupportPicture)
                    {
                        return boEntity as ISupportPicture;
                    }
                    else
                    {
                        // Reached when the entity does not support pictures and also when
                        // EntityManager has no entity for the Guid; the visitor manager is then
                        // asked for the same Guid.
                        return Proxy.VisitorManager.GetVisitor(guid);
                    }
                }
            }

            return null;
        }
        #endregion
    }
}
