using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    using Collections = System.Collections.ObjectModel;
    /// <summary>
    /// Represents a widget that sets a distance from user inputs.
    /// </summary>
    public partial class DistancePicker : UserControl
    {
        /// <summary>
        /// Set while OnValueChanged writes to m_input, so OnNumericUpDownValueChanged does not call
        /// RefreshValue on that write and set Value again.
        /// </summary>
        private bool m_settingValue;
        private Collections.ObservableCollection<DistanceUnit> m_units = new Collections.ObservableCollection<DistanceUnit>();

        #region Dependency property definitions

        /// <summary>
        /// Dependency property definition for <see cref="DefaultMeasurementSystem"/>.
        /// </summary>
        public static readonly DependencyProperty DefaultMeasurementSystemProperty =
            DependencyProperty.Register(nameof(DefaultMeasurementSystem), typeof(MeasurementSystem?), typeof(DistancePicker),
                new PropertyMetadata(null, OnPropertyDefaultMeasurementSystemChanged));

        /// <summary>
        /// Dependency property definition for <see cref="Minimum"/>.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(Distance), typeof(DistancePicker),
                new PropertyMetadata(Distance.Empty, OnPropertyMinMaxChanged));

        /// <summary>
        /// Dependency property definition for <see cref="Maximum"/>.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(Distance), typeof(DistancePicker),
                new PropertyMetadata(Distance.FromKilometers(50000), OnPropertyMinMaxChanged));

        /// <summary>
        /// Dependency property definition for <see cref="NumberDecimalDigits"/>.
        /// </summary>
        public static readonly DependencyProperty NumberDecimalDigitsProperty =
            DependencyProperty.Register(nameof(NumberDecimalDigits), typeof(int), typeof(DistancePicker), new PropertyMetadata(1));

        /// <summary>
        /// Dependency property definition for <see cref="SelectedUnit"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedUnitProperty =
            DependencyProperty.Register(nameof(SelectedUnit), typeof(DistanceUnit), typeof(DistancePicker),
                new PropertyMetadata(DistanceUnit.Meter, OnPropertySelectedUnitChanged));

        /// <summary>
        /// Dependency property definition for <see cref="ConvertOnAssignment"/>.
        /// </summary>
        public static readonly DependencyProperty ConvertOnAssignmentProperty =
            DependencyProperty.Register(nameof(ConvertOnAssignment), typeof(bool), typeof(DistancePicker), new PropertyMetadata(true));

        /// <summary>
        /// Dependency property definition for <see cref="Value"/>.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(Distance), typeof(DistancePicker),
                new PropertyMetadata(Distance.FromMeters(0), OnPropertyValueChanged, OnPropertyValueCoerceValue));

        #endregion Dependency property definitions

        #region Properties

        /// <summary>
        /// Gets or sets the default measurement system.
        /// </summary>
        /// <value>
        /// The measurement system.
        /// </value>
        public MeasurementSystem? DefaultMeasurementSystem
        {
            get => (MeasurementSystem?)GetValue(DefaultMeasurementSystemProperty);
            set => SetValue(DefaultMeasurementSystemProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum distance.
        /// </summary>
        /// <value>
        /// The minimum distance.
        /// </value>
        public Distance Minimum
        {
            get => (Distance)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum distance.
        /// </summary>
        /// <value>
        /// The maximum distance.
        /// </value>
        public Distance Maximum
        {
            get => (Distance)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// Gets or sets the number decimal digits. Defined from the number of digits to the right of the decimal point in a number.
        /// </summary>
        /// <value>
        /// The number decimal digits.
        /// </value>
        public int NumberDecimalDigits
        {
            get => (int)GetValue(NumberDecimalDigitsProperty);
            set => SetValue(NumberDecimalDigitsProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected unit.
        /// </summary>
        /// <value>
        /// The selected unit.
        /// </value>
        public DistanceUnit SelectedUnit
        {
            get => (DistanceUnit)GetValue(SelectedUnitProperty);
            set => SetValue(SelectedUnitProperty, value);
        }

        /// <summary>
        /// Gets the units in a collection.
        /// </summary>
        public Collections.ObservableCollection<DistanceUnit> Units
        {
            get { return m_units; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public Distance Value
        {
            get => (Distance)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Setting or getting this property converts on assignment
        /// </summary>
        /// <value>
        /// convert on assignment
        /// </value>
        public bool ConvertOnAssignment
        {
            get => (bool)GetValue(ConvertOnAssignmentProperty);
            set => SetValue(ConvertOnAssignmentProperty, value);
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when value changed.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DistancePicker"/> class.
        /// </summary>
        public DistancePicker()
        {
            // These four units are always offered; the default measurement system can only add
            // Meter or Foot, which are already present, so EnsureUnit adds nothing unless this
            // list changes.
            m_units.Add(DistanceUnit.Foot);
            m_units.Add(DistanceUnit.Kilometer);
            m_units.Add(DistanceUnit.Meter);
            m_units.Add(DistanceUnit.Mile);

            InitializeComponent();
        }

        #endregion Constructor

        #region Helper Methods

        private void EnsureUnit(DistanceUnit unit)
        {
            if (!m_units.Contains(unit))
            {
                m_units.Add(unit);
            }
        }

        private void OnDefaultMeasurementSystemChanged()
        {
            if (DefaultMeasurementSystem.HasValue)
            {
                if (DefaultMeasurementSystem.Value == MeasurementSystem.Metric)
                {
                    EnsureUnit(DistanceUnit.Meter);
                    SelectedUnit = DistanceUnit.Meter;
                }
                else if (DefaultMeasurementSystem.Value == MeasurementSystem.US)
                {
                    EnsureUnit(DistanceUnit.Foot);
                    SelectedUnit = DistanceUnit.Foot;
                }
            }
        }

        private void OnMinMaxChanged()
        {
            // Forces Value back through OnValueCoerceValue so a value outside the new limits is
            // clamped right away rather than at the next assignment.
            this.CoerceValue(ValueProperty);
        }

        private void OnSelectedUnitChanged()
        {
            // Only the shown number is converted; Value keeps its own unit. Example: 1500 m with
            // Kilometer selected shows 1.5.
            var inRightUnit = Value.ToUnitType(SelectedUnit);
            m_input.Value = Convert.ToDecimal(inRightUnit.Value);
        }

        private void OnValueChanged()
        {
            try
            {
                m_settingValue = true;
                // When true the shown number follows SelectedUnit; when false the selected unit is
                // switched to the unit Value came in.
                if (ConvertOnAssignment)
                {
                    var inRightUnit = Value.ToUnitType(SelectedUnit);
                    m_input.Value = Convert.ToDecimal(inRightUnit.Value);
                }
                else
                {
                    SelectedUnit = Value.Units;
                    m_input.Value = Convert.ToDecimal(Value.Value);
                }
            }
            finally
            {
                m_settingValue = false;
            }
            // Runs after the flag is cleared, so Value is rebuilt from the shown number in the
            // selected unit.
            RefreshValue();

            // Raised once per change of the Value property, including changes made through
            // RefreshValue or coercion.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private Distance OnValueCoerceValue(Distance proposedValue)
        {
            if (proposedValue < Minimum)
            {
                // Minimum is returned in its own unit, while the Maximum branch converts to the
                // proposed unit; a clamped low value may therefore switch units.
                return Minimum;
            }
            else if (proposedValue > Maximum)
            {
                // Example: 60000 km proposed against the default 50000 km maximum gives 50000 km
                // back in the proposed unit.
                return Maximum.ToUnitType(proposedValue.Units);
            }
            else
            {
                return proposedValue;
            }
        }

        /// <summary>
        /// Rebuilds Value from m_input in the selected unit, then writes the value back after
        /// coercion so the box shows the clamped number.
        /// </summary>
        private void RefreshValue()
        {
            var sourceUnit = SelectedUnit;
            var sourceValue = Convert.ToDouble(m_input.Value);
            var inMeters = new Distance(sourceValue, sourceUnit);
            // SetCurrentValue keeps any binding on Value in place where SetValue would replace it.
            this.SetCurrentValue(ValueProperty, inMeters);

            var inRightUnit = Value.ToUnitType(sourceUnit);
            m_input.Value = Convert.ToDecimal(inRightUnit.Value);
        }

        #endregion Helper Methods

        #region Property Callbacks

        private static void OnPropertyDefaultMeasurementSystemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnDefaultMeasurementSystemChanged();
        }

        private static void OnPropertyMinMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnMinMaxChanged();
        }

        private static void OnPropertySelectedUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnSelectedUnitChanged();
        }

        private static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DistancePicker)?.OnValueChanged();
        }

        private static object OnPropertyValueCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is DistancePicker distanceInput && baseValue is Distance value)
            {
                return distanceInput.OnValueCoerceValue(value);
            }
            else
            {
                // Values that are not a Distance, or owners other than a DistancePicker, pass
                // through unclamped.
                return baseValue;
            }
        }

        #endregion Property Callbacks

        #region Control Events

        private void OnNumericUpDownValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            // Only edits from the user or the numeric box rebuild Value; writes from
            // OnValueChanged are skipped.
            if (!m_settingValue)
            {
                RefreshValue();
            }
        }

        #endregion Control Events
    }
}
