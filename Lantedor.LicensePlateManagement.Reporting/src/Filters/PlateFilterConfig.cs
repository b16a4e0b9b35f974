namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// The class that defines the configuration for a license plate filter.
    /// </summary>
    internal sealed class PlateFilterConfig : StringFilterConfig
    {
        /// <summary>Allow spaces within the search criteria</summary>
        public override bool AllowSpaces => false;

        /// <summary>
        /// Gets the short description corresponding to the given search mode.
        /// </summary>
        /// <param name="searchMode">The search mode to describe.</param>
        /// <returns>
        /// A short description of this search mode.
        /// </returns>
        public override string GeSearchModeText(StringSearchMode searchMode) => null;

        /// <summary>Gets the setter base collection.</summary>
        public override SetterBaseCollection StyleSetterCollection =>
            new SetterBaseCollection
            {
                new Setter(FrameworkElement.MaxHeightProperty, 80.0),
                new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left),
                new Setter(TextBox.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto),
                new Setter(TextBox.AcceptsReturnProperty, true),
                new Setter(TextBox.CharacterCasingProperty, CharacterCasing.Upper),
                new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap)
            };
    }
}
