using System;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions.Model
{
    /// <summary>
    /// Manufacturer Item
    /// </summary>
    public class ManufacturerItem : DependencyObject, IEquatable<ManufacturerItem>, IComparable<ManufacturerItem>
    {
        #region Properties

        /// <summary>
        /// Manufacturer Icon
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconPropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(IconPropertyKey, value);
            }
        }

        /// <summary>
        /// Manufacturer Name
        /// </summary>
        public string Name
        {
            // Not a dependency property and set only by constructors, so it never raises change
            // notifications.
            get; private set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerItem"/> class.
        /// </summary>
        /// <param name="name">The manufacturer name.</param>
        public ManufacturerItem(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerItem"/> class.
        /// </summary>
        /// <param name="name">The manufacturer name.</param>
        /// <param name="icon">The manufacturer icon.</param>
        public ManufacturerItem(string name, ImageSource icon)
        {
            Name = name;
            Icon = icon;
        }
        #endregion

        #region Private Dependency Properties
        #region Icon
        private static readonly DependencyPropertyKey IconPropertyKey = DependencyProperty.RegisterReadOnly(
            name: "Icon",
            propertyType: typeof(ImageSource),
            ownerType: typeof(ManufacturerItem),
            typeMetadata: new UIPropertyMetadata(null));
        #endregion Icon
        #endregion
        #region Public Methods

        #region Interfaces Implementations
        /// <summary>
        /// IEquatable : Compares to an other manufacturer item
        /// </summary>
        public bool Equals(ManufacturerItem other)
        {
            // An item with a null or empty name never equals anything, not even itself.
            if (other == null)
            {
                return (false);
            }

            if (string.IsNullOrEmpty(other.Name))
            {
                return (false);
            }

            // Uses exact, case-sensitive matching, while CompareTo ignores case. Two items can
            // order as equal yet not be Equal. GetHashCode is not overridden to match.
            return (Name == other.Name);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> : Name (ManufacturerItem)
        /// </summary>
        public override string ToString()
        {
            return this.Name + " (ManufacturerItem)";
        }

        /// <summary>
        /// IComparable<ManufacturerItem>.
        /// </summary>
        public int CompareTo(ManufacturerItem other)
        {
            // The comparison ignores case and uses the current culture. It throws if either Name
            // is null or other is null.
            return Name.ToUpper().CompareTo(other.Name.ToUpper());
        }
        #endregion

        #endregion
    }
}
