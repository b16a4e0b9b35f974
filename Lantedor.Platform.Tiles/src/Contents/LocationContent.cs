using System;
using System.Windows;
using System.Xml.Serialization;

using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    /// Base class for location content.
    /// </summary>
    public abstract class LocationContent : TileContent
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Latitude"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LatitudeProperty = DependencyProperty.Register("Latitude", typeof(double), typeof(LocationContent), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="Longitude"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LongitudeProperty = DependencyProperty.Register("Longitude", typeof(double), typeof(LocationContent), new PropertyMetadata(0.0));

        #endregion

        /// <summary>
        /// Gets or sets the latitude part of the location.
        /// </summary>
        public double Latitude
        {
            // The value lives in the WPF property store with a default of 0.0, so an unset
            // location reads as 0,0. Reading or writing it needs the thread that owns the object.
            get => (double)GetValue(LatitudeProperty);
            // The value is stored as given; nothing here limits it to the −90..90 latitude range.
            set => SetValue(LatitudeProperty, value);
        }

        /// <summary>
        /// Gets or sets the longitude part of the location.
        /// </summary>
        public double Longitude
        {
            get => (double)GetValue(LongitudeProperty);
            // The value is stored as given; nothing here limits it to the −180..180 longitude
            // range.
            set => SetValue(LongitudeProperty, value);
        }

        /// <summary>
        /// Copy values between this object and the value passed as parameters.
        /// </summary>
        /// <param name="clone">Object to copy the data to.</param>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            LocationContent typedClone = clone as LocationContent;
            if (typedClone != null)
            {
                // The values are copied through the clone's setters, so the clone raises its own
                // property-change notifications for them.
                typedClone.Latitude = Latitude;
                typedClone.Longitude = Longitude;
            }
        }
    }
}
