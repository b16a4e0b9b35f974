/*
 * A toolbar button that opens and closes a popup through the IsPopupOpen dependency property. When
 * the template is applied, the main button part is found and its clicks toggle that property,
 * while releasing the left mouse button elsewhere in the item closes the popup. Each change of
 * IsPopupOpen goes through the property callback to OnIsPopupOpenChanged, which raises
 * IsPopupOpenChanged for listeners. The remaining properties carry popup content, grouped elements
 * and flags for the template to bind.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Maps.Designer.ToolbarItems
{
    public class PopupToolbarItem : ButtonToolbarItem
    {
        /// <summary>
        /// OnPropertyIsPopupOpen runs only when the value really changes, so setting false while
        /// already closed raises no event.
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupToolbarItem), new PropertyMetadata(false, OnPropertyIsPopupOpen));

        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register(nameof(PopupContent), typeof(ContentPresenter), typeof(PopupToolbarItem), new PropertyMetadata(null));

        public static readonly DependencyProperty GroupElementsProperty =
            DependencyProperty.Register(nameof(GroupElements), typeof(ObservableCollection<ButtonGroupToolbarElement>), typeof(PopupToolbarItem), new PropertyMetadata(null));

        public static readonly DependencyProperty IsGroupElementEmptyProperty =
            DependencyProperty.Register(nameof(IsGroupElementEmpty), typeof(bool), typeof(PopupToolbarItem), new PropertyMetadata(false));

        public static readonly DependencyProperty HasInvalidLayersProperty =
            DependencyProperty.Register(nameof(HasInvalidLayers), typeof(bool), typeof(PopupToolbarItem), new PropertyMetadata(false));

        [SuppressMessage("Maintainability", "CA1810:Initialize reference type static fields inline", Justification = "Legacy")]
        static PopupToolbarItem()
        {
            // Makes WPF look up the default style, and so the template with PART_MainButton, under
            // this type rather than the base type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupToolbarItem), new FrameworkPropertyMetadata(typeof(PopupToolbarItem)));
        }

        public ObservableCollection<ButtonGroupToolbarElement> GroupElements
        {
            get { return (ObservableCollection<ButtonGroupToolbarElement>)GetValue(GroupElementsProperty); }
            set { SetValue(GroupElementsProperty, value); }
        }

        public bool HasInvalidLayers
        {
            get { return (bool)GetValue(HasInvalidLayersProperty); }
            set { SetValue(HasInvalidLayersProperty, value); }
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public ContentPresenter PopupContent
        {
            get { return (ContentPresenter)GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        public bool IsGroupElementEmpty
        {
            get { return (bool)GetValue(IsGroupElementEmptyProperty); }
            set { SetValue(IsGroupElementEmptyProperty, value); }
        }

        public virtual bool KeepFocusOnClick => false;
        public event EventHandler IsPopupOpenChanged;

        public PopupToolbarItem()
        {
            Title = string.Empty;
            // Created per instance here rather than as metadata default, since a default value in
            // PropertyMetadata would be one collection shared by every item.
            GroupElements = new ObservableCollection<ButtonGroupToolbarElement>();
            PopupContent = new ContentPresenter();
            VerticalAlignment = VerticalAlignment.Center;
            HasInvalidLayers = false;
        }

        private static void OnPropertyIsPopupOpen(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PopupToolbarItem sender)
            {
                sender.OnIsPopupOpenChanged();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set only here and only to true, so it reflects the element count when the template
            // is applied.
            if (GroupElements.Count < 1)
            {
                IsGroupElementEmpty = true;
            }

            // Without a PART_MainButton in the template, clicks never toggle the popup; only
            // closing on mouse release still works.
            if (Template.FindName("PART_MainButton", this) is not Button button)
            {
                return;
            }

            button.Click += OnButtonClick;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // Releasing the left button anywhere inside the item, except over the main button which
            // toggles the popup itself, closes the popup, unless a subclass returns true from KeepFocusOnClick.
            if (!KeepFocusOnClick && !(Template?.FindName("PART_MainButton", this) is Button mainButton && mainButton.IsMouseOver))
            {
                IsPopupOpen = false;
            }
        }

        private void OnPopupButtonClick(object sender, EventArgs e)
        {
            IsPopupOpen = !IsPopupOpen;
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // The preview handler skips the main button because mouse-up comes before Click:
            // otherwise it would close the popup and this toggle would reopen it.
            IsPopupOpen = !IsPopupOpen;
        }

        /// <summary>
        /// Overrides must call this base method or IsPopupOpenChanged is never raised.
        /// </summary>
        public virtual void OnIsPopupOpenChanged()
        {
            IsPopupOpenChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The item can always be clicked, whatever the base class would decide.
        /// </summary>
        protected override bool CanExecute()
        {
            return true;
        }
    }
}
