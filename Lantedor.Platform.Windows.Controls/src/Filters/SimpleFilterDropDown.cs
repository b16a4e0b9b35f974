namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// One filter of a <see cref="SimpleFiltersContainer"/>: shows the filter it wraps and tells the container when that filter's
    /// value or applied state changes, unless told to ignore those changes for a while.
    /// </summary>
    public class SimpleFilterDropDown : ContentControl
    {
        public static readonly DependencyProperty IsContentAppliedProperty =
            DependencyProperty.Register(nameof(IsContentApplied), typeof(bool), typeof(SimpleFilterDropDown), new PropertyMetadata(true));

        private static readonly DependencyPropertyDescriptor s_isAppliedDescriptor =
            DependencyPropertyDescriptor.FromProperty(FilterBase.IsAppliedProperty, typeof(FilterBase));

        private static readonly DependencyPropertyDescriptor s_isExpandedDescriptor =
            DependencyPropertyDescriptor.FromProperty(FilterBase.IsExpandedProperty, typeof(FilterBase));

        private FilterBase m_innerFilter;
        private int m_ignoreValueChanged;

        /// <summary>Raised when the wrapped filter's value or applied state changes.</summary>
        public event EventHandler FilterChanged;

        /// <summary>Gets or sets the filter shown and watched.</summary>
        public FilterBase InnerFilter
        {
            get { return m_innerFilter; }
            set
            {
                if (ReferenceEquals(m_innerFilter, value))
                {
                    return;
                }

                if (m_innerFilter != null)
                {
                    m_innerFilter.ValueChanged -= OnInnerFilterChanged;
                    s_isAppliedDescriptor.RemoveValueChanged(m_innerFilter, OnInnerFilterChanged);
                    s_isExpandedDescriptor.RemoveValueChanged(m_innerFilter, OnInnerFilterExpandedChanged);
                }

                m_innerFilter = value;
                Content = value;
                if (m_innerFilter != null)
                {
                    WasAppliedBeforeCollapsing = m_innerFilter.IsApplied;
                    m_innerFilter.ValueChanged += OnInnerFilterChanged;
                    s_isAppliedDescriptor.AddValueChanged(m_innerFilter, OnInnerFilterChanged);
                    s_isExpandedDescriptor.AddValueChanged(m_innerFilter, OnInnerFilterExpandedChanged);
                }
            }
        }

        /// <summary>Gets or sets whether the filter's content takes part in the query.</summary>
        public bool IsContentApplied
        {
            get { return (bool)GetValue(IsContentAppliedProperty); }
            set { SetValue(IsContentAppliedProperty, value); }
        }

        /// <summary>Gets whether the filter was applied when it was last collapsed.</summary>
        public bool WasAppliedBeforeCollapsing { get; private set; }

        /// <summary>Stops raising <see cref="FilterChanged"/> until the matching <see cref="EndIgnoreValueChanged"/>.</summary>
        public void BeginIgnoreValueChanged()
        {
            m_ignoreValueChanged++;
        }

        public void EndIgnoreValueChanged()
        {
            if (m_ignoreValueChanged > 0)
            {
                m_ignoreValueChanged--;
            }
        }

        /// <summary>Puts <see cref="IsContentApplied"/> back to its default.</summary>
        public void ResetIsContentAppliedProperty()
        {
            ClearValue(IsContentAppliedProperty);
        }

        private void OnInnerFilterChanged(object sender, EventArgs e)
        {
            if (m_ignoreValueChanged == 0)
            {
                FilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnInnerFilterExpandedChanged(object sender, EventArgs e)
        {
            // The applied state is kept when the filter is collapsed, so expanding it again can restore it.
            if (m_innerFilter != null && !m_innerFilter.IsExpanded)
            {
                WasAppliedBeforeCollapsing = m_innerFilter.IsApplied;
            }
        }
    }
}
