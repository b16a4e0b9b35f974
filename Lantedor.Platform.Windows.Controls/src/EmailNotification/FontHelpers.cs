/*
 * Two value items for font combo boxes: a family item compares with any object's string form
 * without regard to case, and a size item compares with another size item or a boxed double by
 * exact value. Both return false for null and for DependencyProperty.UnsetValue, the value a mixed
 * selection yields.
 */
using System.Globalization;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.EmailNotification
{
    /// <summary>
    /// Used for ComboBox Font Family item.
    /// </summary>
    public sealed class FontFamilyComboBoxItem
    {
        private readonly string m_familyName;

        public FontFamilyComboBoxItem(string familyName)
        {
            m_familyName = familyName;
        }

        /// <summary>
        /// A plain string also matches, e.g. "arial" equals an item named "Arial".
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj == DependencyProperty.UnsetValue)
            {
                return false;
            }

            string compareWith = obj.ToString();
            return string.Compare(m_familyName, compareWith, true, CultureInfo.InvariantCulture) == 0;
        }

        public override int GetHashCode()
        {
            return m_familyName.GetHashCode();
        }

        public override string ToString()
        {
            return m_familyName;
        }
    }

    public sealed class FontSizeComboBoxItem
    {
        #region Properties

        public double Value { get; private set; }

        #endregion

        #region Constructor

        public FontSizeComboBoxItem(double size)
        {
            Value = size;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Exact comparison: a boxed 9.5 matches the 9.5 item, while a boxed int 14 fails the type
        /// check and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var concreteObj = obj as FontSizeComboBoxItem;
            if (concreteObj != null)
            {
                return concreteObj.Value == Value;
            }

            if (obj == null || obj == DependencyProperty.UnsetValue)
            {
                return false;
            }

            if (obj.GetType() != typeof(double))
            {
                return false;
            }

            var doubleValue = (double)obj;
            return doubleValue == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            // Keeps up to two decimals in the current culture, e.g. 14 gives "14", 9.5 gives "9.5"
            // (or "9,5"), and 10.125 is rounded to two places.
            return Value.ToString("0.##", CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
