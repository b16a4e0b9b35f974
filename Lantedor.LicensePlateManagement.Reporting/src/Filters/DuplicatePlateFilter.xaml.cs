/*
 * Provides a WPF filter control for editing duplicate-plate criteria: a distance, its measurement
 * unit and a travel time. The three dependency properties default to 120, kilometers and one hour.
 * Any change to them goes through a shared static callback into OnDuplicateFilterChanged, which
 * copies all three values into the held criteria object and raises a value change. InitializeValue
 * adopts the criteria from Value and loads its fields into the properties, and RefreshValue hands
 * the same object back.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Lantedor.LicensePlateManagement.Common;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Control = System.Windows.Controls.Control;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    public partial class DuplicatePlateFilter : FilterBase
    {
        public static readonly DependencyProperty DistanceProperty =
            DependencyProperty.Register("Distance", typeof(int), typeof(DuplicatePlateFilter),
                                        new PropertyMetadata(120, OnPropertyDuplicateFilterChanged));

        public static readonly DependencyProperty DistanceMeasurementUnitTypeProperty =
            DependencyProperty.Register("DistanceMeasurementUnitType", typeof(DistanceMeasurement), typeof(DuplicatePlateFilter),
                                        new PropertyMetadata(DistanceMeasurement.Kilometers, OnPropertyDuplicateFilterChanged));

        public static readonly DependencyProperty TravelTimeProperty =
            DependencyProperty.Register("TravelTime", typeof(TimeSpan), typeof(DuplicatePlateFilter),
                                        new PropertyMetadata(TimeSpan.FromHours(1), OnPropertyDuplicateFilterChanged));


        /// <summary>
        /// Stays null until InitializeValue finds a DuplicatePlateCriteria in Value, so property
        /// changes made before then are not stored anywhere.
        /// </summary>
        private DuplicatePlateCriteria m_criteria;
        public int Distance
        {
            get { return (int)GetValue(DistanceProperty); }
            set { SetValue(DistanceProperty, value); }
        }


        public DistanceMeasurement DistanceMeasurementUnitType
        {
            get { return (DistanceMeasurement)GetValue(DistanceMeasurementUnitTypeProperty); }
            set { SetValue(DistanceMeasurementUnitTypeProperty, value); }
        }


        public TimeSpan TravelTime
        {
            get { return (TimeSpan)GetValue(TravelTimeProperty); }
            set { SetValue(TravelTimeProperty, value); }
        }

        public DuplicatePlateFilter()
        {
            InitializeComponent();
        }

        #region Base class

        /// <summary>
        /// Resets this filter to its initial state.
        /// </summary>
        public override void Reset()
        {
            // These match the registered defaults; once criteria are held, each assignment that
            // changes a value writes through to them.
            Distance = 120;
            TravelTime = TimeSpan.FromHours(1);
            DistanceMeasurementUnitType = DistanceMeasurement.Kilometers;
        }


        #endregion

        #region State

        /// <summary>
        /// Validates the state of the filter.
        /// </summary>
        protected override void ValidateState()
        {
            var duplicatePlateCriteria = Value as DuplicatePlateCriteria;
            // Valid only when criteria exist, the distance is positive and the travel time is
            // strictly above zero. For example, Distance 0 or a zero TimeSpan marks the state
            // invalid.
            IsStateValid = duplicatePlateCriteria != null && duplicatePlateCriteria.Distance > 0 && duplicatePlateCriteria.TravelTime > TimeSpan.FromSeconds(0);
        }


        /// <summary>
        /// Prepares the object for modification by the user.
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (Value is DuplicatePlateCriteria)
            {
                m_criteria = (DuplicatePlateCriteria)Value;
                // Travel time and unit are read into locals first because assigning Distance fires
                // the change callback. That callback copies the still-old TravelTime and unit into
                // m_criteria and overwrites the values about to be loaded.
                var travelTime = m_criteria.TravelTime;
                var unitType = (DistanceMeasurement)m_criteria.DistanceMeasurementUnitType;
                Distance = m_criteria.Distance;
                TravelTime = travelTime;
                DistanceMeasurementUnitType = unitType;
            }

            ValidateState();
        }

        protected void OnDuplicateFilterChanged()
        {
            if (m_criteria == null)
                return;
            m_criteria.Distance = Distance;
            m_criteria.TravelTime = TravelTime;
            // The enum is stored as an int and cast back in InitializeValue.
            m_criteria.DistanceMeasurementUnitType = (int)DistanceMeasurementUnitType;
            OnValueChanged();
        }

        /// <summary>
        /// Saves user changes to the object.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Assigns the same instance that was edited in place, which is null if no criteria
            // were ever adopted.
            Value = m_criteria;
        }
        #endregion

        #region Events
        private static void OnPropertyDuplicateFilterChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as DuplicatePlateFilter;
            // The as cast yields null for any other sender, so the callback then does nothing.
            filter?.OnDuplicateFilterChanged();
        }
        #endregion
    }
}
