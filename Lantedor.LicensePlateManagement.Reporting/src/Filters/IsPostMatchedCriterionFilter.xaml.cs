using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for the IsPostMatched Criterion filter xaml
    /// </summary>
    public partial class IsPostMatchedCriterionFilter : Lantedor.Platform.Windows.Controls.Filters.FilterBase
    {
        #region Fields

        /// <summary>
        /// IsPostMatched property
        /// </summary>
        public static readonly DependencyProperty IsPostMatchedProperty;

        private Lantedor.Platform.Windows.Controls.Filters.BooleanCriteria m_criterion;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is PostMatched.
        /// </summary>
        public bool IsPostMatched
        {
            get { return (bool)GetValue(IsPostMatchedProperty); }
            set { SetValue(IsPostMatchedProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// static constructor for initializing the <see cref="IsPostMatchedProperty" />.
        /// </summary>
        static IsPostMatchedCriterionFilter()
        {
            // Default false matches the criterion built in the constructor, so the two agree until
            // a value is loaded.
            IsPostMatchedProperty = DependencyProperty.Register("IsPostMatched", typeof(bool), typeof(IsPostMatchedCriterionFilter), new PropertyMetadata(false, OnPropertyIsPostMatchedChanged));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IsPostMatchedCriterionFilter"/> class.
        /// </summary>
        public IsPostMatchedCriterionFilter()
        {
            InitializeComponent();
            // The criterion exists before any change callback can run, so OnIsPostMatchedChanged
            // never meets a null criterion.
            m_criterion = new BooleanCriteria(false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called when [property is PostMatched changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsPostMatchedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IsPostMatchedCriterionFilter sender = d as IsPostMatchedCriterionFilter;
            // The callback is shared across instances, so it goes through the instance passed in.
            if (null != sender)
            {
                sender.OnIsPostMatchedChanged();
            }
        }

        /// <summary>
        /// Handles changes in <see cref="IsPostMatched" />.
        /// </summary>
        protected void OnIsPostMatchedChanged()
        {
            // The criterion is updated before OnValueChanged so listeners see the new state.
            m_criterion.Value = IsPostMatched;
            OnValueChanged();
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            // Reset goes through the property so the callback also clears the criterion; setting
            // false when already false fires no callback.
            IsPostMatched = false;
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
                // Setting IsPostMatched after the swap fires the callback only if the value
                // differs.
                IsPostMatched = m_criterion.Value;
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
