using System;
using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Class used for the CroppingBoxSizeChanged event.
    /// </summary>
    public sealed class CroppingBoxSizeValueChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the change direction.
        /// </summary>
        public ValueChangedDirection ChangeDirection { get { return m_changeDirection; } }

        /// <summary>
        /// Gets the new size value as calculated by the cropping tool.
        /// </summary>
        public decimal NewValue { get { return m_newValue; } }

        #endregion

        #region Fields

        /// <summary>
        /// The change direction.
        /// </summary>
        private readonly ValueChangedDirection m_changeDirection;

        /// <summary>
        /// The new value.
        /// </summary>
        private readonly decimal m_newValue;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CroppingBoxSizeValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changeDirection">The size is larger or smaller.</param>
        /// <param name="newValue">The new size value.</param>
        public CroppingBoxSizeValueChangedEventArgs(ValueChangedDirection changeDirection, decimal newValue)
        {
            // The direction tells whether the box grew or shrank, so a handler can react without
            // keeping the previous size itself.
            m_changeDirection = changeDirection;
            // The value is a decimal so sizes entered in the dashboard keep exact digits, such as
            // 12.5, without binary rounding.
            m_newValue = newValue;
        }

        #endregion
    }
}
