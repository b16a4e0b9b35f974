using System;
using System.Windows;
using Lantedor.Workspace;
using Lantedor.Workspace.Pages;

namespace Lantedor.Platform.Windows.Controls.Windows
{
    /// <summary>
    /// TaskWindow is a window containing a page.
    /// </summary>
    public partial class TaskWindow : WorkspaceWindow
    {
        #region ActivePage dependency property

        /// <summary>
        /// Page to show inside the window.
        /// </summary>
        public static readonly DependencyProperty ActivePageProperty = DependencyProperty.Register("ActivePage",
            typeof(IPage), typeof(TaskWindow), new PropertyMetadata(null, OnPropertyActivePageChanged));

        /// <summary>
        /// Page to show inside the window.
        /// </summary>
        public IPage ActivePage
        {
            get { return (IPage)GetValue(ActivePageProperty); }
            set { SetValue(ActivePageProperty, value); }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of the TaskWindow
        /// </summary>
        public TaskWindow()
        {
            // The window binds to itself, so XAML bindings inside it resolve against ActivePage
            // and the other window properties. Setting it before InitializeComponent means
            // bindings created during load already see this context.
            DataContext = this;
            InitializeComponent();
        }

        /// <summary>
        /// Dispose this object.
        /// </summary>
        /// <param name="disposing">Method is called from Dispose or Finalizer</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the property raises the change callback, which disposes the page that
                // was shown. Disposing the window therefore also disposes its page without a
                // separate call.
                ActivePage = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the active page is changed.
        /// </summary>
        /// <param name="d">TaskWindow for which the active page changed.</param>
        /// <param name="e">Event arguments describing the change.</param>
        private static void OnPropertyActivePageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TaskWindow window = d as TaskWindow;
            if (window != null)
            {
                // Only the previous page is passed on. The new page needs no handling here because
                // the binding displays it.
                window.OnActivePageChanged(e.OldValue as IPage);
            }
        }

        /// <summary>
        /// Called when the active page is changed.
        /// </summary>
        /// <param name="oldPage">Old page</param>
        private void OnActivePageChanged(IPage oldPage)
        {
            //No sub page.
            if (oldPage == null)
            {
                // A null old value happens on the first assignment, when there is nothing to clean
                // up.
                return;
            }

            //Clean the old workspace page.
            try
            {
                (oldPage as IDisposable).Dispose();
            }
            catch
            {
            }
        }
    }
}
