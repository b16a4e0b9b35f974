/*
 * A WPF user control that hosts a custom fields panel and ties it to a presenter built from a
 * workspace's proxy. Initialize creates the presenter, initializes the panel and subscribes to the
 * presenter's invalidation event. Until then, CustomFieldsModel changes are dropped because
 * Presenter is null, and Initialize itself never passes the current model to the presenter. When
 * the presenter signals invalidation, the model reloads its field list on the dispatcher and may
 * show a warning. Dispose unsubscribes from and disposes the presenter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using Lantedor.Platform.Windows.Controls.CustomFields;

using Lantedor.Sentinel.Resources;

using Lantedor.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;


namespace Lantedor.Platform.Windows.Controls.CustomFields.Editor
{
    public partial class CustomFieldsEditorView : UserControl, IDisposable
    {
        /// <summary>
        /// Each value change goes through OnCustomFieldsModelPropertyChanged and reaches the
        /// presenter only after Initialize has run.
        /// </summary>
        public static readonly DependencyProperty CustomFieldsModelProperty =
            DependencyProperty.Register(
                nameof(CustomFieldsModel),
                typeof(CustomFieldsModel),
                typeof(CustomFieldsEditorView),
                new
                    PropertyMetadata(OnCustomFieldsModelPropertyChanged));

        public CustomFieldsModel CustomFieldsModel
        {
            get => (CustomFieldsModel)GetValue(CustomFieldsModelProperty);
            set => SetValue(CustomFieldsModelProperty, value);
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                nameof(IsReadOnly),
                typeof(bool),
                typeof(CustomFieldsEditorView),
                new PropertyMetadata(false));

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public static readonly DependencyProperty ShowWarningMessageProperty =
            DependencyProperty.Register(
                nameof(ShowWarningMessage),
                typeof(bool),
                typeof(CustomFieldsEditorView),
                new PropertyMetadata(false));

        public bool ShowWarningMessage
        {
            get => (bool)GetValue(ShowWarningMessageProperty);
            set => SetValue(ShowWarningMessageProperty, value);
        }

        private CustomFieldsPresenter Presenter { get; set; }

        public CustomFieldsEditorView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer (disposing false), nothing is released, because the
        /// presenter and panel are managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Presenter != null)
                {
                    // Unsubscribing before disposal means the presenter no longer holds a
                    // reference to this view or calls back into it.
                    UnsucribePresenter();
                    Presenter.Dispose();
                    Presenter = null;
                }

                m_customFieldsPanel = null;
            }
        }

        ~CustomFieldsEditorView()
        {
            Dispose(false);
        }

        #region Event handlers

        /// <summary>
        /// DependencyProperty metadata needs a static callback, so the sender is cast back to the
        /// view instance.
        /// </summary>
        private static void OnCustomFieldsModelPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is CustomFieldsEditorView view)
            {
                view.OnCustomFieldsModelChanged();
            }
        }

        private void OnCustomFieldsModelChanged()
        {
            Presenter?.SetModel(CustomFieldsModel);
        }

        /// <summary>
        /// BeginInvoke queues the work on this control's dispatcher and returns at once. The null
        /// check therefore runs when the action executes, not when the event is raised.
        /// </summary>
        private void OnProxyInvalidateCustomFields(object sender, EventArgs e)
        {
            Action action = () =>
            {
                if (CustomFieldsModel != null)
                {
                    CustomFieldsModel.LoadCustomFieldList();
                    // The warning appears only after a reload, and only when the model was
                    // non-null at that point.
                    if (ShowWarningMessage)
                        EmoMessageBox.Show(TLanguage.GetString(322), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                }
            };
            Dispatcher.BeginInvoke(action);
        }

        #endregion

        public void Initialize(IWorkspace workspace)
        {
            // Uses true for updateOnRollback.
            Initialize(workspace, true);
        }

        public void Initialize(IWorkspace workspace, bool updateOnRollback)
        {
            // A null workspace throws here, before Presenter or the panel is touched.
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Presenter = new CustomFieldsPresenter(workspace.Proxy, updateOnRollback);
            m_customFieldsPanel.Initialize(workspace);

            // Subscribing last means the handler is attached only after the presenter and panel
            // are both set up.
            SubscribePresenter();
        }

        private void SubscribePresenter()
        {
            if (Presenter != null)
            {
                Presenter.ProxyInvalidateCustomFields += OnProxyInvalidateCustomFields;
            }
        }

        private void UnsucribePresenter()
        {
            if (Presenter != null)
            {
                Presenter.ProxyInvalidateCustomFields -= OnProxyInvalidateCustomFields;
            }
        }
    }
}
