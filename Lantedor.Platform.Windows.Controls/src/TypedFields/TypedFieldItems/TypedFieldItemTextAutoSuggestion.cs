/*
 * Backs a text field whose typed text is matched against a fixed list of allowed values and
 * offered as drop-down suggestions, optionally with several picks separated by commas or
 * semicolons. Each TextSearch edit is checked with IsSelectionValid, copied into StringValue when
 * valid, and rebuilds ItemsSource through RefreshSuggestionList, which also opens or closes the
 * drop-down. During a rebuild, m_textLock pins TextSearch to the text being searched through the
 * coerce callback, so clearing or setting SelectedItem cannot rewrite it. The lock is released on
 * a later dispatcher turn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lantedor.Platform.Common.Core;
using Lantedor.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class TypedFieldItemTextAutoSuggestion : TypedFieldItemTextList
    {
        internal static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource),
            typeof(ObservableCollection<string>), typeof(TypedFieldItemTextAutoSuggestion));
        /// <summary>
        /// Provides the actual item selected in the autosuggestion list and its updates.
        /// </summary>
        internal static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem),
            typeof(string), typeof(TypedFieldItemTextAutoSuggestion), new PropertyMetadata(string.Empty, OnItemSelected));

        /// <summary>
        /// Its callback closes the drop-down again when there is nothing to show.
        /// </summary>
        internal static readonly DependencyProperty DropDownOpenProperty = DependencyProperty.Register(nameof(DropDownOpen),
            typeof(bool), typeof(TypedFieldItemTextAutoSuggestion), new PropertyMetadata(false, OnDropDownOpenChanged));

        /// <summary>
        /// Changes run OnTextSearchChanged. The coerce callback replaces any new value with
        /// m_lockedText while m_textLock is set.
        /// </summary>
        internal static readonly DependencyProperty TextSearchProperty =
            DependencyProperty.Register(nameof(TextSearch), typeof(string), typeof(TypedFieldItemText),
                new PropertyMetadata(string.Empty, OnPropertyTextSearchChanged, OnPropertyTextSearchCoerceValue));

        private readonly EventForwarderCommand m_gotFocusCommand = new EventForwarderCommand();
        private string m_lockedText;
        private readonly EventForwarderCommand m_lostFocusCommand = new EventForwarderCommand();
        /// <summary>
        /// Set at the start of RefreshSuggestionList, and cleared either by a queued dispatcher
        /// action or by SetValue.
        /// </summary>
        private bool m_textLock;

        public bool DropDownOpen
        {
            get { return (bool)GetValue(DropDownOpenProperty); }
            set { SetValue(DropDownOpenProperty, value); }
        }

        public ICommand GotFocusCommand => m_gotFocusCommand;

        public ObservableCollection<string> ItemsSource
        {
            get { return (ObservableCollection<string>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string SelectedItem
        {
            get { return (string)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Exposes the m_lostFocusCommand forwarder under this name.
        /// </summary>
        public ICommand SelectionChangedCommand => m_lostFocusCommand;

        public bool SupportMultiSelection { get; set; }

        /// <summary>
        /// Gets the value in TextSearch.
        /// </summary>
        internal string TextSearch
        {
            get { return (string)GetValue(TextSearchProperty); }
            set { SetValue(TextSearchProperty, value); }
        }

        /// <summary>
        /// Commas and semicolons both split the value, and the pieces are rejoined with ';', the
        /// first delimiter. For example, "a , b;c " yields "a;b;c".
        /// </summary>
        public override object Value
        {
            get
            {
                // Gets rid of left and right spaces while keeping inner spaces.
                IEnumerable<string> cleanString = StringValue.Split(Delimiters).Select(v => v.Trim());

                return string.Join($"{Delimiters.First()}", cleanString);
            }
        }

        public TypedFieldItemTextAutoSuggestion(Guid guidValue, List<string> autoCompleteValues, string startingValue, bool supportMultiSelect =false ,bool allowCustomValue = false)
          : base(guidValue)
        {
            Guard.ArgumentNotNull(autoCompleteValues, nameof(autoCompleteValues));

            // Created before anything else, because RefreshSuggestionList and the TextSearch
            // change path clear and fill it.
            ItemsSource = new ObservableCollection<string>();

            TextValueList = autoCompleteValues;

            AllowCustomValue = allowCustomValue;

            SupportMultiSelection = supportMultiSelect;
            if (!string.IsNullOrEmpty(startingValue))
            {
                StringValue = startingValue;
                return;
            }
            // TextSearch is still at its empty default here, and every non-empty allowed value
            // contains "", so the suggestions start as the whole list.
            RefreshSuggestionList();
        }

        #region Private methods

        private static readonly char[] Delimiters = { ';', ',' };

        /// <summary>
        /// Matches case-insensitively by substring, but excludes only entries equal to term under
        /// ordinal case. For the term "abc", the entry "ABC" is still offered while "abc" is not.
        /// </summary>
        private IEnumerable<string> GetPotentialMatches(string term)
        {
            // exclude exact matches
            return TextValueList.Where(v => v.Contains(term, StringComparison.InvariantCultureIgnoreCase) && v != term);
        }

        private bool IsPossibleValue(string stringValue)
        {
            // Exact membership, ignoring case.
            return TextValueList.Contains(stringValue, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Custom values accept anything. Empty text counts as valid only when the field is
        /// mandatory (the list's coercion keeps "" only there, for validation to reject). In
        /// multi-select mode each piece is trimmed on both sides, so "a ;b" checks "a" and "b".
        /// </summary>
        private bool IsSelectionValid(string stringValue)
        {
            if (AllowCustomValue)
            {
                return true;
            }

            if (string.IsNullOrEmpty(stringValue))
            {
                return IsMandatory;
            }

            if (SupportMultiSelection)
            {
                // Empty pieces are checked too: "a;;b" yields "a", "" and "b", and the empty piece
                // fails unless the list holds an empty entry.
                IEnumerable<string> values = stringValue.Split(Delimiters).Select(v => v.Trim());
                return values.All(s => IsPossibleValue(s));
            }

            return IsPossibleValue(stringValue);
        }

        private static void OnDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var txtList = d as TypedFieldItemTextAutoSuggestion;
            txtList?.OnDropDownOpenChanged();
        }

        private static void OnPropertyTextSearchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var txtList = d as TypedFieldItemTextAutoSuggestion;
            txtList?.OnTextSearchChanged();
        }

        private static object OnPropertyTextSearchCoerceValue(DependencyObject d, object baseValue)
        {
            var txtList = d as TypedFieldItemTextAutoSuggestion;
            return txtList?.OnTextSearchCoerceValue(baseValue);
        }

        private void OnDropDownOpenChanged()
        {
            // An attempt to open with no suggestions is undone at once by setting the property
            // back to false.
            if (ItemsSource == null || !ItemsSource.Any())
            {
                DropDownOpen = false;
            }
        }

        private void OnTextSearchChanged()
        {
            // Invalid text stays only in TextSearch; StringValue keeps its last valid value.
            if (IsSelectionValid(TextSearch))
            {
                StringValue = TextSearch;
            }
            RefreshSuggestionList();

            if (ItemsSource != null && ItemsSource.Any())
            {
                DropDownOpen = true;
            }
            else
            {
                DropDownOpen = false;
            }
        }

        private object OnTextSearchCoerceValue(object baseValue)
        {
            // Returning the captured text means writes to TextSearch during a refresh have no
            // effect.
            if (m_textLock)
            {
                return m_lockedText;
            }

            return baseValue;
        }

        /// <summary>
        /// A new StringValue is mirrored into TextSearch, whose change handler opens or closes the
        /// drop-down. Restoring the earlier state keeps a programmatic value change from popping
        /// the drop-down open.
        /// </summary>
        protected override void OnValueChanged()
        {
            bool wasOpened = DropDownOpen;
            TextSearch = StringValue;
            DropDownOpen = wasOpened;
            base.OnValueChanged();
        }

        public override void SetValue(object value)
        {
            // Dropping the lock first lets a TextSearch update caused by this call pass the coerce
            // callback, instead of staying pinned to the text of a refresh that is still pending.
            m_textLock = false;
            base.SetValue(value);
        }

        private static void OnItemSelected(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TypedFieldItemTextAutoSuggestion typedFieldItemTextAutoSuggestion = (TypedFieldItemTextAutoSuggestion)sender;
            typedFieldItemTextAutoSuggestion.UpdateTextWithSelectedItem();
        }

        private void RefreshSuggestionList()
        {
            // We need to lock the suggestion usage once we are in a refresh phase
            // otherwise the coerce will kick in and call this refresh method again until
            // reaching a stackoverflow.
            m_textLock = true;
            // The text that the coerce callback pins for as long as the lock lasts.
            m_lockedText = TextSearch;

            ItemsSource.Clear();
            // Clearing SelectedItem runs OnItemSelected, which returns early while the lock is
            // set.
            SelectedItem = string.Empty;

            if (SupportMultiSelection)
            {
                // Only the last piece is searched. For "red; bl", latest is "bl" and text is the
                // prefix "red; ", so an allowed "blue" is offered as "red; blue". Values already
                // found in the prefix, ignoring case, are not offered.
                var values = TextSearch.Split(Delimiters).Select(v => v.TrimStart());
                string latest = values.Last();
                var text = TextSearch.Substring(0, TextSearch.Length - latest.Length);
                var potentialMatches = GetPotentialMatches(latest);

                foreach (var item in potentialMatches)
                {
                    if (!text.Contains(item, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ItemsSource.Add(text + item);
                    }
                }
            }
            else
            {
                // An exact allowed value, ignoring case, shows the full list with that text
                // selected. Any other text shows only the partial matches.
                if (IsPossibleValue(TextSearch))
                {
                    ItemsSource.AddRange(TextValueList);
                    SelectedItem = TextSearch;
                }
                else
                {
                    ItemsSource.AddRange(GetPotentialMatches(TextSearch));
                }
            }
            // The lock lasts until the dispatcher processes this queued action, not merely until
            // the method returns. Coerce calls raised by bindings that react to the changes above
            // therefore still see it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                m_textLock = false;
            }
        )
            );
        }

        private void UpdateTextWithSelectedItem()
        {
            // Selections made by the refresh itself are ignored, so they cannot feed back into
            // TextSearch.
            if (m_textLock)
            {
                return;
            }

            if (SelectedItem != null)
            {
                m_lockedText = (string)SelectedItem.Clone();
                TextSearch = m_lockedText;
            }
        }

        #endregion

        #region Nested class

        /// <summary>
        /// Turns ICommand.Execute into a Triggered event. CanExecute is always true, and
        /// CanExecuteChanged is never raised in this class.
        /// </summary>
        internal class EventForwarderCommand : ICommand
        {
            #region PublicMethods

            /// <summary>
            /// Can execute the command.
            /// </summary>
            /// <param name="parameter">Command parameter.</param>
            /// <returns>Whether it can execute.</returns>
            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Handle execute command.
            /// </summary>
            /// <param name="parameter">Command parameter.</param>
            public void Execute(object parameter)
            {
                Triggered?.Invoke(this, EventArgs.Empty);
            }

            #endregion

            #region Event

            /// <summary>
            /// Can execute changed event.
            /// </summary>
            public event EventHandler CanExecuteChanged;

            public event EventHandler Triggered;

            #endregion
        }

        #endregion
    }
}
