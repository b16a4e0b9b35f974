/*
 * Implements a WPF dialog for composing an email subject and rich-text body, with placeholder
 * fields written as {name} and a list of image-field attachments. Initialize loads the existing
 * subject, message and attachments through the presenter, builds the field menus for the given
 * action usage, and starts a 500 ms timer. Text edits only set pending flags; each timer tick
 * posts ValidateDocument to the dispatcher, which paints unknown or unbalanced braces with an
 * error background. Formatting toolbar actions go through the presenter and then restore the body
 * selection saved when the body lost focus. Callers read the result with GetMessage (HTML),
 * GetPlainMessage and GetSubject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Documents;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.Email;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Windows.Controls;
using System.Threading;

namespace Lantedor.Platform.Windows.Controls.EmailNotification

{
    /// <summary>
    /// Email composer dialog box.
    /// </summary>
    public partial class EmailComposerDlg : WorkspaceWindow
    {
        #region Dependency property

        /// <summary>
        /// Background brush painted over braces and placeholder fields that fail validation;
        /// ClearValidationStyle resets the background to transparent.
        /// </summary>
        private static readonly SolidColorBrush s_brushHighlightError = new SolidColorBrush(Color.FromRgb(0xe0, 0x66, 0x66));
        /// <summary>
        /// Holds field names, not file paths: AddAttachment and Initialize only add the Name of
        /// image fields. It stays null until Initialize or AddAttachment creates it.
        /// </summary>
        public static readonly DependencyProperty ImageAttachmentsProperty = DependencyProperty.Register("ImageAttachments", typeof (ObservableCollection<string>), typeof (EmailComposerDlg), new PropertyMetadata(null));

        public static readonly DependencyProperty ImageFieldsMenuProperty = DependencyProperty.Register("ImageFieldsMenu", typeof(ContextMenu), typeof(EmailComposerDlg), new PropertyMetadata(null));

        public static readonly DependencyProperty MessageFieldMenuProperty = DependencyProperty.Register("MessageFieldMenu", typeof(ContextMenu), typeof(EmailComposerDlg));

        /// <summary>
        /// An Email presenter
        /// </summary>
        public static readonly DependencyProperty PresenterProperty = DependencyProperty.Register("Presenter", typeof (EmailTemplateEditorPresenter), typeof (EmailComposerDlg), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedImageFileProperty = DependencyProperty.Register("SelectedImageFile", typeof(string), typeof(EmailComposerDlg), new PropertyMetadata(null));

        public static readonly DependencyProperty SubjectFieldMenuProperty = DependencyProperty.Register("SubjectFieldMenu", typeof(ContextMenu), typeof(EmailComposerDlg));

        /// <summary>
        /// Run-time message tokens.
        /// </summary>
        public static readonly DependencyProperty TokensProperty = DependencyProperty.Register(
                                                                    nameof(Tokens),
                                                                    typeof(IEnumerable<ITokenItem>),
                                                                    typeof(EmailComposerDlg),
                                                                    new PropertyMetadata(null));

        #endregion Dependency property

        #region Custom commands definition

        public static RoutedUICommand AddImageFieldEntity = new RoutedUICommand("AddImageFieldEntity", "AddImageFieldEntity", typeof(EmailComposerDlg));
        public static RoutedUICommand DeleteImageFieldEntity = new RoutedUICommand("DeleteImageFieldEntity", "DeleteImageFieldEntity", typeof(EmailComposerDlg));
        #endregion Custom comands definition

        #region Member variables

        /// <summary>
        /// The entity type and source identities below are handed to EmailHelper to list event
        /// fields and image fields, both for the menus and for validation.
        /// </summary>
        private Lantedor.Synergis.Common.Enumerations.EntityTypeData m_conditionalEntityType;
        private IEnumerable<SourceIdentity> m_sourceIdentities;
        /// <summary>
        /// Set while ValidateDocument restyles a document, so the TextChanged events raised by that
        /// restyling do not schedule another validation.
        /// </summary>
        private bool m_isValidating;
        /// <summary>
        /// Set by edits and cleared by the timer tick that posts the validation; the body and the
        /// subject are tracked separately.
        /// </summary>
        private bool m_isMessageValidationPending;
        private bool m_isSubjectValidationPending;
        /// <summary>
        /// Body selection saved when the body loses focus, so it can be reselected after a toolbar
        /// control has taken focus.
        /// </summary>
        private TextSelection m_lastTextSelection;
        /// <summary>
        /// When false, no field menus are built, attachments are not loaded, and every document
        /// validates as true.
        /// </summary>
        private bool m_supportFields;
        /// <summary>
        /// Thread-pool timer; its callback does not run on the UI thread, which is why the tick
        /// only marshals work through the Dispatcher.
        /// </summary>
        private Timer m_validationTimer;
        /// <summary>
        /// Kept so that Dispose can remove the same delegate that the constructor registered.
        /// </summary>
        private RoutedEventHandler m_pasteSubjectHandler;
        /// <summary>
        /// Set by a completed paste in the subject and consumed by the next subject text change,
        /// which reimports the subject as plain text.
        /// </summary>
        private bool m_hasPastedInSubject;
        /// <summary>
        /// Guards the subject rebuild: clearing and reimporting raise TextChanged again, and this
        /// flag makes those nested calls return at once.
        /// </summary>
        private bool m_isHandlingPaste;

        #endregion Member variables
        
        #region Properties

        /// <summary>
        /// Gets or sets the current message image attachments.
        /// </summary>
        public ObservableCollection<string> ImageAttachments
        {
            get => (ObservableCollection<string>)GetValue(ImageAttachmentsProperty);
            set => SetValue(ImageAttachmentsProperty, value);
        }

        /// <summary>
        /// Gets or sets the image fields context menu.
        /// </summary>
        public ContextMenu ImageFieldsMenu
        {
            get => (ContextMenu)GetValue(ImageFieldsMenuProperty);
            set => SetValue(ImageFieldsMenuProperty, value);
        }

        /// <summary>
        /// Gets or sets the fields context menu.
        /// </summary>
        public ContextMenu MessageFieldMenu
        {
            get => (ContextMenu)GetValue(MessageFieldMenuProperty);
            set => SetValue(MessageFieldMenuProperty, value);
        }
        /// <summary>
        /// Gets ar sets the Email presenter
        /// </summary>
        public EmailTemplateEditorPresenter Presenter
        {
            get => (EmailTemplateEditorPresenter)GetValue(PresenterProperty);
            set => SetValue(PresenterProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected image file from the ListView.
        /// </summary>
        public string SelectedImageFile
        {
            get => (string)GetValue(SelectedImageFileProperty);
            set => SetValue(SelectedImageFileProperty, value);
        }

        /// <summary>
        /// Gets or sets the subject context menu.
        /// </summary>
        public ContextMenu SubjectFieldMenu
        {
            get => (ContextMenu)GetValue(SubjectFieldMenuProperty);
            set => SetValue(SubjectFieldMenuProperty, value);
        }

        /// <summary>
        /// Gets or sets the message tokens.
        /// </summary>
        public IEnumerable<ITokenItem> Tokens
        {
            get => (IEnumerable<ITokenItem>)GetValue(TokensProperty);
            set => SetValue(TokensProperty, value);
        }

        #endregion Properties

        #region Constructor
        public EmailComposerDlg()
        {
            InitializeComponent();
            // The presenter must exist before the next call, which reads the body selection
            // through it.
            Presenter = new EmailTemplateEditorPresenter { MustExportAsHtml = true };
            UpdateFontAttributesFromCurrentSelection();
            m_pasteSubjectHandler = OnSubjectCommandExecuted;
            // Registered with handledEventsToo set to true because the text box's own
            // Paste/Copy/Cut handling marks the event handled, and the handler relies on seeing
            // that.
            SubjectTextBox.AddHandler(CommandManager.ExecutedEvent, m_pasteSubjectHandler, true);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Disposing the timer stops further ticks from posting validations to a closing
                // window.
                m_validationTimer?.Dispose();
            }

            if(m_pasteSubjectHandler != null)
            {
                SubjectTextBox.RemoveHandler(CommandManager.ExecutedEvent, m_pasteSubjectHandler);
            }
            base.Dispose(disposing);
        }

        private void OnSubjectCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The handler is registered for CommandManager.ExecutedEvent, so the cast below only
            // fails if some other event reaches it.
            if (!(e is ExecutedRoutedEventArgs))
            {
                return;
            }
            // Handled means the paste actually ran; the subject is then normalised at once instead
            // of waiting for a later text change.
            if ((e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Paste && e.Handled)
            {
                m_hasPastedInSubject = true;
                OnSubjectTextBoxTextChanged(SubjectTextBox, null);
            }
            if ((e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Copy || (e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Cut)
            {
                if (e.Handled)
                {
                    try
                    {
                        // Reading the text and writing it back replaces the clipboard content with
                        // the plain-text format alone, so any rich formats put there by the copy
                        // or cut are dropped.
                        string copiedText = Clipboard.GetText(TextDataFormat.Text);
                        Clipboard.SetText(copiedText, TextDataFormat.Text);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // Ignore the error if the clipboard is busy.
                    }
                }
            }
        }

        #endregion Constructor

        /// <summary>
        /// Handles the event triggered when user clicks on insert field add button.
        /// </summary>
        private void OnAddFieldButtonClicked(object sender, RoutedEventArgs e)
        {
            // The menu shown is whatever ContextMenu the button carries, which the XAML presumably
            // binds to one of the field-menu properties; a null menu (no fields) opens nothing.
            var button = sender as Button;
            var menu = button?.ContextMenu;
            if (menu != null)
            {
                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// Handles the event triggered when user clicks on the image attachment button.
        /// </summary>
        private void OnImageAttachmentClicked(object sender, RoutedEventArgs e)
        {
            var button = sender as FrameworkElement;
            var menu = button?.ContextMenu;
            if (menu != null)
            {
                // Top placement relative to the clicked element opens the attachment menu above
                // the button.
                menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                menu.PlacementTarget = button;
                menu.IsOpen = true;
            }
        }

        private void OnBodySelectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateFontAttributesFromCurrentSelection();
        }

        private void OnBodyTextBoxContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var textBox = sender as RichTextBox;
            if (textBox == null)
            {
                return;
            }

            // RelativePoint offsets are measured from the text box's top-left corner, so the
            // offsets below place the menu just under the end of the selection. Example: a
            // selection ending at X=120, Y=40 with a 16-pixel line gives the offsets 120 and 56.
            var menu = textBox.ContextMenu;
            menu.PlacementTarget = textBox;
            menu.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            var position = textBox.Selection.End.GetCharacterRect(LogicalDirection.Forward);
            menu.HorizontalOffset = position.X;
            menu.VerticalOffset = position.Y + position.Height;
            menu.IsOpen = true;
            // Marking the event handled stops WPF from also opening the menu at the mouse
            // position.
            e.Handled = true;
        }

        private void OnBodyTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Saved for ForcePreviousTextSelection and the color picker, which run after focus has
            // moved to a toolbar control.
            m_lastTextSelection = BodyTextBox.Selection;
        }

        private void OnBodyTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Styling applied by ValidateDocument raises TextChanged too; skipping it here keeps
            // validation from scheduling itself again every tick.
            if (m_isValidating)
            {
                return;
            }
            // Only marks the body as dirty; the actual check runs on the next timer tick, which
            // batches rapid typing into one validation per 500 ms.
            m_isMessageValidationPending = true;
            Presenter.HandleTextChange();
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OnColorPickerCurrentColorChanged(object sender, EventArgs e)
        {
            // Uses the saved selection rather than the live one, because the picker has focus when
            // its color changes.
            if (m_lastTextSelection != null)
            {
                Presenter.UpdateFontColorOfTextSelection(m_lastTextSelection);
            }
            ForcePreviousTextSelection();
        }

        private void OnFontFamilySelectionClosed(object sender, EventArgs e)
        {
            // Unlike the color picker, this uses the current body selection;
            // ForcePreviousTextSelection then puts the saved selection back.
            Presenter.UpdateFontFamilyOfTextSelection(BodyTextBox.Selection);
            ForcePreviousTextSelection();
        }

        private void OnFontSizeSelectionClosed(object sender, System.EventArgs e)
        {
            Presenter.UpdateFontSizeOfTextSelection(BodyTextBox.Selection);
            ForcePreviousTextSelection();
        }

        private void OnMessageFieldItemClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            var menuItem = sender as MenuItem;
            var field = menuItem?.Tag as string;
            if (field != null)
            {
                InsertMessageField(field);
            }
        }

        private void OnSaveClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnSubjectFieldItemClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            var menuItem = sender as MenuItem;
            var field = menuItem?.Tag as string;
            if (field != null)
            {
                InsertSubjectField(field);
            }
        }

        private void OnSubjectTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // The reimport below changes the text and re-enters this handler; this return ends
            // those nested calls.
            if (m_isHandlingPaste)
            {
                return;
            }
            if (m_hasPastedInSubject)
            {
                m_isHandlingPaste = true;
                // Reads the subject as plain text before clearing, so any formatting or structure
                // the paste brought in is lost and only its text is imported back.
                var subject = GetSubject();
                SubjectTextBox.Document.Blocks.Clear();
                // The range is empty and sits at the caret, which after Clear is the start of the
                // emptied document; false imports the text as plain text, not HTML.
                Presenter.Import(new TextRange(SubjectTextBox.CaretPosition, SubjectTextBox.CaretPosition), subject, false);
                SubjectTextBox.CaretPosition = SubjectTextBox.Document.ContentEnd;
                // The flags are reset only after the rebuild; this path returns without scheduling
                // validation.
                m_hasPastedInSubject = false;
                m_isHandlingPaste = false;
                return;
            }
            if (m_isValidating)
            {
                return;
            }
            m_isSubjectValidationPending = true;
            Presenter.HandleTextChange();
        }

        private void OnImageFieldItemClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            MenuItem menuItem = sender as MenuItem;
            var field = menuItem?.Tag as string;
            if (field != null)
            {
                AddAttachment(field);
            }
        }

        private void OnToggleButtonCheckChanged(object sender, RoutedEventArgs e)
        {
            ForcePreviousTextSelection();
        }

        private void OnToggleFontItalics(object sender, ExecutedRoutedEventArgs e)
        {
            Presenter.ToogleFontItalicsOfTextSelection(BodyTextBox.Selection);
        }

        private void OnToggleFontUnderline(object sender, ExecutedRoutedEventArgs e)
        {
            Presenter.ToogleFontUnderlineOfTextSelection(BodyTextBox.Selection);
        }

        private void OnToggleFontWeight(object sender, ExecutedRoutedEventArgs e)
        {
            Presenter.ToogleFontWeightOfTextSelection(BodyTextBox.Selection);
        }

        private void OnValidationTimerTick(object state)
        {
            // Each flag is cleared before posting, so an edit made after this point sets it again
            // and gets its own validation on a later tick.
            if (m_isMessageValidationPending)
            {
                m_isMessageValidationPending = false;
                // ValidateDocument touches the FlowDocument, which belongs to the UI thread, so
                // the work is posted to the Dispatcher rather than run on the timer thread.
                Dispatcher.BeginInvoke(new Action(() => { ValidateDocument(BodyTextBox.Document); }));
            }
            if (m_isSubjectValidationPending)
            {
                m_isSubjectValidationPending = false;
                Dispatcher.BeginInvoke(new Action(() => { ValidateDocument(SubjectTextBox.Document); }));
            }
        }

        private void OnRemoveImageAttachmentClicked(object sender, RoutedEventArgs e)
        {
            var selectedImageFile = m_imageFilesListbox.SelectedItem as string;
            // Works from the list box's current selection; an empty selection or a name not in the
            // collection leaves the collection unchanged.
            if (!string.IsNullOrEmpty(selectedImageFile) && ImageAttachments.Contains(selectedImageFile))
            {
                ImageAttachments.Remove(selectedImageFile);
            }
        }

        /// <summary>
        /// Gets the message of the actions, after applying the various styles.
        /// </summary>        
        public string GetMessage()
        {
            // GetHtml clears every background in the body first, so validation highlights are not
            // exported as styling.
            return GetHtml(BodyTextBox.Document);
        }

        /// <summary>
        /// Gets the message of the actions, without any styling (in plain text).
        /// </summary>        
        public string GetPlainMessage()
        {
            return GetPlainText(BodyTextBox.Document);
        }

        /// <summary>
        /// Gets the subject of the actions.
        /// </summary>
        /// <returns></returns>
        public string GetSubject()
        {
            // Exported as plain text with trailing line breaks trimmed, so a one-line subject
            // comes back without a final newline.
            return GetPlainText(SubjectTextBox.Document);
        }

        /// <summary>
        /// Expects the dialog to be initialized once, before use; the subject gets focus and both
        /// text boxes are filled through the presenter. Menus are built only for Reaction and
        /// DynamicEmail usage; any other usage leaves all three menus null.
        /// </summary>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, string subject, string message, bool isMessageHtml, IList<string> imageAttachments, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionnalEntityType, bool supportFields)
        {
            base.Initialize(workspace);
            SubjectTextBox.Focus();
            m_conditionalEntityType = conditionnalEntityType;
            m_sourceIdentities = sourceIdentities;
            m_supportFields = supportFields;
            // Attachments are loaded only when fields are supported; otherwise ImageAttachments
            // keeps its null default until AddAttachment creates it.
            if (imageAttachments != null && m_supportFields)
            {
                ImageAttachments = new ObservableCollection<string>();
                var imageFields = EmailHelper.GetEventImageFields(Proxy, sourceIdentities, m_conditionalEntityType).Select(f => f.Name).ToList();
                // Keeps only saved names that are still image fields of the event. Example: saved
                // names A and B with image fields B and C gives a collection holding only B; with
                // no image fields it stays empty.
                if (imageFields.Count > 0)
                {
                    foreach (var a in imageAttachments)
                    {
                        if (imageFields.Contains(a))
                        {
                            ImageAttachments.Add(a);
                        }
                    }
                }
            }
            Import(SubjectTextBox, subject, false);
            // Only the body can be HTML; the subject is always imported as plain text.
            Import(BodyTextBox, message, isMessageHtml);

            if (actionUsage == ActionUsage.Reaction)
            {
                SubjectFieldMenu = BuildFieldMenu(OnSubjectFieldItemClicked);
                MessageFieldMenu = BuildFieldMenu(OnMessageFieldItemClicked);
                ImageFieldsMenu = BuildImageFieldsMenu(OnImageFieldItemClicked);
            }
            else if (actionUsage == ActionUsage.DynamicEmail)
            {
                // Dynamic email menus are the event-field menus with the run-time tokens added
                // (see BuildRuleFieldMenu); the image menu is the same in both cases.
                SubjectFieldMenu = BuildRuleFieldMenu(OnSubjectFieldItemClicked);
                MessageFieldMenu = BuildRuleFieldMenu(OnMessageFieldItemClicked);
                ImageFieldsMenu = BuildImageFieldsMenu(OnImageFieldItemClicked);
            }

            // Started last so that the imports above do not produce pending flags before the timer
            // can act on them. First tick after 500 ms, then every 500 ms.
            m_validationTimer = new Timer(OnValidationTimerTick, null, 500, 500);
        }



        /// <summary>
        /// Reads the current Bold, Italic, Underline and FontFamily selection attributes
        /// and sets the toolbar buttons accordingly.
        /// </summary>
        public void UpdateFontAttributesFromCurrentSelection()
        {
            TextSelection selection = BodyTextBox.Selection;

            // The presenter reads the font attributes of the selection; the summary says it
            // updates the toolbar state from them.
            Presenter.ProcessTextSelection(selection);
        }

        public bool ValidateDocument(FlowDocument document)
        {
            // With fields unsupported nothing is checked or restyled, and any braces are accepted.
            if (!m_supportFields)
            {
                return true;
            }
            bool validated;
            try
            {
                m_isValidating = true;
                var availableFields = new List<string>();

                // Event fields are looked up only when the first source identity carries event
                // type data; tokens are added independently of that.
                if (m_sourceIdentities?.FirstOrDefault()?.EventTypeData != null)
                {
                    availableFields.AddRange(EmailHelper.GetEventFields(Proxy, m_sourceIdentities, m_conditionalEntityType).Select(f => f.Name));
                }
                if (Tokens != null)
                {
                    availableFields.AddRange(Tokens.Select(x => x.FieldName));
                }

                // With no known names at all, the document is accepted without being scanned or
                // having its highlights cleared; otherwise the static overload decides.
                validated = !availableFields.Any() || ValidateDocument(document, availableFields);
            }
            finally
            {
                // Reset in finally so that an exception from the field lookup or the scan does not
                // leave edits permanently ignored.
                m_isValidating = false;
            }

            return validated;
        }

        private static void ApplyMenuItemIcon(MenuItem menuItem, ImageSource imageSource)
        {
            if (imageSource != null)
            {
                System.Windows.Controls.Image icon = new System.Windows.Controls.Image();
                // Icons are capped at 16 pixels so large images do not stretch the menu rows; a
                // null image leaves the item without an icon.
                icon.MaxHeight = icon.MaxWidth = 16;
                icon.Source = imageSource;
                menuItem.Icon = icon;
            }
        }

        private ContextMenu BuildFieldMenu(RoutedEventHandler itemClickHandler)
        {
            if (m_supportFields)
            {
                // Null when fields are unsupported, and also when the event has no fields, because
                // GetContextMenuFromFields returns null for an empty list.
                IList<EmailField> fields = EmailHelper.GetEventFields(Proxy, m_sourceIdentities, m_conditionalEntityType);
                return GetContextMenuFromFields(itemClickHandler, fields);
            }
            return null;
        }

        private ContextMenu BuildRuleFieldMenu(RoutedEventHandler itemClickHandler)
        {
            var menu = BuildFieldMenu(itemClickHandler);

            if (m_supportFields)
            {
                IEnumerable<ITokenItem> tokens = Tokens;
                // Without tokens the result is the plain event-field menu, which may be null.
                if (tokens != null && tokens.Any())
                {
                    // When an event-field menu exists, the tokens go under one extra submenu whose
                    // header is a localized string; otherwise they fill a new menu at its root.
                    var contextMenu = menu ?? new ContextMenu();
                    IAddChild addChuild = contextMenu;
                    if (menu != null)
                    {
                        var tokenGroup = new MenuItem { Header = TLanguage.GetString(18254) };
                        addChuild = tokenGroup;
                        menu.Items.Add(tokenGroup);
                    }
                    // Tokens with a null group are added directly at the current level; each
                    // non-null group becomes a submenu with the group's name and icon.
                    var groupedTokens = tokens.GroupBy(t => t.Group);
                    foreach (var tokenGroup in groupedTokens)
                    {
                        MenuItem groupItem = null;
                        if (tokenGroup.Key != null)
                        {
                            groupItem = new MenuItem { Header = tokenGroup.Key.DisplayName };
                            ApplyMenuItemIcon(groupItem, tokenGroup.Key.Icon);
                            addChuild.AddChild(groupItem);
                        }
                        foreach (var t in tokenGroup)
                        {
                            // Tag carries the field name that the click handler wraps in braces,
                            // matching the names ValidateDocument accepts from Tokens.
                            var item = new MenuItem { Header = t.DisplayName, Tag = t.FieldName };
                            ApplyMenuItemIcon(item, t.Icon);
                            item.Click += itemClickHandler;
                            if (groupItem != null)
                            {
                                groupItem.Items.Add(item);
                            }
                            else
                            {
                                addChuild.AddChild(item);
                            }
                        }
                    }

                    return contextMenu;
                }
            }

            return menu;
        }

        private static ContextMenu GetContextMenuFromFields(RoutedEventHandler itemClickHandler, IList<EmailField> fields)
        {
            if (fields == null || !fields.Any())
            {
                return null;
            }

            var contextMenu = new ContextMenu();
            // Distinct relies on EmailField equality; the groups then come out in the order their
            // titles first appear. Fields with a null or empty group title are added at the menu
            // root instead of in a submenu.
            var groupedFields = fields.Distinct().GroupBy(f => f.GroupTitle);

            foreach (var group in groupedFields)
            {
                MenuItem groupItem = null;
                if (!string.IsNullOrEmpty(group.Key))
                {
                    groupItem = new MenuItem { Header = group.Key };
                    contextMenu.Items.Add(groupItem);
                }

                foreach (EmailField field in group)
                {
                    // Title is what the user sees; Name, stored in Tag, is what gets inserted or
                    // attached.
                    var item = new MenuItem { Header = field.Title, Tag = field.Name };
                    item.Click += itemClickHandler;
                    if (groupItem != null)
                    {
                        groupItem.Items.Add(item);
                    }
                    else
                    {
                        contextMenu.Items.Add(item);
                    }
                }
            }

            return contextMenu;
        }

        private ContextMenu BuildImageFieldsMenu(RoutedEventHandler itemClickHandler)
        {
            if (m_supportFields)
            {
                IList<EmailField> fields = EmailHelper.GetEventImageFields(Proxy, m_sourceIdentities, m_conditionalEntityType);
                return GetContextMenuFromFields(itemClickHandler, fields);
            }
            return null;
        }

        private void ForcePreviousTextSelection()
        {
            // With no saved selection (the body has never lost focus), focus and the selection
            // stay where they are.
            if (m_lastTextSelection == null)
            {
                return;
            }
            BodyTextBox.Focus();
            // Focus comes first so that the restored selection is shown as the active one in the
            // body.
            BodyTextBox.Selection.Select(m_lastTextSelection.Start, m_lastTextSelection.End);
        }

        private string GetHtml(FlowDocument document)
        {
            if (m_supportFields)
            {
                // This sets the background of the whole document to transparent, which removes
                // error highlights and any other background color in the body before the HTML
                // export.
                ClearValidationStyle(document);
            }
            var content = new TextRange(document.ContentStart, document.ContentEnd);
            string message = Presenter.Export(content, true);
            return message;
        }

        private string GetPlainText(FlowDocument document)
        {
            var content = new TextRange(document.ContentStart, document.ContentEnd);
            // Trimming CR and LF removes the paragraph break the export adds at the end; other
            // whitespace stays.
            return Presenter.Export(content, false).TrimEnd('\r', '\n');
        }

        private void Import(RichTextBox textBox, string content, bool isHtml)
        {
            // Null or empty content imports nothing and leaves the text box as XAML created it.
            if (!string.IsNullOrEmpty(content))
            {
                var contentRange = new TextRange(textBox.CaretPosition, textBox.CaretPosition);
                Presenter.Import(contentRange, content, isHtml);
            }
        }

        private void InsertMessageField(string name)
        {
            // Builds a forward-direction pointer at the same caret position before inserting; the
            // braces added around the name are the syntax that ValidateDocument checks.
            BodyTextBox.CaretPosition = BodyTextBox.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
            BodyTextBox.CaretPosition.InsertTextInRun("{" + name + "}");
            BodyTextBox.Focus();
        }

        private void InsertSubjectField(string name)
        {
            SubjectTextBox.CaretPosition = SubjectTextBox.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
            SubjectTextBox.CaretPosition.InsertTextInRun("{" + name + "}");
            SubjectTextBox.Focus();
        }

        private void AddAttachment(string fieldName)
        {
            // Lazily creates the collection when Initialize did not, for example when no
            // attachments were passed in.
            if (ImageAttachments == null)
            {
                ImageAttachments = new ObservableCollection<string>();
            }
            // The same image field is attached at most once.
            if (!ImageAttachments.Contains(fieldName))
            {
                ImageAttachments.Add(fieldName);
            }
        }

        private static void ClearValidationStyle(FlowDocument document)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            range.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Transparent));
        }

        private static bool HighlightError(TextPointer highlightStart, TextPointer highlightEnd)
        {
            if (highlightStart != null && highlightEnd != null)
            {
                var range = new TextRange(highlightStart, highlightEnd);
                range.ApplyPropertyValue(TextElement.BackgroundProperty, s_brushHighlightError);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks each text run looking for braces. Across runs, invalidStart holds the position of
        /// the last '{' still waiting for its '}'. Any highlight makes the result false.
        /// </summary>
        private static bool ValidateDocument(FlowDocument document, IList<string> availableFields)
        {
            ClearValidationStyle(document);

            var isValid = true;
            var position = document.ContentStart;
            TextPointer invalidStart = null;

            // Context positions step over whole runs and element tags; only text runs are
            // searched, and a field split across differently formatted runs still pairs because
            // invalidStart survives between runs.
            while (position?.CompareTo(document.ContentEnd) < 0)
            {
                var context = position.GetPointerContext(LogicalDirection.Forward);
                if (context == TextPointerContext.Text)
                {
                    var content = position.GetTextInRun(LogicalDirection.Forward);
                    var runStart = position;

                    while (true)
                    {
                        TextPointer highlightStart = null;
                        TextPointer highlightEnd = null;
                        var valueStartIndex = content.IndexOf("{", StringComparison.InvariantCulture);
                        var valueEndIndex = content.IndexOf("}", StringComparison.InvariantCulture);
                        // Default resume point, just after the first '}'; the '{' branch below
                        // moves it to just after the '{' instead.
                        var searchStartIndex = valueEndIndex + 1;

                        if (valueStartIndex == -1 && valueEndIndex == -1)
                        {
                            break;
                        }

                        // A '}' comes first (or is the only brace). If a '{' is open, the text
                        // between them is the field name; if not, the '}' alone is highlighted.
                        if ((valueStartIndex == -1 || valueEndIndex < valueStartIndex) && valueEndIndex >= 0)
                        {
                            var endPointer = runStart?.GetPositionAtOffset(valueEndIndex, LogicalDirection.Forward);
                            if (invalidStart != null)
                            {
                                var invalidFieldRange = new TextRange(invalidStart, endPointer);
                                var invalidField = invalidFieldRange.Text;
                                if (invalidField.Length > 0)
                                {
                                    // Drops the leading '{' from "{Name", leaving "Name" to look
                                    // up.
                                    invalidField = invalidField.Substring(1, invalidField.Length - 1);
                                }
                                if (invalidField.Contains("|"))
                                {
                                    // Anything after a '|' is ignored when checking the name.
                                    // Example: "{Name | upper}" is checked as "Name".
                                    invalidField = invalidField.Split('|')[0].Trim();
                                }

                                if (!availableFields.Contains(invalidField))
                                {
                                    highlightStart = invalidStart;
                                    // Unknown name: the highlight runs from the '{' through the
                                    // '}' inclusive. Example: in "Hi {Nme}" with no field Nme, all
                                    // five characters "{Nme}" are marked.
                                    highlightEnd = endPointer?.GetPositionAtOffset(1, LogicalDirection.Forward);
                                }
                                invalidStart = null;
                            }
                            else
                            {
                                highlightStart = runStart?.GetPositionAtOffset(valueEndIndex, LogicalDirection.Forward);
                                highlightEnd = runStart?.GetPositionAtOffset(valueEndIndex + 1, LogicalDirection.Forward);
                            }
                        }
                        else if (valueStartIndex >= 0)
                        {
                            // A new '{' while another is still open: the older '{' is highlighted
                            // on its own and the new one becomes the open brace.
                            if (invalidStart != null)
                            {
                                highlightStart = invalidStart;
                                highlightEnd = invalidStart.GetPositionAtOffset(1, LogicalDirection.Forward);
                            }

                            invalidStart = runStart?.GetPositionAtOffset(valueStartIndex, LogicalDirection.Forward);

                            // Resumes just after this '{', so the next pass finds its closing '}'
                            // (or another '{') in the rest of the run.
                            searchStartIndex = valueStartIndex + 1;
                        }

                        // From here on, indexes in the next pass count from the new runStart, not
                        // from the start of the run.
                        runStart = runStart?.GetPositionAtOffset(searchStartIndex, LogicalDirection.Forward);

                        isValid &= !HighlightError(highlightStart, highlightEnd);

                        // Keeps scanning the rest of the same run; when the run is exhausted, the
                        // outer loop moves to the next context position.
                        if (searchStartIndex < content.Length && runStart?.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                        {
                            content = runStart?.GetTextInRun(LogicalDirection.Forward);
                            continue;
                        }

                        break;
                    }
                }
                position = position?.GetNextContextPosition(LogicalDirection.Forward);
            }

            // A '{' never closed by the end of the document is highlighted alone; this mark does
            // not change the value returned.
            if (invalidStart != null)
            {
                HighlightError(invalidStart, invalidStart.GetPositionAtOffset(1, LogicalDirection.Forward));
            }

            return isValid;
        }
    }
}
