using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    #region Converters

    /// <summary>
    /// Converter returning a style based on all left style visibility and logoff
    /// </summary>
    internal sealed class CloseButtonStyleConverter : OneWayMultiValueConverter
    {
        private Style m_styleSystemTrayButtonClose;
        private Style m_styleSystemTrayButtonCloseStandAlone;

        #region OneWayMultiValueConverter overrides

        /// <inheritdoc />
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Until Initialize has supplied both styles the converter yields null, leaving the
            // button unstyled instead of half-configured.
            if (m_styleSystemTrayButtonCloseStandAlone is null ||
                m_styleSystemTrayButtonClose is null)
            {
                return null;
            }

            // The stand-alone style is the default whenever the inputs are missing or not
            // booleans.
            Style result = m_styleSystemTrayButtonCloseStandAlone;
            if (values.Length == 2 &&
                values[0] is bool &&
                values[1] is bool)
            {
                bool isLeftStyleSVisible = (bool)values[0];
                bool isLogOffVisible = (bool)values[1];

                // If either the minimize or maximize button is visible, the close button sits
                // beside others and takes the narrower paired style.
                if (isLeftStyleSVisible || isLogOffVisible)
                {
                    result = m_styleSystemTrayButtonClose;
                }
            }

            return result;
        }

        #endregion OneWayMultiValueConverter overrides

        #region Public methods

        /// <summary>
        /// Initialize converter using the given styles
        /// </summary>
        /// <param name="styleAlone">Style to use when ALONE for close button</param>
        /// <param name="styleNotAlone">Style to use when NOT alone for close button</param>
        public void Initialize(Style styleAlone, Style styleNotAlone)
        {
            m_styleSystemTrayButtonClose = styleNotAlone;
            m_styleSystemTrayButtonCloseStandAlone = styleAlone;
        }

        #endregion Public methods
    }

    /// <summary>
    /// Simple converter returning a tiret if value is less or equals to zero
    /// </summary>
    internal sealed class IntToTiretConverter : OneWayValueConverter
    {
        #region OneWayValueConverter overrides

        /// <inheritdoc />
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int i)
            {
                // Zero and negative values show a dash; positive ones use invariant digits so the
                // display does not depend on culture.
                if (i > 0)
                {
                    return i.ToString(CultureInfo.InvariantCulture);
                }

                return "-";
            }

            // Non-integer input, including null, shows nothing.
            return string.Empty;
        }

        #endregion OneWayValueConverter overrides
    }

    #endregion Converters
}
