/*
 * Registers one attached boolean property, AddTemplatedParentValidators, with static accessors
 * that read and write it on any UIElement. No default value or change callback is given, so it
 * only stores the flag for other code to read.
 */
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Templates
{
    /// <summary>
    /// Defines validation helper properties
    /// </summary>
    public class ValidationHelper
    {
        #region Attached Dependency Properties

        #region AddTemplatedParentValidators

        /// <summary>
        /// AddTemplatedParentValidators property can be true or false.
        /// </summary>
        public static readonly DependencyProperty AddTemplatedParentValidatorsAttachedProperty =
            DependencyProperty.RegisterAttached("AddTemplatedParentValidators", typeof(bool), typeof(UIElement));

        public static bool GetAddTemplatedParentValidators(UIElement element)
        {
            // An element on which the value was never set returns false, the bool default.
            return (bool)element.GetValue(AddTemplatedParentValidatorsAttachedProperty);
        }

        public static void SetAddTemplatedParentValidators(UIElement element, bool value)
        {
            element.SetValue(AddTemplatedParentValidatorsAttachedProperty, value);
        }

        #endregion AddTemplatedParentValidators

        #endregion
    }
}
