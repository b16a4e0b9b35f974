using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for the IsHit Criterion filter xaml
    /// </summary>
    public partial class IsHitCriterionFilter : Lantedor.Platform.Windows.Controls.Filters.FilterBase
    {
        #region Fields

        /// <summary>
        /// Is Hit property
        /// </summary>
        public static readonly DependencyProperty IsHitProperty;

        private Lantedor.Platform.Windows.Controls.Filters.BooleanCriteria m_criterion;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IsHitCriterionFilter"/> is hit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if hit; otherwise, <c>false</c>.
        /// </value>
        public bool IsHit
        {
            get { return (bool)GetValue(IsHitProperty); }
            set { SetValue(IsHitProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// static constructor for initializing the <see cref="IsHitProperty" />.
        /// </summary>
        static IsHitCriterionFilter()
        {
            // Default false matches the criterion built in the constructor, so the two agree until
            // a value is loaded.
            IsHitProperty = DependencyProperty.Register("IsHit", typeof(bool), typeof(IsHitCriterionFilter), new PropertyMetadata(false, OnPropertyIsHitChanged));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IsHitCriterionFilter"/> class.
        /// </summary>
        public IsHitCriterionFilter()
        {
            InitializeComponent();
            // The criterion exists before any change callback can run, so OnIsHitChanged never
            // meets a null criterion.
            m_criterion = new BooleanCriteria(false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called when [property is hit changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsHitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IsHitCriterionFilter sender = d as IsHitCriterionFilter;
            // The callback is shared across instances, so it goes through the instance passed in.
            if (null != sender)
            {
                sender.OnIsHitChanged();
            }
        }

        /// <summary>
        /// Handles changes in <see cref="IsHit" />.
        /// </summary>
        protected void OnIsHitChanged()
        {
            // The criterion is updated before OnValueChanged so listeners see the new state.
            m_criterion.Value = IsHit;
            OnValueChanged();
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            // Reset goes through the property so the callback also clears the criterion; setting
            // false when already false fires no callback.
            IsHit = false;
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
                // Setting IsHit after the swap fires the callback only if the value differs.
                IsHit = m_criterion.Value;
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
