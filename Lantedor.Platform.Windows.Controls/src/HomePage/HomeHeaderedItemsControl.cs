using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Headered items control that always generates a container for its items.
    /// </summary>
    public class HomeHeaderedItemsControl : HeaderedItemsControl
    {

        #region Overriden methods
        /// <summary>
        /// Returning false makes every item, even a UI element, get its own generated container, so
        /// item templates and container styles always apply.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return false;
        }
        #endregion
    }
}
