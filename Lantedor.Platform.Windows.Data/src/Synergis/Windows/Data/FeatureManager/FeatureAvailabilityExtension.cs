/*
 * Turns a feature id written in XAML into a Visibility by asking the shared
 * FeatureAvailabilityManager whether that id is available and passing the answer through a
 * BoolToVisibilityConverter, whose Inverted setting is taken from IsInverted.
 */
namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    using System;
    using Lantedor.Windows.Data.Converters;
    using System.Windows;
    using System.Windows.Markup;

    [MarkupExtensionReturnType(typeof(Visibility))]
    public sealed class FeatureAvailabilityExtension : MarkupExtension
    {
        [ConstructorArgument("IsInverted")]
        public bool IsInverted { get; set; }

        [ConstructorArgument("Item")]
        public string Item { get; set; }

        #region Constructors

        public FeatureAvailabilityExtension()
            : this(string.Empty)
        {
        }

        public FeatureAvailabilityExtension(string item)
            : this(item, false)
        {
            Item = item;
        }

        public FeatureAvailabilityExtension(string item, bool isInverted)
        {
            Item = item;
            IsInverted = isInverted;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The value is computed once, when the markup is loaded, and returned as a plain
            // Visibility rather than a binding. Later AvailabilityChanged events do not update it.
            BoolToVisibilityConverter converter = new BoolToVisibilityConverter() { Inverted = this.IsInverted };

            return converter.Convert(
                FeatureAvailabilityManager.Instance.IsAvailable(this.Item),
                typeof(Visibility),
                null,
                System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
