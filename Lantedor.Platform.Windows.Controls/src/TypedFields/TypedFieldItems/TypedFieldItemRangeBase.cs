/*
 * Gives range custom fields a date-time range type, which defaults to Relative. A change to the
 * property goes through a static callback to the virtual OnDateTimeRangeTypeChanged, which
 * subclasses override to react; the base version does nothing.
 */
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Represents the base of a custom field item range containing a start and an end value
    /// </summary>
    public abstract class TypedFieldItemRangeBase : TypedFieldItem
    {
        /// <summary>
        /// Registered with the Relative default, so a new item starts as relative until it is set
        /// otherwise.
        /// </summary>
        public static readonly DependencyProperty DateTimeRangeTypeProperty = DependencyProperty.Register("DateTimeRangeType", typeof(DateTimeRangeType), typeof(TypedFieldItemRangeBase), new PropertyMetadata(DateTimeRangeType.Relative, new PropertyChangedCallback(OnPropertyDateTimeRangeTypeChanged)));
        /// <summary>
        /// Gets or sets the DateTimeRangeType used for this type
        /// </summary>
        public DateTimeRangeType DateTimeRangeType
        {
            get { return (DateTimeRangeType)this.GetValue(DateTimeRangeTypeProperty); }
            set { this.SetValue(DateTimeRangeTypeProperty, value); }
        }

        #region Construction
        protected TypedFieldItemRangeBase(System.Guid guidValue, CustomFieldType type)
            : base(guidValue, type)
        {
        }
        #endregion
        #region methods
        protected virtual void OnDateTimeRangeTypeChanged()
        {
        }
        /// <summary>
        /// Senders that are not range items are ignored, which can happen only if the property is
        /// set on another type.
        /// </summary>
        protected static void OnPropertyDateTimeRangeTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TypedFieldItemRangeBase field = sender as TypedFieldItemRangeBase;
            if (field != null)
            {
                field.OnDateTimeRangeTypeChanged();
            }
        }
        #endregion
    }
}
