using Lantedor.Platform.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.DateAndTime;

using System.Windows.Markup;

/// <summary>
/// Interaction logic for GregorianDurationPicker.xaml
/// </summary>
public partial class GregorianDurationPicker : UserControl
{
    /// <summary>
    /// These two flags break the feedback loop between Duration and the Quantity/Unit pair, since
    /// each one updates the other through property-changed callbacks.
    /// </summary>
    private bool m_duringDurationChanged;
    private bool m_duringInternalDurationChanged;
    /// <summary>
    /// Binds two-way by default so that edits made through the quantity box and unit combo box flow
    /// back to the bound source.
    /// </summary>
    public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(nameof(Duration),
                                                                                            typeof(GregorianDuration),
                                                                                            typeof(GregorianDurationPicker),
                                                                                            new FrameworkPropertyMetadata(default(GregorianDuration),
                                                                                                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                OnDurationPropertyChanged));

    public static readonly DependencyProperty MaximumDurationProperty = DependencyProperty.Register(nameof(MaximumDuration),
                                                                                                    typeof(GregorianDuration?),
                                                                                                    typeof(GregorianDurationPicker),
                                                                                                    new PropertyMetadata(null, OnMaxDurationPropertyChanged));

    /// <summary>
    /// Defaults to true, giving a field minimum of 0; setting it to false raises the minimum to 1.
    /// </summary>
    public static readonly DependencyProperty IsEmptyDurationAllowedProperty = DependencyProperty.Register(nameof(IsEmptyDurationAllowed),
                                                                                                     typeof(bool),
                                                                                                     typeof(GregorianDurationPicker),
                                                                                                     new PropertyMetadata(true, OnIsEmptyDurationAllowedPropertyChanged));

    /// <summary>
    /// Defaults to int.MaxValue, meaning no upper bound until a MaximumDuration is set.
    /// </summary>
    private static readonly DependencyProperty MaximumNumberAllowedInFieldProperty = DependencyProperty.Register(nameof(MaximumNumberAllowedInField),
                                                                                                                 typeof(int),
                                                                                                                 typeof(GregorianDurationPicker),
                                                                                                                 new PropertyMetadata(int.MaxValue));

    private static readonly DependencyProperty MinimumNumberAllowedInFieldProperty = DependencyProperty.Register(nameof(MinimumNumberAllowedInField),
                                                                                                                 typeof(int),
                                                                                                                 typeof(GregorianDurationPicker),
                                                                                                                 new PropertyMetadata(0));

    private static readonly DependencyProperty QuantityProperty = DependencyProperty.Register(nameof(Quantity),
                                                                                              typeof(int),
                                                                                              typeof(GregorianDurationPicker),
                                                                                              new PropertyMetadata(0, OnDurationQuantityPropertyChanged));

    private static readonly DependencyProperty UnitProperty = DependencyProperty.Register(nameof(Unit),
                                                                                           typeof(DurationUnit),
                                                                                           typeof(GregorianDurationPicker),
                                                                                           new PropertyMetadata(DurationUnit.Days, OnUnitPropertyChanged));

    /// <summary>
    /// This default list instance is shared by every picker that never sets its own; the setters
    /// replace the list instead of changing it, so the shared default is not altered.
    /// </summary>
    private static readonly DependencyProperty AllowedDurationUnitsProperty = DependencyProperty.Register(nameof(AllowedDurationUnits),
                                                                                                          typeof(List<DurationUnit>),
                                                                                                          typeof(GregorianDurationPicker),
                                                                                                          new PropertyMetadata(new List<DurationUnit> { DurationUnit.Days,
                                                                                                                                                        DurationUnit.Hours,
                                                                                                                                                        DurationUnit.Minutes,
                                                                                                                                                        DurationUnit.Seconds}));



    /// <summary>
    /// Default constructor.
    /// </summary>
    public GregorianDurationPicker()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Gets or sets Duration.
    /// </summary>
    public GregorianDuration Duration
    {
        get => (GregorianDuration)GetValue(DurationProperty);
        set => SetValue(DurationProperty, value);
    }

    /// <summary>
    /// Gets or sets the allowed duration units.
    /// </summary>
    protected List<DurationUnit> AllowedDurationUnits
    {
        get => (List<DurationUnit>)GetValue(AllowedDurationUnitsProperty);
        set => SetValue(AllowedDurationUnitsProperty, value);
    }

    /// <summary>
    /// The maximum number allowed in the field for the duration.
    /// </summary>
    protected int MaximumNumberAllowedInField
    {
        get => (int)GetValue(MaximumNumberAllowedInFieldProperty);
        set => SetValue(MaximumNumberAllowedInFieldProperty, value);
    }

    /// <summary>
    /// The mimimum number allowed in the field for the duration.
    /// </summary>
    protected int MinimumNumberAllowedInField
    {
        get => (int)GetValue(MinimumNumberAllowedInFieldProperty);
        set => SetValue(MinimumNumberAllowedInFieldProperty, value);
    }

    /// <summary>
    /// Gets or sets MaxDuration.
    /// </summary>
    public GregorianDuration? MaximumDuration
    {
        get => (GregorianDuration?)GetValue(MaximumDurationProperty);
        set => SetValue(MaximumDurationProperty, value);
    }

    /// <summary>
    /// Gets or sets Unit.
    /// </summary>
    public DurationUnit Unit
    {
        get => (DurationUnit)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    /// <summary>
    /// Gets or sets Quantity.
    /// </summary>
    public int Quantity
    {
        get => (int)GetValue(QuantityProperty);
        set => SetValue(QuantityProperty, value);
    }

    /// <summary>
    /// Gets or sets IsEmptyDurationAllowed.
    /// </summary>
    public bool IsEmptyDurationAllowed
    {
        get => (bool)GetValue(IsEmptyDurationAllowedProperty);
        set => SetValue(IsEmptyDurationAllowedProperty, value);
    }

    /// <summary>
    /// Called on dependency property changed.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnDurationQuantityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is GregorianDurationPicker picker)
        {
            picker.OnInternalDurationChanged();
        }
    }

    /// <summary>
    /// Called on dependency property changed.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is GregorianDurationPicker picker)
        {
            picker.OnUnitChanged();
        }
    }

    /// <summary>
    /// Called on dependency property changed.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnDurationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is GregorianDurationPicker picker)
        {
            picker.OnDurationChanged();
        }
    }

    /// <summary>
    /// Called on dependency property changed.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnMaxDurationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is GregorianDurationPicker picker)
        {
            picker.OnMaxDurationChanged();
        }
    }

    /// <summary>
    /// Called on dependency property changed.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnIsEmptyDurationAllowedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is GregorianDurationPicker picker)
        {
            picker.OnIsEmptyDurationAllowedChanged();
        }
    }

    private void OnMaxDurationChanged()
    {
        // A unit is offered only when the maximum converts to at least one whole unit of it. For
        // example, a 90-minute maximum gives 1 hour, so hours are kept, but 0 days, so days are
        // dropped.
        if (MaximumDuration != null)
        {
            AllowedDurationUnits = EnumerableExtras.Cast<DurationUnit>(Enum.GetValues(typeof(DurationUnit)))
                .Where(unit => MaximumDuration.Value.GetApproximateEquivalentWithoutExceedingOriginal(unit).Quantity > 0).ToList();
        }
        else
        {
            // Without a maximum, every DurationUnit value is allowed.
            AllowedDurationUnits = EnumerableExtras.Cast<DurationUnit>(Enum.GetValues(typeof(DurationUnit))).ToList();
        }

        // The field limit depends on MaximumDuration, so it must be recomputed whenever the
        // maximum changes.
        RefreshMaxNumberAllowedInField();
    }

    private void OnIsEmptyDurationAllowedChanged()
    {
        // Zero is only accepted when an empty duration is allowed.
        MinimumNumberAllowedInField = IsEmptyDurationAllowed ? 0 : 1;
    }

    private void OnUnitChanged()
    {
        // The limit is refreshed before Duration is rebuilt, so the numeric field's maximum
        // matches the new unit. For example, a 2-day maximum gives 2 in days and 48 in hours.
        RefreshMaxNumberAllowedInField();
        OnInternalDurationChanged();
    }

    private void RefreshMaxNumberAllowedInField()
    {
        // Uses the largest whole count of the current unit that does not exceed the maximum.
        MaximumNumberAllowedInField = MaximumDuration == null ? int.MaxValue : MaximumDuration.Value.GetApproximateEquivalentWithoutExceedingOriginal(Unit).Quantity;
    }

    /// <summary>
    /// Rebuilds Duration from Quantity and Unit unless this call was triggered by a Duration
    /// change, which prevents Duration from being overwritten with a half-updated pair.
    /// </summary>
    private void OnInternalDurationChanged()
    {
        m_duringInternalDurationChanged = true;
        if (!m_duringDurationChanged)
        {
            Duration = new GregorianDuration(Quantity, Unit);
        }

        m_duringInternalDurationChanged = false;
    }

    private void OnDurationChanged()
    {
        // Setting Unit after Quantity fires OnInternalDurationChanged. The flag makes that call
        // skip rebuilding Duration while the pair is still being copied.
        m_duringDurationChanged = true;
        if (!m_duringInternalDurationChanged)
        {
            // Quantity is assigned before Unit; both are copied from the incoming Duration, so the
            // pair matches it at the end.
            Quantity = Duration.Quantity;
            Unit = Duration.Unit;
        }

        m_duringDurationChanged = false;
    }
}

/// <summary>
/// Class EnumCollectionToFilterPredicateConverter.
/// </summary>
public class EnumCollectionToFilterPredicateConverter : Lantedor.Windows.Data.Converters.OneWayValueConverter
{
    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter</param>
    /// <returns>A converted value.If the method returns <see langword="null" />, the valid <see langword="null" /> value is used.</returns>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is List<DurationUnit> allowedUnits)
        {
            // Builds a filter that keeps only DurationUnit values present in the allowed list. Any
            // other enum type is rejected.
            return new Predicate<Enum>(unitEnum =>
            {
                if (unitEnum is DurationUnit)
                {
                    var unit = (DurationUnit)unitEnum;
                    return allowedUnits.Contains(unit);
                }

                return false;
            }
            );
        }

        // Returns null when the value is not a List of DurationUnit, so no filter is produced.
        return null;
    }
}

/// <summary>
/// Class MaxDurationToTooltip Converter.
/// </summary>
public class MaxDurationToTooltipConverter : Lantedor.Windows.Data.Converters.OneWayValueConverter
{
    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter</param>
    /// <returns>A converted value.If the method returns <see langword="null" />, the valid <see langword="null" /> value is used.</returns>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is GregorianDuration maxDuration)
        {
            // Builds the tooltip as a localized label, then the quantity and the localized unit
            // name. When there is no maximum, the null value produces no tooltip.
            return Lantedor.Sentinel.Resources.TLanguage.GetString(13425) + ": " + maxDuration.Quantity + " " + Lantedor.Synergis.Common.Enumerations.Extension.GetLocalizedString(maxDuration.Unit);
        }

        return null;
    }
}
