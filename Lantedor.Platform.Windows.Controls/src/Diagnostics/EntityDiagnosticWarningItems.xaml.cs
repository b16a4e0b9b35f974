/*
 * Turns the assigned EntityDiagnostic presenter into a view of its Logs that shows only error and
 * warning entries, exposed as DiagnosticErrors for binding. Setting Presenter runs the static
 * change callback, which passes to the instance handler; that handler builds a fresh filtered
 * view, or clears it when the presenter is null. Entity link clicks are raised again with this
 * control as sender.
 */
namespace Lantedor.Platform.Windows.Controls.Diagnostics
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Routables.Actions.Diagnostic;

    /// <summary>
    /// Interaction logic for EntityDiagnosticWarningItems.xaml
    /// </summary>
    public partial class EntityDiagnosticWarningItems : UserControl
    {
        /// <summary>
        /// The DiagnosticErrors DependencyProperty
        /// </summary>
        public static readonly DependencyProperty DiagnosticErrorsProperty =
            DependencyProperty.Register("DiagnosticErrors", typeof(ICollectionView), typeof(EntityDiagnosticWarningItems));

        /// <summary>
        /// The Presenter DependencyProperty
        /// </summary>
        public static readonly DependencyProperty PresenterProperty =
            DependencyProperty.Register("Presenter", typeof(EntityDiagnostic), typeof(EntityDiagnosticWarningItems), new UIPropertyMetadata(null, OnPresenterPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDiagnosticWarningItems"/> class.
        /// </summary>
        public EntityDiagnosticWarningItems()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Occurs when the entity link button is clicked.
        /// </summary>
        public event EventHandler<EventArgs<Guid>> EntityLinkButtonClicked;

        /// <summary>
        /// Gets the list of log items filtered to warnings and errors
        /// </summary>
        public ICollectionView DiagnosticErrors
        {
            get { return (ICollectionView)GetValue(DiagnosticErrorsProperty); }
            // Private, so only the presenter handler replaces the view; outside code can only read
            // or bind it.
            private set { SetValue(DiagnosticErrorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Presenter.
        /// </summary>
        public EntityDiagnostic Presenter
        {
            get { return (EntityDiagnostic)GetValue(PresenterProperty); }
            set { SetValue(PresenterProperty, value); }
        }

        private static void OnPresenterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the cast recovers the instance; any other object type is
            // ignored.
            var ctrl = d as EntityDiagnosticWarningItems;

            if (ctrl != null)
            {
                ctrl.OnPresenterPropertyChanged(e);
            }
        }

        private void OnEntityLinkButtonClicked(object sender, EventArgs<Guid> e)
        {
            // With no subscribers the click is dropped; otherwise the same Guid arguments are
            // passed on.
            if (this.EntityLinkButtonClicked != null)
            {
                this.EntityLinkButtonClicked(this, e);
            }
        }

        private void OnPresenterPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Presenter != null)
            {
                // A new view is built on every presenter change, so sorting or the current item
                // from the old view is not kept.
                var viewSource = new ListCollectionView(this.Presenter.Logs)
                {
                    Filter = ShowWarningsAndErrorsFilter
                };

                this.DiagnosticErrors = viewSource;
            }
            else
            {
                // Clearing the view keeps bindings from showing logs of a presenter that is gone.
                this.DiagnosticErrors = null;
            }
        }

        private bool ShowWarningsAndErrorsFilter(object obj)
        {
            var log = obj as DiagnosticLogItem;
            if (log == null)
            {
                // Objects that are not DiagnosticLogItem instances are hidden.
                return false;
            }

            // Any other Result value is hidden.
            return (log.Result == Result.Error || log.Result == Result.Warning);
        }
    }
}
