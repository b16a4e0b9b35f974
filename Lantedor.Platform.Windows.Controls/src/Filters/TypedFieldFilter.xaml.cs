using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// IValueCustomField filter, acceptsonly text box, tag container and number container.
    /// </summary>
    public partial class TypedFieldFilter
    {
        /// <summary>
        /// Dependency Property (Bool).
        /// </summary>
        public static readonly DependencyProperty CanAddFilterProperty =
            DependencyProperty.Register("CanAddFilter", typeof(bool), typeof(TypedFieldFilter), new PropertyMetadata(true));

        /// <summary>
        /// Enables/Disables the Add button.
        /// </summary>
        public bool CanAddFilter
        {
            get => (bool)GetValue(CanAddFilterProperty);
            set => SetValue(CanAddFilterProperty, value);
        }

        /// <summary>
        /// Presenter
        /// </summary>
        public TypedFieldFilterBase Presenter { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="presenter">The presenter</param>
        public TypedFieldFilter(TypedFieldFilterBase presenter)
        {
            Presenter = presenter;
            InitializeComponent();
        }

        /// <summary>
        /// Opens the add filter menu below the add button.
        /// </summary>
        private void OnButtonAddFilterClick(object sender, RoutedEventArgs e)
        {
            // The menu lives in the button's resources, so it is not opened automatically and has
            // to be placed explicitly.
            var contextMenu = m_buttonAddFilter.Resources["m_menuAddFilter"] as ContextMenu;
            if (contextMenu != null)
            {
                contextMenu.PlacementTarget = m_buttonAddFilter;
                contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                contextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Handle the delete button
        /// </summary>
        /// <param name="sender">The delete buton object</param>
        /// <param name="e">The Command Binding (the delete command)</param>
        private void OnCommandDeleteRow(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is the row's data item, bound in the template; anything else
            // is ignored.
            var valueCustomField = e.Parameter as TypedFieldItem;

            if (valueCustomField != null)
            {
                // Removal is delegated so the presenter can keep its collection and valid state
                // consistent.
                Presenter.RemoveTypedFieldItem(valueCustomField);
            }
        }

        /// <summary>
        /// Return the Resources -> ContextMenu
        /// </summary>
        public ContextMenu GetContextMenu()
        {
            // Callers fill this menu with the fields that can be added.
            return m_buttonAddFilter.Resources["m_menuAddFilter"] as ContextMenu;     // Get the button and return resource.
        }
    }
}
