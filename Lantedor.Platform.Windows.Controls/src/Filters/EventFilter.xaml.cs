/*
 * Lets the user pick event types from a tree and exposes the choice in Value as an
 * EventTypeCriteria. An EventEnumerator supplies the tree nodes and holds the selection.
 * SetParameters decides which event types the enumerator lists. Checkbox clicks and the space key
 * push changes through UpdateCheckedItems and RefreshValue into Value, while InitializeValue
 * copies Value back into the enumerator. The summary texts, warnings and validity are all derived
 * from Value or from the enumerator's selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Events;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for EventFilter.xaml
    /// </summary>
    public partial class EventFilter : FilterBase
	{
        /// <summary>
        /// When this is the first parameter and an EventFilterConfig follows it, SetParameters
        /// takes the config path.
        /// </summary>
        public const string SDKEVENTCONFIG = "SDKEVENTCONFIG";
        /// <summary>
        /// Created once and used by every method; the constructor binds the tree view to its Nodes.
        /// </summary>
        private readonly EventEnumerator m_enumerator = new EventEnumerator();

        public EventFilter()
        {
            InitializeComponent();
            // The explicit cast throws InvalidCastException if Nodes is some other non-null
            // collection type.
            m_treeView.ItemsSource = (ReadOnlyObservableCollection<object>)m_enumerator.Nodes;
        }

        /// <inheritdoc />
        public void CheckAllEvents()
        {
            m_enumerator.SelectAllItems();
            // Rebuilds Value from the enumerator's new selection.
            RefreshValue();
        }

        /// <inheritdoc />
        public void UncheckAllEvents()
        {
            m_enumerator.UnselectAllItems();
            RefreshValue();
        }

        /// <inheritdoc />
        public override void Reset()
        {
            // Clears the selection directly rather than through RefreshValue, so Value ends up
            // null instead of an empty criteria.
            m_enumerator.SetSelectedItems(new Collection<EventTypeData>());
            Value = null;
        }

        /// <inheritdoc />
        public override void SetParameters(params object[] objParams)
        {
            var list = new List<EntityType>();

            // With no parameters, the enumerator is given an empty entity type array.
            if (objParams == null || objParams.Length == 0)
            {
                m_enumerator.SetEntityEventTypes(Proxy, list.ToArray());
                return;
            }

            // This path needs at least two parameters. If the second one is not an
            // EventFilterConfig, control falls through to the generic handling below.
            if (objParams[0] is string argument && string.Equals(argument, SDKEVENTCONFIG) && objParams.Length > 1)
            {
                if (objParams[1] is EventFilterConfig eventFilterConfig)
                {
                    m_enumerator.SetEntityEventTypes(Proxy, eventFilterConfig.EntityTypes, eventFilterConfig.Exclusions, true);
                    return;
                }
            }
            int startIndex = 0;

            // A leading bool is skipped. For example, (true, typeA, typeB) yields startIndex 1, so
            // only typeA and typeB are read.
            if (objParams[0] is bool)
            {
                startIndex = 1;
            }
            // Nothing has been added to list yet, so this call always receives an empty array.
            if (objParams[0] is string firstArgument && firstArgument == "IndirectSourceEvents")
            {
                m_enumerator.SetIndirectSourceEventType(Proxy, list.ToArray());
                return;
            }
            EventFilterConfig config = null;
            // The Type must strictly derive from EventFilterConfig, since IsSubclassOf is false
            // for the base type itself. It is created through its parameterless constructor.
            if (startIndex < objParams.Length && objParams[startIndex] is Type type && type.IsSubclassOf(typeof(EventFilterConfig)))
            {
                config = (EventFilterConfig)Activator.CreateInstance(type);
            }
            else if (startIndex < objParams.Length && objParams[startIndex] is EventFilterConfig configInstance)
            {
                config = configInstance;
            }

            if (config != null)
            {
                // A non-empty RoleType takes precedence, and EntityTypes is then ignored.
                if (config.RoleType != Guid.Empty)
                {
                    m_enumerator.SetRoleTypeFilter(Proxy, config.RoleType, config.Exclusions);
                    return;
                }
                m_enumerator.SetEntityEventTypes(Proxy, config.EntityTypes, config.Exclusions, true);
                return;
            }
            // Collects every EntityType from startIndex onward and silently skips values of any
            // other type.
            for (int i = startIndex; i < objParams.Length; i++)
            {
                if (objParams[i] is EntityType)
                {
                    list.Add((EntityType)objParams[i]);
                }
            }

            m_enumerator.SetEntityEventTypes(Proxy, list.ToArray());
        }

        /// <inheritdoc />
        protected override void InitializeValue()
        {
            var eventTypeCriteria = Value as EventTypeCriteria;
            // If Value is null or not an EventTypeCriteria, the selection is cleared.
            m_enumerator.SetSelectedItems(eventTypeCriteria?.Values ?? new Collection<EventTypeData>());
            UpdateSummary();
        }

        /// <inheritdoc />
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            UpdateSummary();
        }

        /// <inheritdoc />
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Assigns a new criteria object instead of mutating the old one.
            Value = new EventTypeCriteria {Values = m_enumerator.GetSelectedEventTypes()};
        }

        /// <inheritdoc />
        protected override void UpdateSummary()
        {
            string altSummary;
            var selectedItems = m_enumerator.GetSelectedItems(out altSummary);

            // With nothing selected, Summary is null and ShortSummary is localized string 5712
            // followed by the lowercased title. With one item, Summary is the enumerator's
            // alternative text. With, say, 3 items, Summary is string 1811 formatted with 3.
            if (selectedItems.Count == 0)
            {
                Summary = null;
                ShortSummary = TLanguage.GetString(5712) + " " + (string.IsNullOrEmpty(Title) ? (string)null : Title.ToLower());
            }
            else
            {
                if (selectedItems.Count == 1)
                {
                    Summary = altSummary;
                }
                else
                {
                    Summary = string.Format(TLanguage.GetString(1811), selectedItems.Count);
                }

                ShortSummary = Summary;
            }
        }

        /// <inheritdoc />
        protected override void UpdateWarnings()
        {
            Warnings.Clear();

            var eventTypeCriteria = Value as EventTypeCriteria;

            // A null or non-criteria Value produces no warning. Only an applied filter with an
            // empty list is flagged.
            if (IsApplied && eventTypeCriteria != null && eventTypeCriteria.Values.Count == 0)
            {
                Warnings.Add(new Warning(Title, TLanguage.GetString(4221)));
            }
        }

        /// <inheritdoc />
        protected override void ValidateState()
        {
            var eventTypeCriteria = Value as EventTypeCriteria;
            // Valid only when at least one event type is selected.
            IsStateValid = eventTypeCriteria != null && eventTypeCriteria.Values != null && eventTypeCriteria.Values.Count > 0;
        }

        /// <summary>
        /// Updates the checked items based on the IsChecked status of the CheckBox or checked tree node
        /// </summary>
        /// <param name="isChecked">IsChecked status</param>
        private void UpdateCheckedItems(bool isChecked)
        {
            if (isChecked)
            {
                // RefreshValue runs first so that Value reflects the enumerator. That list is fed
                // back to the enumerator, and Value is rebuilt from the result.
                RefreshValue();
                m_enumerator.SetSelectedItems((Value as EventTypeCriteria).Values);
                Value = new EventTypeCriteria(m_enumerator.GetSelectedEventTypes());
            }
            else
            {
                // Removes from Value's list each type the enumerator still reports as selected.
                // The entries left over are the ones no longer selected, and they are passed, as a
                // copy, to RemoveSelectedItems before Value's list is reloaded from the
                // enumerator.
                var values = Value as EventTypeCriteria;
                var unselectedEventTypes = m_enumerator.GetSelectedEventTypes();
                if (values != null)
                {
                    foreach (EventTypeData unselectedEventType in unselectedEventTypes)
                    {
                        if (values.Values.Contains(unselectedEventType))
                            values.Values.Remove(unselectedEventType);
                    }
                    m_enumerator.RemoveSelectedItems(new List<EventTypeData>(values.Values));
                    (Value as EventTypeCriteria).Values = m_enumerator.GetSelectedEventTypes();
                }

                // Replaces Value once more with a fresh criteria built from the enumerator.
                RefreshValue();
            }
        }

        private void OnCheckBoxClick(object sender, RoutedEventArgs e)
        {
            if (sender is ToggleButton toggleButton)
            {
                // An indeterminate (null) IsChecked is treated as unchecked.
                UpdateCheckedItems(toggleButton.IsChecked.GetValueOrDefault());
            }
            else
            {
                // Senders that are not toggle buttons only rebuild Value.
                RefreshValue();
            }
        }

        /// <summary>
        /// Handles the KeyDown event.
        /// </summary>
        /// <param name="e"><see cref="T:System.Windows.Input.KeyEventArgs" /> that contains the event data.</param>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Space toggles the tree's selected node and is marked handled even when no
            // EventTreeNode is selected, so it is not routed further.
            if (e.Key == Key.Space)
            {
                if (m_treeView.SelectedItem is EventTreeNode eventTreeNode)
                {
                    eventTreeNode.IsSelected = !eventTreeNode.IsSelected;
                    UpdateCheckedItems(eventTreeNode.IsSelected);
                }
                e.Handled = true;
            }
        }
	}

}
