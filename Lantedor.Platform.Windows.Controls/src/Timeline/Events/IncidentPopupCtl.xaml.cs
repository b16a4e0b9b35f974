/*
 * Shows the hover popup for a timeline incident: a message line, a bracketed local time and an
 * edit button. Initialize stores the workspace and event, picks the button icon and fills the
 * text. Update must not run before Initialize, because it reads the stored event. IncidentEvent
 * calls Update again whenever it reuses this popup. Clicking edit opens a modal incident dialog,
 * then copies the incident back into the event and refreshes the text.
 */
using System;
using System.Globalization;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Incidents;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>Interaction logic for IncidentPopupCtl.xaml</summary>
    public partial class IncidentPopupCtl
    {
        #region Fields

        private IWorkspace m_workspace;
        private IncidentEvent m_event;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the playback event for this control.
        /// </summary>
        public IncidentEvent Event { get; private set; }

        #region Dependancy Properties

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public string Timestamp
        {
            get => (string)GetValue(TimestampProperty);
            set => SetValue(TimestampProperty, value);
        }

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(IncidentPopupCtl));

        public static readonly DependencyProperty TimestampProperty =
            DependencyProperty.Register("Timestamp", typeof(string), typeof(IncidentPopupCtl));

        #endregion

        #endregion

        #region Constructors And Destructors

        /// <summary>Initializes a new instance of the <see cref="IncidentPopupCtl" /> class.</summary>
        public IncidentPopupCtl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>  Initializes the specified workspace.</summary>
        /// <param name="workspace">        The workspace.</param>
        /// <param name="playbackEvent">      The play back event.</param>
        public void Initialize(IWorkspace workspace, IncidentEvent playbackEvent)
        {
            m_workspace = workspace;
            m_event = playbackEvent;

            // Comparing with true makes a null workspace or null privileges count as no privilege,
            // so the view icon is shown.
            m_buttonEdit.Icon = workspace?.Privileges?.HasPrivilege(Privilege.ModifyIncidents) == true ? LargeImage.svg_action_edit_Blue : LargeImage.svg_action_viewIncident_Blue;

            Update();
        }

        public void Update()
        {
            // The stored time is converted to local time before formatting, and the result is
            // wrapped in parentheses below.
            DateTime time = m_event.EventTime.ToLocalTime();
            string timeStr = time.ToShortTimeStringEx(CultureInfo.CurrentCulture);

            string message = m_event.Title;
            if (string.IsNullOrEmpty(message))
            {
                // Notes are used only when the title is null or empty. Trailing carriage returns
                // and line feeds are trimmed, so "Door open\r\n" becomes "Door open".
                message = m_event.Notes.TrimEnd(Environment.NewLine.ToCharArray());
            }

            Message = message;
            Timestamp = $"({timeStr})";
        }

        private void OnButtonEditClick(object sender, RoutedEventArgs e)
        {
            // If any link in this chain is null, or no incident matches the id, the click does
            // nothing.
            var incident = m_workspace?.Proxy?.IncidentManager?.GetIncident(m_event.Id);
            if (incident != null)
            {
                using (var dlg = new CreateIncidentDlg())
                {
                    dlg.Owner = m_workspace.ActiveMonitor.Window;
                    dlg.ShowInTaskbar = false;
                    dlg.IsMandatory = false;
                    dlg.Initialize(m_workspace, incident);
                    // This forces the popup closed before the modal dialog blocks.
                    m_event.ClosePopup();
                    dlg.ShowDialog();
                }
                // Copies the incident's id, time, title and notes into the event, so the Update
                // call that follows shows them.
                m_event.Update(incident);
                Update();
            }
        }

        #endregion
    }
}
