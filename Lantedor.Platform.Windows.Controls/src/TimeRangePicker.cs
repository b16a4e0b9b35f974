using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Picks a time range as an amount of a time unit (for example 3 hours).
    /// </summary>
    public class TimeRangePicker : Control
    {
        /// <summary>
        /// The units a range is counted in.
        /// </summary>
        public enum TimeUnit
        {
            Days,
            Hours,
            Minutes,
            Seconds,
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(int), typeof(TimeRangePicker), new PropertyMetadata(1));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(nameof(Unit), typeof(TimeUnit), typeof(TimeRangePicker), new PropertyMetadata(TimeUnit.Hours));

        /// <summary>
        /// The amount of <see cref="Unit"/>.
        /// </summary>
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public TimeUnit Unit
        {
            get => (TimeUnit)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        /// <summary>
        /// The picked range.
        /// </summary>
        public TimeSpan Range
        {
            get
            {
                switch (Unit)
                {
                    case TimeUnit.Days:
                        return TimeSpan.FromDays(Value);
                    case TimeUnit.Hours:
                        return TimeSpan.FromHours(Value);
                    case TimeUnit.Minutes:
                        return TimeSpan.FromMinutes(Value);
                    default:
                        return TimeSpan.FromSeconds(Value);
                }
            }
        }
    }
}
