using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;

namespace Lantedor.Platform.Windows.Controls.Incidents
{
    /// <summary>
    /// Dialog box that reports a new incident (at a map location when one is given) or edits the title and notes of
    /// an existing one.
    /// </summary>
    public partial class CreateIncidentDlg : WorkspaceWindow
    {
        #region Fields

        private IIncident m_incident;

        #endregion

        #region Constructors

        public CreateIncidentDlg()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the incident must be filled in: the dialog then cannot be cancelled.
        /// </summary>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Gets or sets the map location of a new incident.
        /// </summary>
        public Coordinate? Location { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the dialog to edit an existing incident.
        /// </summary>
        public void Initialize(IWorkspace workspace, IIncident incident)
        {
            Initialize(workspace);
            m_incident = incident;
            m_title.Text = incident.Title;
            m_notes.Text = incident.Notes;
        }

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            m_cancel.IsEnabled = !IsMandatory;
        }

        private void OnTitleChanged(object sender, RoutedEventArgs e)
        {
            m_ok.IsEnabled = !string.IsNullOrWhiteSpace(m_title.Text);
        }

        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            if (m_incident == null)
            {
                m_incident = Proxy.IncidentManager.CreateIncident(m_title.Text, m_notes.Text, Location);
            }
            else
            {
                m_incident.Title = m_title.Text;
                m_incident.Notes = m_notes.Text;
                Proxy.IncidentManager.UpdateIncident(m_incident);
            }
            DialogResult = true;
            Close();
        }

        #endregion
    }
}
