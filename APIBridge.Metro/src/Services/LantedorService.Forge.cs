using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Members of the service that its other parts call and no file held: disposal, the streaming
    /// checkpoint of an export, the progress-file writer, the Forge XML writer (the nested decoder and
    /// camera layout of EntityManipulationConsole's DataLister) and small parsing helpers.
    /// </summary>
    public partial class LantedorService
    {
        /// <summary>
        /// Logs off and releases the SDK session once; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            try { _sdk?.LogOff(); } catch { /* best effort */ }
            _sdk?.Dispose();
            _sdk = null;
            _isConnected = false;
        }

        /// <summary>
        /// What an export in progress wants from the SDK reads: the devices it already holds (to skip),
        /// an optional camera restriction, and callbacks for each device collected and for progress.
        /// </summary>
        public class StreamingCheckpoint
        {
            public HashSet<Guid> AlreadyCollectedCameraGuids { get; set; } = new HashSet<Guid>();
            public HashSet<Guid> AlreadyCollectedMonitorGuids { get; set; } = new HashSet<Guid>();
            /// <summary>When non-empty, only these cameras are collected.</summary>
            public HashSet<Guid> OnlyCameraGuids { get; set; }
            public Action<Camera> OnCameraCollected { get; set; }
            public Action<AnalogMonitor> OnMonitorCollected { get; set; }
            /// <summary>Done count, total and a status text.</summary>
            public Action<int, int, string> OnProgress { get; set; }
        }

        /// <summary>Completed files of unscoped runs: LantedorForge_completed_yyyyMMdd_HHmmss.jsonl.</summary>
        private static readonly Regex UnscopedCompletedFileRegex =
            new Regex(@"^LantedorForge_completed_\d{8}_\d{6}\.jsonl$", RegexOptions.IgnoreCase);

        /// <summary>Appends one collected camera to the progress file, as a CAM line.</summary>
        private static void SaveProgressLine(string path, Camera camera) =>
            File.AppendAllText(path, SerializeCameraLine(camera) + Environment.NewLine);

        /// <summary>Appends one collected monitor to the progress file, as a MON line.</summary>
        private static void SaveProgressLine(string path, AnalogMonitor monitor) =>
            File.AppendAllText(path, SerializeMonitorLine(monitor) + Environment.NewLine);

        /// <summary>The row's value of the column as T; the default of T when the column is missing, null or not convertible.</summary>
        private static T GetColumnValue<T>(System.Data.DataRow row, string column)
        {
            try
            {
                if (row == null || !row.Table.Columns.Contains(column) || row.IsNull(column))
                    return default(T);
                return (T)Convert.ChangeType(row[column], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>True when the JSONL line has the field (given as its key up to the opening quote) with an empty value, or lacks it.</summary>
        private static bool LineHasEmpty(string line, string keyWithOpeningQuote)
        {
            int at = line.IndexOf(keyWithOpeningQuote, StringComparison.Ordinal);
            return at < 0 || (at + keyWithOpeningQuote.Length < line.Length && line[at + keyWithOpeningQuote.Length] == '"');
        }

        /// <summary>True when the monitor's unit has the archiver IP address of the filter.</summary>
        private static bool MatchesArchiverIpFilter(AnalogMonitor monitor, string ipFilter) =>
            string.Equals((monitor?.VideoUnitIpAddress ?? "").Trim(), ipFilter.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The camera name a monitor name carries: without a leading "VD -", a trailing "- WFnnn-port" and
        /// an "- Analog Monitor - n" part. "VD - Lobby Cam - WF101-5001" gives "Lobby Cam".
        /// </summary>
        private static string StripMonitorDecorationsForLookup(string monitorName)
        {
            string name = monitorName ?? "";
            name = Regex.Replace(name, @"^VD\s*[-–]\s*", "", RegexOptions.IgnoreCase);
            name = Regex.Replace(name, @"\s*[-–]\s*WF\d{3}[-–]?\d*$", "", RegexOptions.IgnoreCase);
            name = Regex.Replace(name, @"[-–]\s*Analog\s*Monitor\s*[-–]\s*\d+", "", RegexOptions.IgnoreCase);
            return name.Trim();
        }

        /// <summary>The camera's kind flags (PTZ, fisheye, sequence, DVR input, ghost, subtype) for its dump line.</summary>
        private static CameraKindFlags ExtractCameraKindFlags(Lantedor.Sdk.Entities.Camera camera, Guid cameraGuid)
        {
            var flags = new CameraKindFlags();
            flags.Add("isSequence", () => camera.IsSequence);
            flags.Add("isDVRInput", () => camera.IsDVRInput);
            flags.Add("isGhostCamera", () => camera.IsGhostCamera);
            flags.Add("isPrivacyProtected", () => camera.IsPrivacyProtected);
            flags.AddText("cameraSubType", () => camera.CameraSubType.ToString());
            return flags;
        }

        /// <summary>Named values written into a camera's JSONL record, each as "key":value followed by a comma.</summary>
        private class CameraKindFlags
        {
            private readonly List<string> _pairs = new List<string>();

            public void Add(string key, Func<bool> read)
            {
                bool value;
                try { value = read(); } catch { value = false; }
                _pairs.Add($"\"{key}\":{(value ? "true" : "false")}");
            }

            public void AddText(string key, Func<string> read)
            {
                string value;
                try { value = read() ?? ""; } catch { value = ""; }
                _pairs.Add($"\"{key}\":{JsonEscape(value)}");
            }

            public void Append(StringBuilder sb)
            {
                foreach (var pair in _pairs)
                    sb.Append(pair).Append(',');
            }
        }

        /// <summary>
        /// Escapes a string for safe inclusion as XML element text content.
        /// Replaces &amp;, &lt;, &gt; with their XML entity equivalents.
        /// </summary>
        private static string XmlEsc(object o)
        {
            // A null input and an empty ToString() result both give an empty string, so callers
            // can pass optional fields directly.
            if (o == null) return "";
            string s = o.ToString();
            if (string.IsNullOrEmpty(s)) return "";
            // The ampersand is replaced first so the entities added for the other characters are
            // not escaped a second time. For example, "a<b&c" becomes "a&lt;b&amp;c", not
            // "a&amp;lt;b&amp;amp;c".
            if (s.IndexOfAny(new[] { '&', '<', '>' }) < 0) return s; // fast path
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
        /// <summary>
        /// Escapes a string for safe use as an XML attribute value.
        /// Replaces &amp;, &lt;, &gt;, &quot; with XML entity equivalents.
        /// </summary>
        private static string XmlAttr(object o)
        {
            if (o == null) return "";
            string s = o.ToString();
            if (string.IsNullOrEmpty(s)) return "";
            // This scans for the same characters that the Replace chain below handles, so a string
            // that needs no escaping is returned unchanged.
            if (s.IndexOfAny(new[] { '&', '<', '>', '"' }) < 0) return s; // fast path
            // The ampersand is replaced first here too, so no entity introduced by a later Replace
            // gets escaped again.
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
        /// <summary>
        /// Escapes a string for safe inclusion inside a CDATA section.
        /// Splits any occurrence of "]]>" so the CDATA section cannot be terminated early.
        /// </summary>
        private static string Cdata(object o)
        {
            if (o == null) return "";
            string s = o.ToString();
            if (string.IsNullOrEmpty(s)) return "";
            // Each "]]>" closes the current section after "]]" and opens a new one holding ">". A
            // reader joins the adjacent sections back into the original text. For example, "x]]>y"
            // becomes "x]]]]><![CDATA[>y".
            if (s.IndexOf("]]>", StringComparison.Ordinal) >= 0) s = s.Replace("]]>", "]]]]><![CDATA[>");
            return s;
        }

        /// <summary>
        /// Writes the Forge XML: decoders grouped by unit IP and command port, each with its connected
        /// camera nested (the layout of EntityManipulationConsole's DataLister, written to the given file).
        /// </summary>
        private void XMLperLine_NestedDecoderAndCameraAttributes(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, DateTime startExecution, string fileName, bool debugMode = false)
        {
            try
            {
                TimeSpan executionDuration = DateTime.Now - startExecution;
                // Only the Hours, Minutes, Seconds and Milliseconds components are used, so whole
                // days are not shown. For example, 1 h 2 min 3.045 s gives "01:02:03.045", and 25
                // h 0 min gives "01:00:00.000".
                string formattedExecutionTime = $"{executionDuration.Hours:00}:{executionDuration.Minutes:00}:{executionDuration.Seconds:00}.{executionDuration.Milliseconds:000}";
                // The file name has one-second resolution. A second report produced within the
                // same second gets the same name, and the StreamWriter constructor with a path
                // overwrites an existing file.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    // Write the XML header with dynamic attributes
                    sw.WriteLine($"<wink report_time=\"{XmlAttr(DateTime.Now.ToString())}\" generation_duration=\"{XmlAttr(formattedExecutionTime)}\">");

                    // Emit monitor_device inventory with nested monitor_unit / commandport /decoder / connectedcamera / camera
                    sw.WriteLine($"  <monitors decoder_count=\"{decoders.Count}\" camera_count=\"{cameras.Count}\">");

                    // Group decoders by IP address and then by command port
                    Dictionary<string, Dictionary<string, List<DecoderAttributes>>> groupedDecoders =
                        new Dictionary<string, Dictionary<string, List<DecoderAttributes>>>();

                    // A null IPAddress or CommandPort makes the dictionary throw. That exception
                    // ends the whole report through the outer catch, and no later decoder is
                    // written.
                    foreach (var decoder in decoders)
                    {
                        string ipAddress = decoder.IPAddress;
                        string commandPort = decoder.CommandPort;
                        
                        // A group is created only for a decoder that is added to it right away.
                        // Every port list is therefore non-empty, which the First().First() below
                        // depends on.
                        if (!groupedDecoders.ContainsKey(ipAddress))
                        {
                            groupedDecoders[ipAddress] = new Dictionary<string, List<DecoderAttributes>>();
                        }
                        
                        if (!groupedDecoders[ipAddress].ContainsKey(commandPort))
                        {
                            groupedDecoders[ipAddress][commandPort] = new List<DecoderAttributes>();
                        }
                        
                        groupedDecoders[ipAddress][commandPort].Add(decoder);
                    }

                    // Emit monitor_device block for each unique IP address
                    foreach (var ipAddress in groupedDecoders.Keys)
                    {
                        // The MAC address and unit GUID for the device come from the first decoder
                        // of its first port group. Decoders sharing an IP address are taken to
                        // belong to the same unit.
                        sw.WriteLine($"    <monitor_device ipaddress=\"{XmlAttr(ipAddress)}\" macaddress=\"{XmlAttr(groupedDecoders[ipAddress].Values.First().First().MacAddress)}\" guid=\"{groupedDecoders[ipAddress].Values.First().First().Unit}\">");

                        // Emit monitor_unit block for each command port
                        foreach (var commandPort in groupedDecoders[ipAddress].Keys)
                        {
                            sw.WriteLine($"      <monitor_unit commandport=\"{XmlAttr(commandPort)}\">");

                            foreach (var decoder in groupedDecoders[ipAddress][commandPort])
                            {
                                // A failure while writing one decoder is caught here so that the
                                // remaining decoders are still written. Any lines already sent for
                                // the failing decoder stay in the file.
                                try
                                {
                                    sw.WriteLine("        <decoder>");
                                    sw.WriteLine($"          <guid>{decoder.Guid}</guid>");
                                    sw.WriteLine($"          <name><![CDATA[{Cdata(decoder.Name)}]]></name>");
                                    sw.WriteLine($"          <description><![CDATA[{Cdata(decoder.Description)}]]></description>");
                                    sw.WriteLine($"          <custom_fields><![CDATA[{Cdata(decoder.CustomFields)}]]></custom_fields>");
                                    sw.WriteLine($"          <isonline>{decoder.IsOnline}</isonline>");
                                    sw.WriteLine($"          <isdisposed>{decoder.IsDisposed}</isdisposed>");
                                    sw.WriteLine($"          <isinmaintenance>{decoder.IsInMaintenance}</isinmaintenance>");
                                    sw.WriteLine($"          <runningstate>{XmlEsc(decoder.RunningState)}</runningstate>");
                                    sw.WriteLine($"          <hasconnectedentity>{decoder.HasConnectedEntity}</hasconnectedentity>");
                                    sw.WriteLine($"          <udpport>{decoder.UdpPort}</udpport>");
                                    sw.WriteLine($"          <streamconnectiontype>{XmlEsc(decoder.StreamConnectionType)}</streamconnectiontype>");
                                    sw.WriteLine($"          <supportedconnectiontypes>{XmlEsc(decoder.SupportedConnectionTypes)}</supportedconnectiontypes>");
                                    sw.WriteLine($"          <videosignalrate>{XmlEsc(decoder.VideoSignalRate)}</videosignalrate>");
                                    sw.WriteLine($"          <longitude>{XmlEsc(decoder.UnitLong)}</longitude>");
                                    sw.WriteLine($"          <latitude>{XmlEsc(decoder.UnitLat)}</latitude>");
                                    sw.WriteLine($"          <monitorgroup>{XmlEsc(decoder.MonitorGroup)}</monitorgroup>");
                                    sw.WriteLine($"          <connectedentity>{decoder.ConnectedEntity}</connectedentity>");
                                    sw.WriteLine($"          <connectedsequencecurrententity>{decoder.ConnectedSequenceCurrentEntity}</connectedsequencecurrententity>");
                                    sw.WriteLine($"          <createdon>{XmlEsc(decoder.CreatedOn)}</createdon>");
                                    sw.WriteLine($"          <modifiedon>{XmlEsc(decoder.ModifiedOn)}</modifiedon>");
                                    sw.WriteLine($"          <starvemode>{XmlEsc(decoder.StarveMode)}</starvemode>");
                                    sw.WriteLine($"          <connectedalarmid>{decoder.ConnectedAlarmId}</connectedalarmid>");
                                    sw.WriteLine($"          <connectedalarminstance>{decoder.ConnectedAlarmInstance}</connectedalarminstance>");
                                    sw.WriteLine($"          <connectedalarmstate>{XmlEsc(decoder.ConnectedAlarmState)}</connectedalarmstate>");
                                    sw.WriteLine($"          <laststatuschange>{XmlEsc(decoder.LastStatusChange)}</laststatuschange>");
                                    sw.WriteLine($"          <unit_manufacturer>{XmlEsc(decoder.UnitManufacturer)}</unit_manufacturer>");
                                    sw.WriteLine($"          <unit_model>{XmlEsc(decoder.UnitModel)}</unit_model>");
                                    sw.WriteLine($"          <unit_firmware_version>{XmlEsc(decoder.UnitFirmwareVersion)}</unit_firmware_version>");
                                    sw.WriteLine($"          <unit_hardware_version>{XmlEsc(decoder.UnitHardwareVersion)}</unit_hardware_version>");
                                    sw.WriteLine($"          <unit_serial_number>{XmlEsc(decoder.UnitSerialNumber)}</unit_serial_number>");
                                    sw.WriteLine($"          <unit_running_state>{XmlEsc(decoder.UnitRunningState)}</unit_running_state>");
                                    sw.WriteLine($"          <unit_is_running>{decoder.UnitIsRunning}</unit_is_running>");

                        // The debug output goes to the console only and never into the XML file.
                        if (debugMode)
                        {
                            _logger.LogDebug($"[CAMERA DEBUG] Processing decoder: {decoder.Name}");
                            _logger.LogDebug($"[CAMERA DEBUG]   HasConnectedEntity: {decoder.HasConnectedEntity}");
                            _logger.LogDebug($"[CAMERA DEBUG]   ConnectedEntity: {decoder.ConnectedEntity}");
                            _logger.LogDebug($"[CAMERA DEBUG]   ConnectedSequenceCurrentEntity: {decoder.ConnectedSequenceCurrentEntity}");
                            _logger.LogDebug($"[CAMERA DEBUG]   Total cameras in list: {cameras.Count}");
                        }

                        // Check both ConnectedEntity and ConnectedSequenceCurrentEntity
                        Guid connectedEntityGuid = Guid.Empty;
                        
                        // First try ConnectedSequenceCurrentEntity (used for sequences/camera switching)
                        if (decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                        {
                            connectedEntityGuid = decoder.ConnectedSequenceCurrentEntity;
                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Using ConnectedSequenceCurrentEntity: {connectedEntityGuid}");
                        }
                        // Fall back to ConnectedEntity if sequence entity is not set
                        else if (decoder.ConnectedEntity != Guid.Empty)
                        {
                            connectedEntityGuid = decoder.ConnectedEntity;
                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Using ConnectedEntity: {connectedEntityGuid}");
                        }
                        else
                        {
                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   No valid connected entity GUID found");
                        }

                        if (connectedEntityGuid != Guid.Empty)
                        {
                            // This is a linear search over the list. With many decoders and
                            // cameras, the cost grows with their product.
                            var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == connectedEntityGuid);
                            
                            if (debugMode)
                            {
                                _logger.LogDebug($"[CAMERA DEBUG]   Searching for camera with GUID: {connectedEntityGuid}");
                                _logger.LogDebug($"[CAMERA DEBUG]   Camera found in list: {connectedCamera != null}");
                            }

                            // If camera not found in list, try to fetch it directly from SDK
                            if (connectedCamera == null && connectedEntityGuid != Guid.Empty)
                            {
                                if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Camera not in list, attempting to query from SDK...");
                                // If the shared SDK session died mid-run, stop per-camera
                                // SDK fallback attempts -- there is no point firing thousands
                                // of queries against a dead session. Try one reconnect first.
                                if (!IsLiveNow())
                                {
                                    if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Session dead and reconnect failed - giving up on this camera lookup");
                                }
                                else
                                {
                                    try
                                    {
                                        // The cast yields null when the GUID belongs to an entity
                                        // that is not a camera, and that is reported just like an
                                        // entity that was not found.
                                        var cameraEntity = _sdk.GetEntity(connectedEntityGuid) as Lantedor.Sdk.Entities.Camera;
                                        if (cameraEntity != null)
                                        {
                                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Successfully retrieved camera from SDK: {cameraEntity.Name}");
                                            
                                            // Create a CameraAttributes object from the entity
                                            connectedCamera = new CameraAttributes
                                            {
                                                Guid = cameraEntity.Guid,
                                                Name = cameraEntity.Name,
                                                Description = cameraEntity.Description,
                                                IsBlocked = cameraEntity.IsBlocked,
                                                IsOnline = cameraEntity.IsOnline,
                                                IsInMaintenance = cameraEntity.IsInMaintenance,
                                                RunningState = cameraEntity.RunningState.ToString(),
                                                LogicalId = cameraEntity.LogicalId?.ToString() ?? "",
                                                Manufacturer = "",
                                                Model = "",
                                                Resolution = "",
                                                BitRate = 0,
                                                ImageQuality = 0,
                                                FrameRate = "",
                                                KeyFrameInterval = 0,
                                                KeyFrameIntervalUnits = 0,
                                                StreamUsage = "",
                                                VideoFormat = "",
                                                RecordingMode = "",
                                                NetworkSetting = "",
                                                MulticastAddress = "",
                                                Port = "",
                                                Trickling = "",
                                                UnitFirmwareVersion = "",
                                                UnitIpAddress = (_sdk.GetEntity(cameraEntity.Unit) as Lantedor.Sdk.Entities.VideoUnit)?.IPAddress ?? "",
                                                RetentionPeriod = 0,
                                                GPS_Location = "",
                                                GPS_x = "",
                                                GPS_y = "",
                                                Longitude = "0",
                                                Latitude = "0"
                                            };
                                            // Adding the camera to the shared list means later
                                            // decoders that show the same camera find it in the
                                            // list and do not query the SDK again. The caller's
                                            // list is modified as a result.
                                            cameras.Add(connectedCamera);
                                        }
                                        else
                                        {
                                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Failed to retrieve camera from SDK or entity is not a camera");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Error fetching camera from SDK: {ex.Message}");
                                    }
                                }
                            }

                            if (connectedCamera != null)
                            {
                                if (debugMode)
                                {
                                    _logger.LogDebug($"[CAMERA DEBUG]   Camera name: {connectedCamera.Name}");
                                    _logger.LogDebug($"[CAMERA DEBUG]   Camera model: {connectedCamera.Model}");
                                }
                            }

                            // This comparison against the empty GUID filters out camera records
                            // that carry no identity.
                            if (connectedCamera != null && connectedCamera.Guid != new Guid("00000000-0000-0000-0000-000000000000"))
                            {
                                            if (debugMode)
                                            {
                                                _logger.LogDebug($"[CAMERA DEBUG] *** WRITING NESTED CAMERA DATA FOR {connectedCamera.Name} ***");
                                                _logger.LogDebug($"[CAMERA DEBUG]   Name: {connectedCamera.Name}");
                                                _logger.LogDebug($"[CAMERA DEBUG]   Model: {connectedCamera.Model}");
                                                _logger.LogDebug($"[CAMERA DEBUG]   Resolution: {connectedCamera.Resolution}");
                                                _logger.LogDebug($"[CAMERA DEBUG]   Manufacturer: {connectedCamera.Manufacturer}");
                                                _logger.LogDebug($"[CAMERA DEBUG]   IsOnline: {connectedCamera.IsOnline}");
                                                _logger.LogDebug($"[CAMERA DEBUG]   UnitIpAddress: {connectedCamera.UnitIpAddress}");
                                                _logger.LogDebug("[CAMERA DEBUG] *** ABOUT TO WRITE <connectedcamera> XML ***");
                                            }

                                            sw.WriteLine($"          <connectedcamera>");
                                            sw.WriteLine($"            <guid>{connectedCamera.Guid}</guid>");
                                            sw.WriteLine($"            <name><![CDATA[{Cdata(connectedCamera.Name)}]]></name>");
                                            sw.WriteLine($"            <description><![CDATA[{Cdata(connectedCamera.Description)}]]></description>");
                                            sw.WriteLine($"            <isblocked>{connectedCamera.IsBlocked}</isblocked>");
                                            sw.WriteLine($"            <isonline>{connectedCamera.IsOnline}</isonline>");
                                            sw.WriteLine($"            <isinmaintenance>{connectedCamera.IsInMaintenance}</isinmaintenance>");
                                            sw.WriteLine($"            <manufacturer><![CDATA[{Cdata(connectedCamera.Manufacturer)}]]></manufacturer>");
                                            sw.WriteLine($"            <model><![CDATA[{Cdata(connectedCamera.Model)}]]></model>");
                                            sw.WriteLine($"            <resolution>{XmlEsc(connectedCamera.Resolution)}</resolution>");
                                            sw.WriteLine($"            <bitrate>{connectedCamera.BitRate}</bitrate>");
                                            sw.WriteLine($"            <imagequality>{connectedCamera.ImageQuality}</imagequality>");
                                            sw.WriteLine($"            <framerate>{XmlEsc(connectedCamera.FrameRate)}</framerate>");
                                            sw.WriteLine($"            <keyframeinterval>{connectedCamera.KeyFrameInterval}</keyframeinterval>");
                                            sw.WriteLine($"            <keyframeintervalunits>{connectedCamera.KeyFrameIntervalUnits}</keyframeintervalunits>");
                                            // Collection-valued fields are flattened into a single
                                            // comma-separated string, and a null collection gives
                                            // an empty element.
                                            sw.WriteLine($"            <streams>{XmlEsc(connectedCamera.Streams != null ? string.Join(", ", connectedCamera.Streams) : "")}</streams>");
                                            sw.WriteLine($"            <streamusage>{XmlEsc(connectedCamera.StreamUsage)}</streamusage>");
                                            sw.WriteLine($"            <gps_location>{XmlEsc(connectedCamera.GPS_Location)}</gps_location>");
                                            sw.WriteLine($"            <gps_x><![CDATA[{Cdata(connectedCamera.GPS_x)}]]></gps_x>");
                                            sw.WriteLine($"            <gps_y><![CDATA[{Cdata(connectedCamera.GPS_y)}]]></gps_y>");
                                            sw.WriteLine($"            <longitude><![CDATA[{Cdata(connectedCamera.Longitude)}]]></longitude>");
                                            sw.WriteLine($"            <latitude><![CDATA[{Cdata(connectedCamera.Latitude)}]]></latitude>");
                                            sw.WriteLine($"            <runningstate>{XmlEsc(connectedCamera.RunningState)}</runningstate>");
                                            sw.WriteLine($"            <logicalid>{XmlEsc(connectedCamera.LogicalId)}</logicalid>");
                                            sw.WriteLine($"            <videoformat>{XmlEsc(connectedCamera.VideoFormat)}</videoformat>");
                                            sw.WriteLine($"            <recordingmode>{XmlEsc(connectedCamera.RecordingMode)}</recordingmode>");
                                            sw.WriteLine($"            <networksetting>{XmlEsc(connectedCamera.NetworkSetting)}</networksetting>");
                                            sw.WriteLine($"            <multicastaddress>{XmlEsc(connectedCamera.MulticastAddress)}</multicastaddress>");
                                            sw.WriteLine($"            <port>{XmlEsc(connectedCamera.Port)}</port>");
                                            sw.WriteLine($"            <trickling>{XmlEsc(connectedCamera.Trickling)}</trickling>");
                                            sw.WriteLine($"            <unitfirmwareversion>{XmlEsc(connectedCamera.UnitFirmwareVersion)}</unitfirmwareversion>");
                                            sw.WriteLine($"            <unitipaddress>{XmlEsc(connectedCamera.UnitIpAddress)}</unitipaddress>");
                                            sw.WriteLine($"            <retentionperiod>{connectedCamera.RetentionPeriod}</retentionperiod>");
                                            sw.WriteLine($"            <camerasubtype>{XmlEsc(connectedCamera.CameraSubType)}</camerasubtype>");
                                            sw.WriteLine($"            <certificates>{XmlEsc(connectedCamera.Certificates != null ? string.Join(", ", connectedCamera.Certificates) : "")}</certificates>");
                                            sw.WriteLine($"            <currentsignalstate>{XmlEsc(connectedCamera.CurrentSignalState)}</currentsignalstate>");
                                            sw.WriteLine($"            <digitalzoompresets>{XmlEsc(connectedCamera.DigitalZoomPresets != null ? string.Join(", ", connectedCamera.DigitalZoomPresets) : "")}</digitalzoompresets>");
                                            sw.WriteLine($"            <encryptiontype>{XmlEsc(connectedCamera.EncryptionType)}</encryptiontype>");
                                            sw.WriteLine($"            <externalentityguid>{connectedCamera.ExternalEntityGuid}</externalentityguid>");
                                            sw.WriteLine($"            <geographicallocation>{XmlEsc(connectedCamera.GeographicalLocation)}</geographicallocation>");
                                            sw.WriteLine($"            <hardwarecapabilities>{XmlEsc(connectedCamera.HardwareCapabilities)}</hardwarecapabilities>");
                                            sw.WriteLine($"            <isboostqualityoneventrecordingenabled>{connectedCamera.IsBoostQualityOnEventRecordingEnabled}</isboostqualityoneventrecordingenabled>");
                                            sw.WriteLine($"            <isboostqualityonmanualrecordingenabled>{connectedCamera.IsBoostQualityOnManualRecordingEnabled}</isboostqualityonmanualrecordingenabled>");
                                            sw.WriteLine($"            <isdvrinput>{connectedCamera.IsDVRInput}</isdvrinput>");
                                            sw.WriteLine($"            <isghostcamera>{connectedCamera.IsGhostCamera}</isghostcamera>");
                                            sw.WriteLine($"            <isoverlaysupported>{connectedCamera.IsOverlaySupported}</isoverlaysupported>");
                                            sw.WriteLine($"            <isprivacyprotected>{connectedCamera.IsPrivacyProtected}</isprivacyprotected>");
                                            sw.WriteLine($"            <isptz>{connectedCamera.IsPtz}</isptz>");
                                            sw.WriteLine($"            <issequence>{connectedCamera.IsSequence}</issequence>");
                                            sw.WriteLine($"            <lockingapplicationid>{XmlEsc(connectedCamera.LockingApplicationId)}</lockingapplicationid>");
                                            sw.WriteLine($"            <lockinguserid>{connectedCamera.LockingUserId}</lockinguserid>");
                                            sw.WriteLine($"            <lockingusermultilevelinfo>{XmlEsc(connectedCamera.LockingUserMultilevelInfo)}</lockingusermultilevelinfo>");
                                            sw.WriteLine($"            <lockstate>{XmlEsc(connectedCamera.LockState)}</lockstate>");
                                            sw.WriteLine($"            <metadatastreams>{XmlEsc(connectedCamera.MetadataStreams)}</metadatastreams>");
                                            sw.WriteLine($"            <motiondetectioncapabilities>{XmlEsc(connectedCamera.MotionDetectionCapabilities)}</motiondetectioncapabilities>");
                                            sw.WriteLine($"            <motiondetectionconfigurations>{XmlEsc(connectedCamera.MotionDetectionConfigurations)}</motiondetectionconfigurations>");
                                            sw.WriteLine($"            <ptzaddress>{connectedCamera.PtzAddress}</ptzaddress>");
                                            sw.WriteLine($"            <ptzcapabilities>{XmlEsc(connectedCamera.PtzCapabilities)}</ptzcapabilities>");
                                            sw.WriteLine($"            <ptzidleactionnumber>{connectedCamera.PtzIdleActionNumber}</ptzidleactionnumber>");
                                            sw.WriteLine($"            <ptzidlecommand>{XmlEsc(connectedCamera.PtzIdleCommand)}</ptzidlecommand>");
                                            sw.WriteLine($"            <ptzidledelay>{connectedCamera.PtzIdleDelay}</ptzidledelay>");
                                            sw.WriteLine($"            <ptzlockdelay>{connectedCamera.PtzLockDelay}</ptzlockdelay>");
                                            sw.WriteLine($"            <ptzprotocol>{XmlEsc(connectedCamera.PtzProtocol)}</ptzprotocol>");
                                            sw.WriteLine($"            <ptzserialportid>{connectedCamera.PtzSerialPortId}</ptzserialportid>");
                                            sw.WriteLine($"            <recordingconfiguration>{XmlEsc(connectedCamera.RecordingConfiguration)}</recordingconfiguration>");
                                            sw.WriteLine($"            <recordingstate>{XmlEsc(connectedCamera.RecordingState)}</recordingstate>");
                                            sw.WriteLine($"            <role>{XmlEsc(connectedCamera.Role)}</role>");
                                            sw.WriteLine($"            <roleguid>{connectedCamera.RoleGuid}</roleguid>");
                                            sw.WriteLine($"            <scheduledvideoattributes>{XmlEsc(connectedCamera.ScheduledVideoAttributes)}</scheduledvideoattributes>");
                                            sw.WriteLine($"            <sourcearchivers>{XmlEsc(connectedCamera.SourceArchivers != null ? string.Join(", ", connectedCamera.SourceArchivers) : "")}</sourcearchivers>");
                                            sw.WriteLine($"            <streamusages>{XmlEsc(connectedCamera.StreamUsages != null ? string.Join(", ", connectedCamera.StreamUsages) : "")}</streamusages>");
                                            sw.WriteLine($"            <supportedencodercommands>{XmlEsc(connectedCamera.SupportedEncoderCommands != null ? string.Join(", ", connectedCamera.SupportedEncoderCommands) : "")}</supportedencodercommands>");
                                            sw.WriteLine($"            <supportslivestreaming>{connectedCamera.SupportsLiveStreaming}</supportslivestreaming>");
                                            // The thumbnail is embedded as base64 PNG bytes
                                            // inline, so this single element can be much larger
                                            // than the rest of the record.
                                            sw.WriteLine($"            <thumbnail>{(connectedCamera.Thumbnail != null ? Convert.ToBase64String(connectedCamera.Thumbnail) : "")}</thumbnail>");
                                            sw.WriteLine($"            <timezone>{XmlEsc(connectedCamera.TimeZone)}</timezone>");
                                            sw.WriteLine($"            <usecustomrecordingsettings>{XmlEsc(connectedCamera.UseCustomRecordingSettings)}</usecustomrecordingsettings>");
                                            sw.WriteLine($"            <videosignalrate>{XmlEsc(connectedCamera.VideoSignalRate)}</videosignalrate>");
                                            // The text is written without escaping. A GUID
                                            // contains only hex digits and hyphens, so it needs
                                            // none.
                                            sw.WriteLine($"            <thumbnail_path>?=thunbnail_guid={connectedCamera.Guid}</thumbnail_path>");
                                            sw.WriteLine($"            <createdon>{XmlEsc(connectedCamera.CreatedOn)}</createdon>");
                                            sw.WriteLine($"            <modifiedon>{XmlEsc(connectedCamera.ModifiedOn)}</modifiedon>");
                                            sw.WriteLine($"            <lastseentime>{XmlEsc(connectedCamera.LastSeenTime)}</lastseentime>");
                                            sw.WriteLine($"            <lastlosttime>{XmlEsc(connectedCamera.LastLostTime)}</lastlosttime>");
                                            sw.WriteLine($"            <isencrypted>{connectedCamera.IsEncrypted}</isencrypted>");
                                            sw.WriteLine($"          </connectedcamera>");

                                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG] *** FINISHED WRITING NESTED CAMERA XML FOR {connectedCamera.Name} ***");
                                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG] *** XML INCLUDES 58+ CAMERA ATTRIBUTES ***");
                                        }
                        else
                        {
                            if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Writing <connectedcamera>None</connectedcamera> - camera not found or invalid");
                            // Both the "camera not found" and "no entity" paths write the literal
                            // text None, so consumers must treat None as "no camera".
                            sw.WriteLine($"          <connectedcamera>None</connectedcamera>");
                        }

                        sw.WriteLine("        </decoder>");
                        // Flushing after each decoder keeps every completed decoder on disk even
                        // if a later step throws.
                        sw.Flush();
                    }
                    else
                    {
                        if (debugMode) _logger.LogDebug($"[CAMERA DEBUG]   Writing <connectedcamera>None</connectedcamera> - no valid connected entity GUID");
                        sw.WriteLine($"          <connectedcamera>None</connectedcamera>");
                        
                        sw.WriteLine("        </decoder>");
                        sw.Flush();
                    }
                                }
                                catch (Exception ex)
                                {
                                    if (debugMode)
                                    {
                                        _logger.LogDebug($"Error processing decoder {decoder.Name}: {ex.Message}");
                                    }
                                    // Flushing here makes whatever part of the failed decoder was
                                    // already written reach the file as well.
                                    sw.Flush();
                                }
                            } // end foreach decoder within monitor_unit

                            sw.WriteLine("      </monitor_unit>");
                        } // end foreach commandPort within monitor_device

                        sw.WriteLine("    </monitor_device>");
                    } // end foreach ipAddress in monitors

                    sw.WriteLine("  </monitors>");

                    // Close the XML structure
                    sw.WriteLine("</wink>");
                }

                _logger.LogDebug($"Data written to file: {fileName}");
            }
            catch (Exception ex)
            {
                // Errors such as a file that cannot be created, or a null key during grouping, are
                // reported only in debug mode. Otherwise the method returns without any message.
                if (debugMode)
                {
                    _logger.LogDebug($"Error: XML_NestedDecoderAndCameraAttribute: {ex}");
                }
            }
        }

        /// <summary>
        /// This variant writes the same grouped layout but does not escape any field. It resolves
        /// cameras only through ConnectedSequenceCurrentEntity and only when HasConnectedEntity is
    }
}
