/*
 * Wraps an event tree with check-all and uncheck-all buttons and reports selection changes to
 * listeners. A bulk button raises its own event, whose subscribers update the items, then raises a
 * single EventsChanged. During that time a flag makes OnItemChecked stay silent, so listeners get
 * one change notice instead of one per item.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls;

public partial class EventsSelectionCtl : UserControl
{
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(EventsSelectionCtl), new PropertyMetadata(false));
    public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

    public event EventHandler AllEventsChecked;
    public event EventHandler AllEventsUnchecked;
    public event EventHandler EventsChanged;

    /// <summary>
    /// Write-only: the collection goes straight to the tree's ItemsSource and is not kept here.
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyObservableCollection<object> Events
    {
        set { m_eventTree.ItemsSource = value; }
    }

    /// <summary>
    /// Cleared only while a bulk event runs.
    /// </summary>
    private bool m_invokeEventChangedEvent = true;

    public EventsSelectionCtl()
    {
        this.InitializeComponent();
    }

    private void OnButtonCheckAllClicked(object sender, RoutedEventArgs e)
    {
        // With no subscriber, nothing is raised, not even EventsChanged.
        if (AllEventsChecked != null)
        {
            try
            {
                m_invokeEventChangedEvent = false;
                AllEventsChecked(this, EventArgs.Empty);
                EventsChanged?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                // Runs even if a handler throws, so later item checks still notify.
                m_invokeEventChangedEvent = true;
            }
        }
    }

    private void OnButtonUncheckAllClicked(object sender, RoutedEventArgs e)
    {
        if (AllEventsUnchecked != null)
        {
            try
            {
                m_invokeEventChangedEvent = false;
                AllEventsUnchecked(this, EventArgs.Empty);
                EventsChanged?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                m_invokeEventChangedEvent = true;
            }
        }
    }

    private void OnItemChecked(object sender, RoutedEventArgs e)
    {
        if (this.IsReadOnly) return;

        if (EventsChanged != null && m_invokeEventChangedEvent)
        {
            // Passes the checked element as sender, not this control.
            EventsChanged(sender, EventArgs.Empty);
        }
    }
}
