using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Windows.Controls.CustomFields.Editor;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.CustomFields
{
    /// <summary>
    /// Interaction logic for CustomFieldsFilterDlg.xaml
    /// </summary>
    public partial class CustomFieldsFilterDlg : WorkspaceWindow
    {
        #region Dependency Properties

        /// <summary>
        /// Identify the DependencyProperty: CustomFieldsModel
        /// </summary>
        public static readonly DependencyProperty CustomFieldsModelProperty =
                DependencyProperty.Register("CustomFieldsModel", typeof(CustomFieldsModel), typeof(CustomFieldsFilterDlg),
                new PropertyMetadata(OnCustomFieldsModelPropertyChanged));

        /// <summary>
        /// Identify the DependencyProperty: IsReadOnly
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
                DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CustomFieldsFilterDlg), new PropertyMetadata(false));

        /// <summary>
        /// Identify the DependencyProperty: ShowWarningMessage
        /// </summary>
        public static readonly DependencyProperty ShowWarningMessageProperty =
                DependencyProperty.Register("ShowWarningMessage", typeof(bool), typeof(CustomFieldsFilterDlg), new PropertyMetadata(false));

        #endregion Dependency Properties

        #region Fields

        private EntityTypeData m_entityType;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomFieldsFilterDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Class destructor.
        /// </summary>
        ~CustomFieldsFilterDlg()
        {
            // The finalizer detaches the handler before disposing the presenter so that the
            // presenter no longer holds a reference back to this dialog. When Initialize was never
            // called, Presenter is null and only Dispose(false) runs.
            if (Presenter != null)
            {
                UnsucribePresenter();
                Presenter?.Dispose();
                Presenter = null;
            }
            Dispose(false);
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the criteria.
        /// </summary>
        public CustomFieldCriteria Criteria
        {
            get
            {
                // The dialog keeps no copy of its own. Reads and writes pass straight through to
                // the list control, so the criteria it returns are whatever the control holds at
                // that moment.
                return m_customFieldsList.Criteria;
            }
            set
            {
                m_customFieldsList.Criteria = value;
            }
        }

        /// <summary>
        /// Gets or sets Custom Fields Model to display all the custom fields
        /// </summary>
        public CustomFieldsModel CustomFieldsModel
        {
            get { return (CustomFieldsModel)GetValue(CustomFieldsModelProperty); }
            set { SetValue(CustomFieldsModelProperty, value); }
        }

        /// <summary>
        /// Gets Display Values.
        /// </summary>
        public IDictionary<string, string> DisplayValues
        {
            get
            {
                return m_customFieldsList.DisplayValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display a warning message for refresh
        /// when Custom Fields is done.
        /// </summary>
        public bool ShowWarningMessage
        {
            get { return (bool)GetValue(ShowWarningMessageProperty); }
            set { SetValue(ShowWarningMessageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom fields presenter.
        /// </summary>
        private CustomFieldsPresenter Presenter { get; set; }

        #endregion Public Properties

        #region Event Handlers

        /// <summary>
        /// Reacts on a change of the CustomFieldsModel property
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnCustomFieldsModelPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is CustomFieldsFilterDlg ctrl)
            {
                ctrl.OnCustomFieldsModelChanged();
            }
        }

        /// <summary>
        /// Cancels the changes and closes the dialog
        /// </summary>
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes the call return
            // false.
            DialogResult = false;
        }

        /// <summary>
        /// Accepts the filter and closes the dialog
        /// </summary>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Returning true tells the caller to read Criteria and DisplayValues.
            DialogResult = true;
        }

        /// <summary>
        /// Called when [custom fields model changed].
        /// </summary>
        private void OnCustomFieldsModelChanged()
        {
            // Nothing happens until Initialize has created the presenter. A model assigned before
            // that point is not pushed to the presenter at that later moment.
            Presenter?.SetModel(CustomFieldsModel);
        }

        /// <summary>
        /// Called when [proxy invalidate custom fields].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnProxyInvalidateCustomFields(object sender, EventArgs e)
        {
            Action updateCustomFields = () =>
            {
                // Reloads from the current CustomFieldsModel, which is read when the queued action
                // runs, not when the event fired. It is dereferenced without a null check, so a
                // model must be set before an invalidation arrives.
                CustomFieldsModel.LoadCustomFieldList();
                // The refresh warning appears only when ShowWarningMessage is true, and it comes
                // after the list has already been reloaded.
                if (ShowWarningMessage)
                {
                    EmoMessageBox.Show(TLanguage.GetString(TKeys.RefreshWarning),
                                       string.Empty,
                                       TLanguage.GetString(TKeys.Yes),
                                       EmoMessageBoxImage.Information);
                }
            };
            // The presenter can raise the invalidation event off the UI thread; marshalling to the
            // dispatcher lets the reload and message box touch the model and window. BeginInvoke
            // queues the work, so the handler returns before the reload runs.
            Dispatcher.BeginInvoke(updateCustomFields);
        }

        #endregion Event Handlers

        #region Public Methods

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityType type)
        {
            // This converts the plain enum into EntityTypeData and hands it to the overload that
            // does the work.
            Initialize(workspace, new EntityTypeData(type));
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityTypeData type)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            // The presenter is built from workspace.Proxy, so a null proxy is rejected before any
            // state is changed.
            Guard.ArgumentNotNull(workspace.Proxy, nameof(workspace.Proxy));
            base.Initialize(workspace);
            m_entityType = type;

            // A fresh presenter is created on every call to Initialize, but SubscribePresenter
            // only attaches a handler to it. A presenter from an earlier call is neither
            // unsubscribed nor disposed here.
            Presenter = new CustomFieldsPresenter(workspace.Proxy, true);
            SubscribePresenter();

            // The list control gets the same workspace and entity type, and it owns the criteria
            // and display values that the dialog exposes.
            m_customFieldsList.Initialize(workspace, type);
        }

        /// <summary>
        /// Subscribe the presenter events
        /// </summary>
        private void SubscribePresenter()
        {
            if (Presenter != null)
            {
                Presenter.ProxyInvalidateCustomFields += OnProxyInvalidateCustomFields;
            }
        }

        /// <summary>
        /// Unsucribe the presenter events
        /// </summary>
        private void UnsucribePresenter()
        {
            if (Presenter != null)
            {
                Presenter.ProxyInvalidateCustomFields -= OnProxyInvalidateCustomFields;
            }
        }

        #endregion Public Methods
    }
}
