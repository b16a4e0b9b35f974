using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.Email;
using Lantedor.Platform.Windows.Controls.EmailNotification;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Email
{
    /// <summary>
    /// Code behind of the Email Action Specific.
    /// </summary>
    public partial class EmailActionSpecific : UserControl
    {
        #region Properties
        /// <summary>
        /// This starts as true, so the message counts as valid until Validate runs.
        /// </summary>
        public static readonly DependencyProperty IsEmailValidProperty = DependencyProperty.Register(nameof(IsEmailValid), typeof(bool), typeof(EmailActionSpecific), new PropertyMetadata(true));

        public static readonly DependencyProperty MessagePreviewProperty = DependencyProperty.Register(nameof(MessagePreview), typeof(string), typeof(EmailActionSpecific), new PropertyMetadata(null));

        public static readonly DependencyProperty SubjectProperty = DependencyProperty.Register(nameof(Subject), typeof(string), typeof(EmailActionSpecific), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedPriorityProperty = DependencyProperty.Register(nameof(SelectedPriority), typeof(MailPriority), typeof(EmailActionSpecific), new PropertyMetadata(MailPriority.Normal, OnPropertyPriorityChanged));

        public static readonly DependencyProperty TokensProperty = DependencyProperty.Register(nameof(Tokens), typeof(IEnumerable<ITokenItem>), typeof(EmailActionSpecific), new PropertyMetadata(null, OnTokensPropertyChanged));

        /// <summary>
        /// Gets tells if the current email is valid
        /// </summary>
        public bool IsEmailValid
        {
            get => (bool)GetValue(IsEmailValidProperty);
            set => SetValue(IsEmailValidProperty, value);
        }

        /// <summary>
        /// Gets or sets the message preview.
        /// </summary>
        public string MessagePreview
        {
            get => (string)GetValue(MessagePreviewProperty);
            set => SetValue(MessagePreviewProperty, value);
        }

        /// <summary>
        /// Gets the mail priorities.
        /// </summary>
        public List<MailPriority> Priorities
        {
            get
            {
                // Every MailPriority value is offered, in the order Enum.GetValues returns them. A
                // new list is built on each read.
                var values = EnumerableExtras.Cast<MailPriority>(Enum.GetValues(typeof(MailPriority)));
                return values.ToList();
            }
        }

        /// <summary>
        /// Gets or sets the selected priority.
        /// </summary>
        public MailPriority SelectedPriority
        {
            get => (MailPriority)GetValue(SelectedPriorityProperty);
            set => SetValue(SelectedPriorityProperty, value);
        }

        /// <summary>
        /// Gets or sets the email subject
        /// </summary>
        public string Subject
        {
            get => (string)GetValue(SubjectProperty);
            set => SetValue(SubjectProperty, value);
        }

        /// <summary>
        /// Gets the list of tokens
        /// </summary>
        public IEnumerable<ITokenItem> Tokens
        {
            get => (IEnumerable<ITokenItem>)GetValue(TokensProperty);
            set => SetValue(TokensProperty, value);
        }

        /// <summary>
        /// Gets or sets the hosting workspace.
        /// </summary>
        public IWorkspace Workspace { get; set; }

        /// <summary>
        /// Gets or sets the hosting action.
        /// </summary>
        public RoutableAction Action { get; set; }

        /// <summary>
        /// Gets or sets the entity type data for conditional fields selection
        /// </summary>
        public EntityTypeData ConditionalEntityType { get; set; }

        /// <summary>
        /// Gets the current event entity type.
        /// </summary>
        public EntityTypeData SourceEntityType => EmailHelper.GetSourceEntityType(SourceEventType, SourceIdentities?.FirstOrDefault()?.EntityTypeDatas?.FirstOrDefault() ?? new EntityTypeData(EntityType.Unknown));

        /// <summary>
        /// Gets the current event type data
        /// </summary>
        public EventTypeData SourceEventType => SourceIdentities?.FirstOrDefault()?.EventTypeData;

        /// <summary>
        /// Gets the sources identity
        /// </summary>
        public IEnumerable<SourceIdentity> SourceIdentities
        {
            get => m_sourceIdentities;
            set
            {
                // The given sequence is copied into the field, so later changes to the caller's
                // collection are not seen. A null value throws in AddRange after the old
                // identities have already been cleared.
                m_sourceIdentities.Clear();
                m_sourceIdentities.AddRange(value);
            }
        }

        private readonly List<SourceIdentity> m_sourceIdentities = new List<SourceIdentity>();
        private bool m_isUpdating;
        private string m_plainMessage;

        /// <summary>
        /// Mail actionUsage (ex email, sms, etc).
        /// </summary>
        private ActionUsage m_actionUsage;

        /// <summary>
        /// Gets if the email action support fields.
        /// </summary>
        public bool SupportFields { get; private set; }
        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when the action has been modified.
        /// </summary>
        public event EventHandler Modified;

        #endregion Events

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public EmailActionSpecific()
        {
            InitializeComponent();
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Called when the priority property has changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyPriorityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var action = d as EmailActionSpecific;
            action?.OnPriorityChanged();
        }

        /// <summary>
        /// Called when the priority changed
        /// </summary>
        private void OnPriorityChanged()
        {
            // While UpdateAction loads values from an action, changing the priority must not write
            // back to the action or raise Modified.
            if (m_isUpdating)
            {
                return;
            }

            if (Action is EmailAction mailAction)
            {
                mailAction.Priority = SelectedPriority;
                OnModified();
            }
        }

        /// <summary>
        /// Called when the compose mail button is clicked.
        /// </summary>
        /// <param name="sender">The button.</param>
        /// <param name="e">Event arguments.</param>
        private void OnComposeMailClicked(object sender, RoutedEventArgs e)
        {
            var action = Action as EmailAction;
            if (action == null)
            {
                return;
            }

            // The dialog gets the subject from this control, but the message, format and
            // attachments from the action itself.
            using (var dlg = new EmailComposerDlg { Owner = Window.GetWindow(this), Tokens = Tokens, })
            {
                dlg.Initialize(Workspace, m_actionUsage, Subject, action.Message, action.IsMessageHtml, action.ImageAttachments, SourceIdentities, ConditionalEntityType, SupportFields);
                var result = dlg.ShowDialog();
                // ShowDialog returns a nullable bool, so only an explicit true counts as
                // confirmation; closing or cancelling leaves everything as it was.
                if (result != null && result.Value)
                {
                    Subject = dlg.GetSubject();
                    m_plainMessage = dlg.GetPlainMessage();
                    MessagePreview = GetMessagePreview(m_plainMessage);

                    if (action != null)
                    {
                        // Whatever format the message had before, the dialog's result is always
                        // saved as HTML.
                        action.IsMessageHtml = true;
                        action.Message = dlg.GetMessage();
                        action.Subject = Subject;
                        action.Priority = SelectedPriority;
                        action.ImageAttachments = dlg.ImageAttachments.ToList();
                        OnModified();
                    }

                    Validate();
                }
            }
        }

        /// <summary>
        /// Initializes the view.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="action">The action.</param>
        /// <param name="actionUsage">The mail usage.</param>
        /// <param name="sourceIdentities">The event and entity sources</param>        
        /// <param name="conditionalEntityType">The entity type for conditional fields, leave unknown for automatic</param>
        public void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
        {
            Workspace = workspace;
            Action = action;
            m_actionUsage = actionUsage;
            SourceIdentities = sourceIdentities;
            // The source identities must be set before this call, because SourceEventType and
            // SourceEntityType are read from them.
            ConditionalEntityType = EmailHelper.GetConditionalEntityType(SourceEventType, SourceEntityType, conditionalEntityType);            
        }

        public void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage, EventTypeData sourceEventType, EntityTypeData sourceEntityType, EntityTypeData conditionalEntityType)
        {
            Initialize(workspace, action, actionUsage, new[] { new SourceIdentity(sourceEventType, sourceEntityType) }, conditionalEntityType);
        }

        /// <summary>
        /// Updates the action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void UpdateAction(RoutableAction action)
        {
            Action = action;
            // The flag stays set until the end of the method, so setting SelectedPriority below
            // does not count as an edit. An exception before the reset would leave it set.
            m_isUpdating = true;

            if (action is EmailAction mailAction)
            {
                // When the action has no message, the plain text and MessagePreview are cleared.
                m_plainMessage = string.Empty;
                MessagePreview = string.Empty;
                if (string.IsNullOrEmpty(mailAction.Message) == false)
                {
                    FlowDocument document = new FlowDocument();
                    var range = new TextRange(document.ContentStart, document.ContentEnd);
                    // The stored HTML is loaded into a throw-away FlowDocument only to get plain
                    // text for the preview and for validation.
                    EmailTemplateEditorPresenter.ImportAsHtml(range, mailAction.Message);
                    m_plainMessage = range.Text;
                    MessagePreview = GetMessagePreview(m_plainMessage);
                }

                Subject = mailAction.Subject;
                SelectedPriority = mailAction.Priority;
                // SupportFields is set before Validate, which uses it to decide whether the
                // message fields are checked.
                SupportFields = mailAction.SupportFields;
                Validate();
            }

            m_isUpdating = false;
        }

        /// <summary>
        /// Update for a new entity type.
        /// </summary>
        /// <param name="sourceIdentities">The source identities</param>
        /// <param name="conditionalEntityType">Conditional entity type</param>
        /// <remarks>This is needed as tokens support entity name.</remarks>
        public void UpdateSource(IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
        {
            SourceIdentities = sourceIdentities;
            ConditionalEntityType = EmailHelper.GetConditionalEntityType(SourceEventType, SourceEntityType, conditionalEntityType);            
            Validate();
        }

        public void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType)
        {
            UpdateSource(new[] { new SourceIdentity(sourceEventType, sourceEntityType) }, conditionalEntityType);
        }

        /// <summary>
        /// Called when the tokens property has changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnTokensPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EmailActionSpecific).Validate();
        }

        private string GetMessagePreview(string message)
        {
            if (string.IsNullOrEmpty(message))
                return message;

            // Empty lines are dropped, so the preview is the first line with text. If there is
            // more than one line, a localized suffix is added. For "Hi\r\n\r\nBody" the preview is
            // "Hi" plus the suffix.
            var split = message.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length != 0)
            {
                message = split[0];
            }
            if (split.Length > 1)
            {
                message = message + TLanguage.GetString(3441);
            }
            return message;
        }

        private void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        private void Validate()
        {
            if (SupportFields)
            {
                // Tokens take part in validation only for the custom localized e-mail usage; for
                // every other usage, null is passed.
                var tokens = m_actionUsage == ActionUsage.EmailActionCustomWithLocalization ? Tokens : null;
                // The subject and the plain-text message must both pass. Because of &&, the
                // message is not checked once the subject fails.
                IsEmailValid = EmailHelper.Validate(Workspace?.Proxy, Subject, SourceIdentities, ConditionalEntityType, tokens)
                    && EmailHelper.Validate(Workspace?.Proxy, m_plainMessage, SourceIdentities, ConditionalEntityType, tokens);
            }
            else
                IsEmailValid = true;
        }
#endregion Methods
    }
}
