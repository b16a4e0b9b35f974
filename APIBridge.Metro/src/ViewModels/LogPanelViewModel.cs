using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Windows;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// ViewModel for the log panel
    /// </summary>
    public class LogPanelViewModel : ViewModelBase
    {
        private readonly LoggingService _loggingService;
        private int _messageCount;
        private string _formattedLogs = string.Empty;

        /// <summary>
        /// Gets the observable collection of log messages
        /// </summary>
        public ObservableCollection<LogMessage> Messages => _loggingService.Messages;

        /// <summary>
        /// Gets or sets the message count
        /// </summary>
        public int MessageCount
        {
            get => _messageCount;
            set => SetProperty(ref _messageCount, value);
        }

        /// <summary>
        /// Gets or sets the formatted logs string
        /// </summary>
        public string FormattedLogs
        {
            get => _formattedLogs;
            set => SetProperty(ref _formattedLogs, value);
        }

        /// <summary>
        /// Command to clear all logs
        /// </summary>
        public RelayCommand ClearCommand { get; }

        /// <summary>
        /// Command to copy all logs to clipboard
        /// </summary>
        public RelayCommand CopyAllCommand { get; }

        /// <summary>
        /// Command to save logs to file
        /// </summary>
        public RelayCommand SaveToFileCommand { get; }

        /// <summary>
        /// Initializes a new instance of LogPanelViewModel
        /// </summary>
        public LogPanelViewModel()
        {
            // Always uses the singleton, so this panel shows the same Messages collection other
            // view models write to.
            _loggingService = LoggingService.Instance;

            // Initialize commands
            ClearCommand = new RelayCommand(Clear);
            CopyAllCommand = new RelayCommand(async () => await CopyAll());
            SaveToFileCommand = new RelayCommand(async () => await SaveToFile());

            // Subscribe to collection changes
            Messages.CollectionChanged += OnMessagesCollectionChanged;

            // Initial update
            MessageCount = Messages.Count;
            UpdateFormattedLogs();
        }

        /// <summary>
        /// Rebuilds the whole text on every add or remove, so cost grows with log length, for
        /// example 1000 messages means 1000 lines reformatted per new entry.
        /// </summary>
        private void OnMessagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MessageCount = Messages.Count;
            UpdateFormattedLogs();
        }

        /// <summary>
        /// Updates the formatted logs string from all messages
        /// </summary>
        private void UpdateFormattedLogs()
        {
            var sb = new StringBuilder();
            foreach (var message in Messages)
            {
                // Example line: "[2024-01-31 14:05:09] [Error] Connection lost". HH gives 24-hour
                // time.
                sb.AppendLine($"[{message.Timestamp:yyyy-MM-dd HH:mm:ss}] [{message.Level}] {message.Message}");
            }
            FormattedLogs = sb.ToString();
        }

        /// <summary>
        /// Clears all log messages
        /// </summary>
        private void Clear()
        {
            _loggingService.Clear();
        }

        /// <summary>
        /// Copies all log messages to clipboard
        /// </summary>
        private async System.Threading.Tasks.Task CopyAll()
        {
            try
            {
                if (!string.IsNullOrEmpty(FormattedLogs))
                {
                    // Clipboard access must run on the UI thread; Invoke blocks until the copy is
                    // done.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Clipboard.SetText(FormattedLogs);
                    });
                    // Logging this success adds a message, which rebuilds FormattedLogs, so the
                    // new line is not in what was just copied.
                    _loggingService.LogSuccess("All logs copied to clipboard");
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"Failed to copy logs: {ex.Message}");
            }
        }

        /// <summary>
        /// Saves all log messages to a file
        /// </summary>
        private async System.Threading.Tasks.Task SaveToFile()
        {
            try
            {
                var logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "APIBridge_Logs");
                Directory.CreateDirectory(logDir);

                // Seconds resolution in the name; two saves in the same second write to the same
                // file and the later one overwrites.
                var fileName = $"APIBridge_Log_{DateTime.Now:yyyyMMdd_HHmmss}.txt";
                var filePath = Path.Combine(logDir, fileName);

                File.WriteAllText(filePath, FormattedLogs);
                _loggingService.LogSuccess($"Logs saved to: {filePath}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"Failed to save logs: {ex.Message}");
            }
        }

        /// <summary>
        /// Adds a log message with the specified level
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="level">Log level</param>
        public void LogMessage(string message, string level)
        {
            // Case-insensitive match; any unknown level falls back to Info. A null level throws
            // here.
            switch (level.ToLower())
            {
                case "error":
                    _loggingService.LogError(message);
                    break;
                case "success":
                    _loggingService.LogSuccess(message);
                    break;
                case "warning":
                    _loggingService.LogWarning(message);
                    break;
                case "debug":
                    _loggingService.LogDebug(message);
                    break;
                default:
                    _loggingService.LogInfo(message);
                    break;
            }
        }
    }
}
