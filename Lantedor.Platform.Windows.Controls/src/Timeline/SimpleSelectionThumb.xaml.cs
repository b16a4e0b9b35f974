/*
 * Grid-based selection thumb whose visual content is declared in its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Interaction logic for SimpleSelectionThumb.xaml
    /// </summary>
    public partial class SimpleSelectionThumb : Grid
    {
        #region Constructors

        public SimpleSelectionThumb()
        {
            // Loads the markup's child elements; without this call the grid would remain empty.
            InitializeComponent();
        }

        #endregion
    }
}
