/*
 * Shows one console log in a modal popup that binds to itself and leaves navigation to its owner:
 * the next, previous, hide and close handlers only raise events, and the owner is expected to
 * reassign CurrentDisplayLog, whose setter notifies the bindings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

// ReSharper disable InconsistentNaming

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// Interaction logic for LogDetailsPopup.xaml
    /// </summary>
    public partial class LogDetailsPopup : ModalPopup , INotifyPropertyChanged
    {
        /// <summary>
        /// The setter raises PropertyChanged every time, even when the same log is assigned again,
        /// so bound views re-read it.
        /// </summary>
        public ViewableConsoleLog CurrentDisplayLog {
            get => m_currentDisplayLog;
            set {
                m_currentDisplayLog = value;
                OnPropertyChanged("CurrentDisplayLog");
            }
        }

        private ViewableConsoleLog m_currentDisplayLog;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler ModalIsClosing;
        public event EventHandler ConsoleLogViewRefresh;
        public event EventHandler NextConsoleLog;
        public event EventHandler PreviousConsoleLog;

        void OnHideThisLogger(object sender, EventArgs args)
        {
            // The log is flagged before the refresh event, so refresh handlers already see it as
            // hidden.
            CurrentDisplayLog.HideLogger = true;
            ConsoleLogViewRefresh?.Invoke(this, args);
        }

        private void OnNextLogger(object sender, EventArgs args)
        {
            NextConsoleLog?.Invoke(this, args);
        }

        private void OnPreviousLogger(object sender, EventArgs args)
        {
            PreviousConsoleLog?.Invoke(this, args);
        }

        private void OnPropertyChanged(string name = nameof(CurrentDisplayLog))
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected override void OnClose()
        {
            // Raised before the base close logic runs; the event args are null, so handlers must
            // not use them.
            ModalIsClosing?.Invoke(this, null);

            base.OnClose();
        }

        public LogDetailsPopup(UIElement owner, IWorkspace workspace, ViewableConsoleLog viewableConsoleLog)
        {
            CurrentDisplayLog = viewableConsoleLog;
            InitializeComponent();
            Initialize(workspace);
            Owner = owner;
            // Bindings resolve against this popup itself.
            DataContext = this;
        }
    }
}
