using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Converters;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for EndTimeSelectorCtrl.xaml.
    /// </summary>
    public partial class EndTimeSelectorCtrl : UserControl
    {
        /// <summary>
        /// Dependency property defining the absolute end time.
        /// </summary>
        public static readonly DependencyProperty AbsoluteTimeProperty = DependencyProperty.Register("AbsoluteTime", typeof(DateTime), typeof(EndTimeSelectorCtrl), new FrameworkPropertyMetadata(DateTime.Now.Date.ToUniversalTime(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Dependency property defining the absolute end time string.
        /// </summary>
        public static readonly DependencyProperty AbsoluteTimeStringProperty = DependencyProperty.Register("AbsoluteTimeString", typeof(string), typeof(EndTimeSelectorCtrl), new PropertyMetadata(TLanguage.GetString(5943)));
        
        /// <summary>
        /// Dependency property defining the infinite string.
        /// </summary>
        public static readonly DependencyProperty InfiniteStringProperty = DependencyProperty.Register("InfiniteString", typeof(string), typeof(EndTimeSelectorCtrl), new PropertyMetadata(TLanguage.GetString(5941)));

        /// <summary>
        /// Dependency property defining the relative end time.
        /// </summary>
        public static readonly DependencyProperty RelativeTimeProperty = DependencyProperty.Register("RelativeTime", typeof(int), typeof(EndTimeSelectorCtrl), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Dependency property defining the relative end time string.
        /// </summary>
        public static readonly DependencyProperty RelativeTimeStringProperty = DependencyProperty.Register("RelativeTimeString", typeof(string), typeof(EndTimeSelectorCtrl), new PropertyMetadata(TLanguage.GetString(5942)));

        /// <summary>
        /// Dependency property defining the end time type.
        /// </summary>
        public static readonly DependencyProperty SelectedEndTimeTypeProperty = DependencyProperty.Register("SelectedEndTimeType", typeof(EndTimeType), typeof(EndTimeSelectorCtrl), new FrameworkPropertyMetadata(EndTimeType.Infinite, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertySelectedEndTimeTypeChanged));

        #region Nested Types

        /// <summary>
        /// Kinds of end time.
        /// </summary>
        public enum EndTimeType
        {
            /// <summary>
            /// The values are distinct bits, but each radio button maps to exactly one single
            /// value. None has no radio button.
            /// </summary>
            None = 0,
            Infinite = 1,
            Relative = 2,
            Absolute = 4,
        }

        #endregion


        #region Members

        /// <summary>
        /// Breaks the loop between the radio buttons and SelectedEndTimeType. A radio's Checked
        /// handler sets the property, and the property's change callback sets IsChecked on a radio,
        /// which raises Checked again. While this is true, both paths do nothing.
        /// </summary>
        private bool m_isSettingInternalyEndTimeType=false;

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the absolute end time.
        /// </summary>
        public DateTime AbsoluteTime
        {
            // The value is kept in universal time, and the DatePicker converts it to local time
            // for display. The default is computed once when the type is first used: today's local
            // midnight, converted to universal time. Instances created on a later day still get
            // that first date.
            get => (DateTime)GetValue(AbsoluteTimeProperty);
            set => SetValue(AbsoluteTimeProperty, value);
        }

        /// <summary>
        /// Gets or sets the absolute end time string.
        /// </summary>
        public string AbsoluteTimeString
        {
            get => (string)GetValue(AbsoluteTimeStringProperty);
            set => SetValue(AbsoluteTimeStringProperty, value);
        }

        /// <summary>
        /// Gets or sets the infinite string.
        /// </summary>
        public string InfiniteString
        {
            get => (string)GetValue(InfiniteStringProperty);
            set => SetValue(InfiniteStringProperty, value);
        }

        /// <summary>
        /// Gets or sets the relative end time.
        /// </summary>
        public int RelativeTime
        {
            // The default is 1 unit. Range limits, if any, come from the bound NumericUpDown, not
            // from this property.
            get => (int)GetValue(RelativeTimeProperty);
            set => SetValue(RelativeTimeProperty, value);
        }

        /// <summary>
        /// Gets or sets the relative end time string.
        /// </summary>
        public string RelativeTimeString
        {
            get => (string)GetValue(RelativeTimeStringProperty);
            set => SetValue(RelativeTimeStringProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected end time type.
        /// </summary>
        public EndTimeType SelectedEndTimeType
        {
            get => (EndTimeType)GetValue(SelectedEndTimeTypeProperty);
            set => SetValue(SelectedEndTimeTypeProperty, value);
        }

        #endregion


        /// <summary>
        /// Default constructor.
        /// </summary>
        public EndTimeSelectorCtrl()
        {
            // The change callback runs only when SelectedEndTimeType changes. The default Infinite
            // alone therefore checks no radio until a different value is assigned or the user
            // clicks one.
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when selected end time type chanced.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameters.</param>
        static private void OnPropertySelectedEndTimeTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // If the sender is not this control type, the callback does nothing.
            var parent = sender as EndTimeSelectorCtrl;
            parent?.OnSelectedEndTimeTypeChanged();
        }

        /// <summary>
        /// Occurs when absolute radio button is checked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameters.</param>
        void OnRadioAbsoluteChecked(object sender, RoutedEventArgs e)
        {
            SetInternalEndTimeType(EndTimeType.Absolute);
        }

        /// <summary>
        /// Occurs when infinite radio button is checked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameters.</param>
        void OnRadioInfiniteChecked(object sender, RoutedEventArgs e)
        {
            SetInternalEndTimeType(EndTimeType.Infinite);
        }

        /// <summary>
        /// Occurs when relative radio button is checked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameters.</param>
        void OnRadioRelativeChecked(object sender, RoutedEventArgs e)
        {
            SetInternalEndTimeType(EndTimeType.Relative);
        }

        /// <summary>
        /// Occurs when selected end time type chanced.
        /// </summary>
        void OnSelectedEndTimeTypeChanged()
        {
            // When the change came from a radio button, that radio is already checked, so nothing
            // here needs updating.
            if (!m_isSettingInternalyEndTimeType)
            {
                // Setting IsChecked below raises the Checked handler synchronously. Because the
                // flag is set, that handler's call to SetInternalEndTimeType returns without
                // writing the property back.
                m_isSettingInternalyEndTimeType = true;

                switch (SelectedEndTimeType)
                {
                    case EndTimeType.Infinite:
                        m_endRadioInfinite.IsChecked = true;
                        break;

                    case EndTimeType.Relative:
                        m_endRadioRelative.IsChecked = true;
                        break;

                    case EndTimeType.Absolute:
                        m_endRadioAbsolute.IsChecked = true;
                        break;

                    // None, or a combined value such as Relative | Absolute, matches no radio. In
                    // that case the radio checked before stays checked and no longer matches the
                    // property.
                    default:
                        break;
                }

                m_isSettingInternalyEndTimeType = false;
            }
        }

        /// <summary>
        /// Initializes the converter.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // ReSharper disable once PossibleNullReferenceException
            var converter = Resources["UtcToLocalTimeConverter"] as UtcToLocalTimeConverter;
            // ReSharper disable once PossibleNullReferenceException
            converter?.Initialize(workspace.Services.Get<ITimeZoneService>());
        }

        /// <summary>
        /// Sets the selected end time type without sending internal property changed event.
        /// </summary>
        /// <param name="selectType">End time type to select.</param>
        private void SetInternalEndTimeType(EndTimeType selectType)
        {
            // If this call comes from the property callback pushing a value into the radios, the
            // property already holds that value, so it is not written again.
            if (!m_isSettingInternalyEndTimeType)
            {
                m_isSettingInternalyEndTimeType = true;

                // Raises the change callback synchronously. The flag set above makes that callback
                // skip the radio update.
                SelectedEndTimeType = selectType;

                m_isSettingInternalyEndTimeType = false;
            }
        }
    }
}
