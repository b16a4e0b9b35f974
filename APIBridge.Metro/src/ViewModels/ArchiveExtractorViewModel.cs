/*
 * Lets the user find decoder units, send a text command to each unit over TCP, save each raw reply
 * to its own text file, and add one summary line per unit to a CSV log. A discovery step groups
 * the monitors returned by the service into one selectable row per unit and fills Units. An
 * extract step reads those rows, runs the blocking socket query for each unit on a worker thread,
 * updates the row's last-run fields, and adds a line to the CSV. IsDiscovering and IsExtracting
 * feed IsBusy, so the view can tell when either job is running.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using Microsoft.Win32;

namespace APIBridge.Metro.ViewModels
{
    public class ArchiveExtractorViewModel : ViewModelBase
    {
        private LoggingService? _loggingService;
        private LantedorService? _lantedorService;

        /// <summary>
        /// Both services are looked up on first use and then kept, so the view model can be built
        /// before the app has set them up. The app-level Lantedor service can still be null, which
        /// DiscoverUnitsAsync checks for.
        /// </summary>
        private LoggingService LoggingService => _loggingService ??= LoggingService.Instance;
        private LantedorService LantedorService => _lantedorService ??= App.LantedorService;

        private int _port = 5602;
        public int Port
        {
            get => _port;
            set => SetProperty(ref _port, value);
        }

        private string _commandText = "state all";
        public string CommandText
        {
            get => _commandText;
            set => SetProperty(ref _commandText, value);
        }

        private int _timeoutSeconds = 60;
        public int TimeoutSeconds
        {
            get => _timeoutSeconds;
            set => SetProperty(ref _timeoutSeconds, value);
        }

        private string _csvPath = string.Empty;
        public string CsvPath
        {
            get => _csvPath;
            set => SetProperty(ref _csvPath, value);
        }

        private string _dumpFolder = string.Empty;
        public string DumpFolder
        {
            get => _dumpFolder;
            set => SetProperty(ref _dumpFolder, value);
        }

        private bool _isDiscovering;
        public bool IsDiscovering
        {
            get => _isDiscovering;
            set
            {
                // IsBusy is computed from both flags, so it is raised by hand only when
                // SetProperty reports that a flag really changed.
                if (SetProperty(ref _isDiscovering, value))
                    OnPropertyChanged(nameof(IsBusy));
            }
        }

        private bool _isExtracting;
        public bool IsExtracting
        {
            get => _isExtracting;
            set
            {
                if (SetProperty(ref _isExtracting, value))
                    OnPropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsBusy => IsDiscovering || IsExtracting;

        private string _statusMessage = string.Empty;
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public ObservableCollection<ArchiveUnitRow> Units { get; } = new();

        public RelayCommand DiscoverUnitsCommand { get; }
        public RelayCommand BrowseCsvCommand { get; }
        public RelayCommand ExtractAllCommand { get; }
        public RelayCommand ExtractSelectedCommand { get; }
        public RelayCommand SelectAllCommand { get; }
        public RelayCommand SelectNoneCommand { get; }

        public ArchiveExtractorViewModel()
        {
            // The default output folder is under the user's Personal (Documents) folder. If it
            // cannot be created, the error is ignored here, and ExtractAsync tries to create the
            // folder again before it writes.
            var defaultDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "SelreNo", "ArchiveExtracts");
            try { Directory.CreateDirectory(defaultDir); } catch { /* ignore */ }
            DumpFolder = defaultDir;
            CsvPath = Path.Combine(defaultDir, "archive_extract_log.csv");

            DiscoverUnitsCommand = new RelayCommand(async () => await DiscoverUnitsAsync());
            BrowseCsvCommand = new RelayCommand(BrowseForCsv);
            ExtractAllCommand = new RelayCommand(async () => await ExtractAsync(onlySelected: false));
            ExtractSelectedCommand = new RelayCommand(async () => await ExtractAsync(onlySelected: true));
            SelectAllCommand = new RelayCommand(() => { foreach (var u in Units) u.IsSelected = true; });
            SelectNoneCommand = new RelayCommand(() => { foreach (var u in Units) u.IsSelected = false; });
        }

        private async Task DiscoverUnitsAsync()
        {
            // Units is left as it was when there is no live connection, so rows from an earlier
            // discovery stay on screen.
            if (LantedorService == null || !LantedorService.IsConnected)
            {
                StatusMessage = "Not connected to Security Center";
                return;
            }

            try
            {
                IsDiscovering = true;
                StatusMessage = "Discovering decoder units...";
                Units.Clear();

                var result = await LantedorService.GetAnalogMonitorsAsync();
                if (!result.Success || result.Data == null)
                {
                    StatusMessage = "Failed to load monitors: " + result.Message;
                    return;
                }

                // Monitors that share the same unit Guid, IP and name become one row. For example,
                // four monitors on one unit, three of them with a non-empty connected entity Guid,
                // give MonitorCount 4 and WithCameraCount 3. A null IP or name is turned into an
                // empty string before grouping, so it does not split a group. Units with no IP
                // start unselected because ExtractAsync would drop them anyway. The rows are
                // sorted as text, not by numeric octets.
                var grouped = result.Data
                    .GroupBy(m => new
                    {
                        m.VideoUnitGuid,
                        Ip = m.VideoUnitIpAddress ?? string.Empty,
                        Name = m.VideoUnitName ?? string.Empty,
                    })
                    .Select(g => new ArchiveUnitRow
                    {
                        Unit = new DecoderUnitChoice
                        {
                            VideoUnitGuid = g.Key.VideoUnitGuid,
                            IpAddress = g.Key.Ip,
                            VideoUnitName = g.Key.Name,
                            MonitorCount = g.Count(),
                            WithCameraCount = g.Count(x => x.ConnectedEntityGuid.HasValue && x.ConnectedEntityGuid != Guid.Empty),
                        },
                        IsSelected = !string.IsNullOrWhiteSpace(g.Key.Ip),
                    })
                    .OrderBy(u => u.IpAddress)
                    .ToList();

                foreach (var u in grouped)
                    Units.Add(u);

                var withIp = Units.Count(u => !string.IsNullOrWhiteSpace(u.IpAddress));
                StatusMessage = $"Discovered {Units.Count} unit(s), {withIp} with an IP. Pick units and click Extract.";
                LoggingService.LogInfo($"[ARCHIVE EXTRACT] {StatusMessage}");
            }
            catch (Exception ex)
            {
                StatusMessage = "Discover failed: " + ex.Message;
                LoggingService.LogError($"[ARCHIVE EXTRACT] {StatusMessage}");
            }
            finally
            {
                IsDiscovering = false;
            }
        }

        private void BrowseForCsv()
        {
            // OverwritePrompt is off because ExtractAsync only appends to this file.
            // CheckFileExists is off so that a new file name can be picked.
            var dialog = new SaveFileDialog
            {
                Title = "Choose append-target CSV (existing file is appended, not overwritten)",
                Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*",
                FileName = Path.GetFileName(CsvPath),
                InitialDirectory = Path.GetDirectoryName(CsvPath),
                OverwritePrompt = false,
                CheckFileExists = false,
            };

            if (dialog.ShowDialog() == true)
            {
                CsvPath = dialog.FileName;
                var dir = Path.GetDirectoryName(dialog.FileName);
                // Dump files follow the chosen CSV into its folder. If the name has no directory
                // part, the current dump folder is kept.
                if (!string.IsNullOrEmpty(dir)) DumpFolder = dir;
            }
        }

        private async Task ExtractAsync(bool onlySelected)
        {
            if (Units.Count == 0)
            {
                StatusMessage = "Discover units first.";
                return;
            }

            // Both the "all" and "selected" paths then drop rows without an IP, since QueryUnit
            // needs a host to connect to.
            var targets = onlySelected
                ? Units.Where(u => u.IsSelected).ToList()
                : Units.ToList();

            targets = targets.Where(u => !string.IsNullOrWhiteSpace(u.IpAddress)).ToList();
            if (targets.Count == 0)
            {
                StatusMessage = onlySelected
                    ? "No units selected (with an IP)."
                    : "No discovered units have an IP - cannot query.";
                return;
            }

            if (string.IsNullOrWhiteSpace(CsvPath))
            {
                StatusMessage = "CSV path is empty.";
                return;
            }

            try
            {
                IsExtracting = true;

                // Settings are copied once, so editing the fields during a long run does not
                // change later units in the same batch. A timeout of zero or less is raised to 1
                // second.
                var port = Port;
                var command = CommandText ?? string.Empty;
                var timeoutSec = Math.Max(1, TimeoutSeconds);
                var csvPath = CsvPath;
                var dumpFolder = DumpFolder;

                try { Directory.CreateDirectory(dumpFolder); } catch { /* ignore */ }

                // The header is written only when the file does not exist yet. It is cleared only
                // after an append works, so if the first append fails, the next row tries the
                // header again.
                var writeHeader = !File.Exists(csvPath);
                int ok = 0, fail = 0;

                for (int i = 0; i < targets.Count; i++)
                {
                    var row = targets[i];
                    // This runs on the UI thread, so the status and row fields can be set directly
                    // between awaits.
                    StatusMessage = $"[{i + 1}/{targets.Count}] {row.IpAddress} ({row.UnitName})...";
                    row.LastStatus = "Querying...";
                    row.LastBytes = 0;

                    var startedAt = DateTime.Now;
                    // Colons and slashes are not allowed in Windows file names, so they become
                    // underscores. The file name has the start time to the second, so runs made at
                    // different times do not overwrite each other.
                    var safeIp = row.IpAddress.Replace(':', '_').Replace('/', '_');
                    var dumpFile = Path.Combine(dumpFolder, $"archive_state_{safeIp}_{startedAt:yyyyMMdd_HHmmss}.txt");
                    double durationSec;
                    string status;
                    int bytes = 0;
                    string snippet = string.Empty;
                    string errorText = string.Empty;

                    try
                    {
                        // Running on the UI thread would freeze the window.
                        var (raw, n, snip) = await Task.Run(() => QueryUnit(row.IpAddress, port, command, timeoutSec));
                        bytes = n;
                        snippet = snip;
                        status = "OK";

                        try
                        {
                            // The reply is saved without a BOM. If this save fails, the unit
                            // counts as FAIL, but the byte count and snippet from the reply are
                            // still logged.
                            File.WriteAllText(dumpFile, raw, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));
                        }
                        catch (Exception ex)
                        {
                            errorText = "Write failed: " + ex.Message;
                            status = "FAIL";
                        }
                    }
                    catch (Exception ex)
                    {
                        status = "FAIL";
                        errorText = ex.Message;
                        try
                        {
                            // A failed query still leaves a dump file holding the error text, so
                            // DumpFile in the CSV points to something. A failure while writing
                            // that file is ignored.
                            File.WriteAllText(dumpFile, "ERROR: " + ex.Message,
                                new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));
                        }
                        catch { /* ignore */ }
                    }

                    // The duration covers the query and the dump write, not the CSV append.
                    durationSec = (DateTime.Now - startedAt).TotalSeconds;
                    // This gives, for example, "OK", or "FAIL - " followed by the error message.
                    row.LastStatus = status + (string.IsNullOrEmpty(errorText) ? string.Empty : " - " + errorText);
                    row.LastBytes = bytes;
                    row.LastRunAt = startedAt.ToString("yyyy-MM-dd HH:mm:ss");
                    row.LastDumpFile = dumpFile;

                    try
                    {
                        AppendCsvRow(csvPath, writeHeader, startedAt, row, port, command,
                            status, durationSec, bytes, snippet, dumpFile, errorText);
                        writeHeader = false;
                        // A unit counts as OK only if both the query and its CSV line worked. If
                        // the append throws, the unit counts as a failure even when its status was
                        // OK.
                        if (status == "OK") ok++; else fail++;
                    }
                    catch (Exception ex)
                    {
                        fail++;
                        LoggingService.LogError($"[ARCHIVE EXTRACT] CSV append failed for {row.IpAddress}: {ex.Message}");
                    }
                }

                StatusMessage = $"Done. OK: {ok}, Fail: {fail}. CSV: {csvPath}";
                LoggingService.LogInfo($"[ARCHIVE EXTRACT] {StatusMessage}");
            }
            catch (Exception ex)
            {
                StatusMessage = "Extract batch error: " + ex.Message;
                LoggingService.LogError($"[ARCHIVE EXTRACT] {StatusMessage}");
            }
            finally
            {
                IsExtracting = false;
            }
        }

        /// <summary>
        /// This method blocks, and the caller runs it through Task.Run. It throws when the connect
        /// takes longer than 5 seconds or fails. It returns the whole reply, its length, and a
        /// short single-line snippet.
        /// </summary>
        private static (string raw, int byteCount, string snippet) QueryUnit(
            string ip, int port, string command, int timeoutSeconds)
        {
            using var client = new TcpClient();
            var connectTask = client.ConnectAsync(ip, port);
            // The connect limit is a fixed 5 seconds, separate from timeoutSeconds, which only
            // limits the read phase.
            if (!connectTask.Wait(TimeSpan.FromSeconds(5)))
                throw new TimeoutException($"Connect to {ip}:{port} timed out after 5s");

            using var stream = client.GetStream();
            stream.ReadTimeout = 1000;

            // Any line ending the user typed is removed and exactly one CRLF is added. For
            // example, "state all\n" is sent as "state all\r\n", and a null command sends only
            // "\r\n".
            var commandBytes = Encoding.ASCII.GetBytes((command ?? string.Empty).TrimEnd('\r', '\n') + "\r\n");
            stream.Write(commandBytes, 0, commandBytes.Length);

            var sb = new StringBuilder();
            var buffer = new byte[4096];
            var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);

            // Reading stops only at the deadline, not when the unit stops sending. So each unit
            // takes about timeoutSeconds plus the connect time, even when the reply arrives at
            // once.
            while (DateTime.UtcNow < deadline)
            {
                try
                {
                    // Read is called only when data is already waiting, so it rarely blocks. When
                    // nothing is waiting, the loop sleeps 100 ms between checks.
                    if (stream.DataAvailable)
                    {
                        var read = stream.Read(buffer, 0, buffer.Length);
                        if (read > 0)
                        {
                            // ASCII decoding turns each byte into one character, so raw.Length is
                            // the number of bytes received. Bytes above 127 show up as '?'.
                            var chunk = Encoding.ASCII.GetString(buffer, 0, read);
                            sb.Append(chunk);
                        }
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                catch (IOException)
                {
                    // read timeout - keep polling until the deadline.
                    System.Threading.Thread.Sleep(100);
                }
            }

            var raw = sb.ToString();
            // For example, a reply of 1200 characters gives byteCount 1200 and a snippet of its
            // first 500 characters. CR and LF become spaces so the snippet fits on one CSV line.
            var snippet = raw.Length > 500 ? raw.Substring(0, 500) : raw;
            snippet = snippet.Replace("\r", " ").Replace("\n", " ");
            return (raw, raw.Length, snippet);
        }

        private static void AppendCsvRow(string csvPath, bool writeHeader, DateTime timestamp,
            ArchiveUnitRow row, int port, string command, string status, double durationSec,
            int bytes, string snippet, string dumpFile, string errorText)
        {
            // The file is opened and closed for each row, so the lines written before an error
            // remain on disk. The directory is created again here in case it was removed during
            // the run.
            var dir = Path.GetDirectoryName(csvPath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);

            using var writer = new StreamWriter(csvPath, append: true, encoding: new UTF8Encoding(false));
            if (writeHeader)
                writer.WriteLine("Timestamp,UnitGuid,UnitName,IpAddress,Port,Command,Status,DurationSec,Bytes,DumpFile,Error,ResponseSnippet");

            // The order of these fields must match the header above. A unit with no Guid or no
            // Unit object gets an empty UnitGuid cell.
            writer.WriteLine(string.Join(",",
                Csv(timestamp.ToString("yyyy-MM-dd HH:mm:ss")),
                Csv(row.Unit?.VideoUnitGuid?.ToString() ?? string.Empty),
                Csv(row.UnitName),
                Csv(row.IpAddress),
                Csv(port.ToString()),
                Csv(command),
                Csv(status),
                Csv(durationSec.ToString("F2")),
                Csv(bytes.ToString()),
                Csv(dumpFile),
                Csv(errorText),
                Csv(snippet)
            ));
        }

        /// <summary>
        /// Quotes inside a field are always doubled. The field is wrapped in quotes only if it
        /// holds a comma, quote, CR or LF. For example, a,"b becomes "a,""b", while a plain value
        /// stays as it is. Null and empty values both give an empty cell.
        /// </summary>
        private static string Csv(string? s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            var needsQuote = s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0;
            var escaped = s.Replace("\"", "\"\"");
            return needsQuote ? "\"" + escaped + "\"" : escaped;
        }
    }
}
