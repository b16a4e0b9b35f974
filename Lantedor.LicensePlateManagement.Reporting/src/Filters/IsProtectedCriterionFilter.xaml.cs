using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for the Protected Criterion filter xaml
    /// </summary>
    public partial class IsProtectedCriterionFilter : Lantedor.Platform.Windows.Controls.Filters.FilterBase
    {
        #region Fields

        /// <summary>
        /// Is Protected property
        /// </summary>
        public static readonly DependencyProperty IsProtectedProperty;

        private Lantedor.Platform.Windows.Controls.Filters.BooleanCriteria m_criterion;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IsProtectedCriterionFilter"/> is Protected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if Protected; otherwise, <c>false</c>.
        /// </value>
        public bool IsProtected
        {
            get { return (bool)GetValue(IsProtectedProperty); }
            set { SetValue(IsProtectedProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// static constructor for initializing the <see cref="IsProtectedProperty" />.
        /// </summary>
        static IsProtectedCriterionFilter()
        {
            // Default false matches the criterion built in the constructor, so the two agree until
            // a value is loaded.
            IsProtectedProperty = DependencyProperty.Register("IsProtected", typeof(bool), typeof(IsProtectedCriterionFilter), new PropertyMetadata(false, OnPropertyIsProtectedChanged));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IsProtectedCriterionFilter"/> class.
        /// </summary>
        public IsProtectedCriterionFilter()
        {
            InitializeComponent();
            // The criterion exists before any change callback can run, so OnIsProtectedChanged
            // never meets a null criterion.
            m_criterion = new BooleanCriteria(false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called when [property is Protected changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsProtectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IsProtectedCriterionFilter sender = d as IsProtectedCriterionFilter;
            // The callback is shared across instances, so it goes through the instance passed in.
            if (null != sender)
            {
                sender.OnIsProtectedChanged();
            }
        }

        /// <summary>
        /// Handles changes in <see cref="IsProtected" />.
        /// </summary>
        protected void OnIsProtectedChanged()
        {
            // The criterion is updated before OnValueChanged so listeners see the new state.
            m_criterion.Value = IsProtected;
            OnValueChanged();
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            // Reset goes through the property so the callback also clears the criterion; setting
            // false when already false fires no callback.
            IsProtected = false;
        }

        /// <summary>
        /// Displays the specified value.
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (Value is BooleanCriteria)
            {
                // The loaded criterion replaces the constructor's, so later check changes write
                // into the loaded object.
                m_criterion = Value as BooleanCriteria;
                // Setting IsProtected after the swap fires the callback only if the value differs.
                IsProtected = m_criterion.Value;
            }

            ValidateState();
        }

        /// <summary>
        /// Refreshes the filter value.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Value is the same criterion object each time, not a copy.
            Value = m_criterion;
        }
        #endregion
    }
}
