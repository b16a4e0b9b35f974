using System.Windows;
using System.Windows.Media;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// Helper class, which represents view area preset item which will be displayed in context menu.
    /// </summary>
    public class ViewAreaPresetItem : DependencyObject
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewAreaPresetItem"/> class.
        /// </summary>
        /// <param name="name">The name of preset item.</param>
        /// <param name="index">The preset item index.</param>
        /// <param name="viewArea">The view area of preset item.</param>
        /// <param name="icon">The icon of preset item.</param>
        /// <param name="custom">A value that indicates whether this item is a custom view area preset.</param>
        public ViewAreaPresetItem(string name, int index, LatLngRectangle viewArea, ImageSource icon, bool custom)
        {
            // The setters below go through SetValue. A DependencyObject may only be read or
            // written on the thread that created it, so this item must be built on the thread that
            // uses it.
            Name = name;
            Index = index;
            ViewArea = viewArea;
            Icon = icon;
            IsCustomPreset = custom;
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// The dependency property defining the preset item index.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(ViewAreaPresetItem), new PropertyMetadata(default(int)));

        /// <summary>
        /// The dependency property defining whether this item is a custom view area preset.
        /// </summary>
        public static readonly DependencyProperty IsCustomPresetProperty =
            DependencyProperty.Register("IsCustomPreset", typeof(bool), typeof(ViewAreaPresetItem), new PropertyMetadata(false));

        /// <summary>
        /// The dependency property defining the preset item icon.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ViewAreaPresetItem));

        /// <summary>
        /// The dependency property defining the preset item name.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ViewAreaPresetItem), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The dependency property defining the preset item view area.
        /// </summary>
        public static readonly DependencyProperty ViewAreaProperty =
            DependencyProperty.Register("ViewArea", typeof(LatLngRectangle), typeof(ViewAreaPresetItem));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the preset item index.
        /// </summary>
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is custom view area preset or built-in view area preset.
        /// </summary>
        public bool IsCustomPreset
        {
            get { return (bool)GetValue(IsCustomPresetProperty); }
            set { SetValue(IsCustomPresetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of this view area preset item.
        /// </summary>
        public string Name
        {
            // Passing null to the constructor stores null. The string.Empty default applies only
            // while the value is unset or after it is cleared.
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon of this view area preset item.
        /// </summary>
        public ImageSource Icon
        {
            // With no metadata default, the icon reads as null until one is set.
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view area for this view area preset item.
        /// </summary>
        public LatLngRectangle ViewArea
        {
            get { return (LatLngRectangle)GetValue(ViewAreaProperty); }
            set { SetValue(ViewAreaProperty, value); }
        }

        /// <summary>
        /// Gets the input gesture for this view area preset item.
        /// </summary>
        /// <value> A string with the input gesture.</value>
        public string InputGesture
        {
            // This value is computed on every read and is not a dependency property, so changing
            // Index raises no change notification for it.
            get
            {
                // Only indexes up to 9 get a shortcut text: 3 gives "CTRL+3", while 10 and above
                // give an empty string. Zero and negative indexes are not filtered, so 0 gives
                // "CTRL+0".
                if (Index > 9)
                {
                    return string.Empty;
                }

                return string.Format("CTRL+{0}", Index);
            }
        }

        #endregion
    }
}
