/*
 * Hosts a pluggable ICustomFilter inside a FilterBase so that its view and data take part in the
 * host's filter handling. AttachCustomFilter initializes the filter with the Workspace, copies its
 * view and its mandatory and applied flags, and subscribes to Modified. Each Modified event wraps
 * the filter's FilterData in a CustomFilterCriteria, stores it as Value and revalidates.
 * InitializeValue pushes a stored criteria back into the filter, Reset clears both sides, and
 * Dispose unsubscribes before disposing the filter.
 */
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Windows.Controls;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for CustomFilterContainer.xaml
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public partial class CustomFilterContainer : FilterBase
    {
        public CustomFilterContainer()
        {
            InitializeComponent();
        }

        #region Dp

        /// <summary>
        /// Registered as a dependency property so XAML can bind to the filter's UI; the private
        /// setter means only AttachCustomFilter and Dispose change it.
        /// </summary>
        private static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(UIElement), typeof(CustomFilterContainer), new PropertyMetadata(null));

        public UIElement View
        {
            get { return (UIElement)GetValue(ViewProperty); }
            private set { SetValue(ViewProperty, value); }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on explicit disposal with a filter attached; unsubscribing first
            // keeps Modified from reaching this control while the filter is torn down.
            if (disposing && m_customFilter != null)
            {
                UnsubscribeCustomFilter();
                m_customFilter.Dispose();
                m_customFilter = null;
                View = null;
            }
            base.Dispose(disposing);
        }

        private void OnCustomFilterModified(object sender, EventArgs e)
        {
            if (m_customFilter != null)
            {
                var filter = new CustomFilterCriteria(m_customFilter.FilterData);
                Value = filter;
            }

            ValidateState();
        }

        public void AttachCustomFilter(ICustomFilter filter)
        {
            // A null argument is ignored, so any previously attached filter stays in place.
            if (filter != null)
            {
                m_customFilter = filter;
                m_customFilter.Initialize(Workspace);
                View = m_customFilter.View;
                IsMandatory = m_customFilter.IsMandatory;
                IsApplied = m_customFilter.IsApplied;

                SubscribeCustomFilter();
            }
        }

        public override void Reset()
        {
            if (m_customFilter != null)
            {
                m_customFilter.FilterData = null;
            }

            Value = null;
        }

        protected override void InitializeValue()
        {
            // Only a CustomFilterCriteria value is pushed down; a null or other value leaves
            // FilterData unchanged.
            if (m_customFilter != null && Value is CustomFilterCriteria)
            {
                m_customFilter.FilterData = ((CustomFilterCriteria)Value).Value;
            }
        }

        protected override void ValidateState()
        {
            // With no filter attached, the state is always invalid.
            IsStateValid = m_customFilter != null ? m_customFilter.IsStateValid : false;
        }

        private ICustomFilter m_customFilter;

        #region Subscriptions...

        private void SubscribeCustomFilter()
        {
            if (m_customFilter != null)
            {
                m_customFilter.Modified += OnCustomFilterModified;
            }
        }

        private void UnsubscribeCustomFilter()
        {
            if (m_customFilter != null)
            {
                m_customFilter.Modified -= OnCustomFilterModified;
            }
        }

        #endregion
    }
}
