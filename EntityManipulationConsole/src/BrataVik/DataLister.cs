/*
 * Turns lists of decoder and camera records into reports. The outputs are a console text listing,
 * several XML layouts written to timestamped files or to the console, and a streaming-input
 * configuration printed to the console. Every report walks the decoders in list order and pairs
 * each decoder with a camera by searching the camera list for a matching GUID; "None" is written
 * when no camera matches. The grouped writers first bucket decoders by IP address and then by
 * command port, and then nest device, port, decoder and camera elements. The XmlEsc, XmlAttr and
 * Cdata helpers are called only by the first grouped writer; the other writers insert values as
 * they are. ImageToByteArray turns a thumbnail bitmap into PNG bytes, which the file writers embed
 * as base64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using Lantedor.Sdk;

namespace BrataVik
{
    /// <summary>
    /// A static class with no fields. Each method gets everything it needs through its parameters,
    /// so the only state shared between calls is what the caller passes in. One example is the
    /// camera list, which the first grouped XML writer can append to during a run.
    /// </summary>
    public static class DataLister
    {
        /// <summary>
        /// Escapes a string for safe inclusion as XML element text content.
        /// Replaces &amp;, &lt;, &gt; with their XML entity equivalents.
        /// </summary>
        private static string XmlEsc(object o)
        {
            // A null input and an empty ToString() result both give an empty string, so callers
            // can pass optional fields directly.
            if (o == null) return "";
            // ToString is called on whatever object is passed, so enums, numbers and dates are
            // escaped in their default text form rather than by type. For example, an enum value
            // becomes its member name before any character is checked.
            string s = o.ToString();
            // The fast path below still needs a non-null string to scan, so empty text is handled
            // here. An empty result then reads as an empty element, the same as a null value.
            if (string.IsNullOrEmpty(s)) return "";
            // The ampersand is replaced first so the entities added for the other characters are
            // not escaped a second time. For example, "a<b&c" becomes "a&lt;b&amp;c", not
            // "a&amp;lt;b&amp;amp;c".
            if (s.IndexOfAny(new[] { '&', '<', '>' }) < 0) return s; // fast path
            // Text that already contains an entity is escaped again on purpose. For example, the
            // input "&lt;" is written as "&amp;lt;", which an XML reader decodes back to the
            // original four characters "&lt;" and not to "<". Quote characters are left alone
            // because element text does not need them escaped.
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
        /// <summary>
        /// Escapes a string for safe use as an XML attribute value.
        /// Replaces &amp;, &lt;, &gt;, &quot; with XML entity equivalents.
        /// </summary>
        private static string XmlAttr(object o)
        {
            // A null value gives an empty attribute value, so the surrounding quotes written by
            // the caller still form a valid attribute such as macaddress="".
            if (o == null) return "";
            // As in XmlEsc, ToString gives the text form of any value type, so a GUID or an enum
            // can be passed straight in.
            string s = o.ToString();
            // An empty string returns early. The IndexOfAny scan below would also find nothing in
            // it, so both paths give the same empty result.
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
            // A null value leaves the CDATA section empty. The caller always writes the <![CDATA[
            // and ]]> markers itself, so the element becomes <name><![CDATA[]]></name>.
            if (o == null) return "";
            // The value is turned into text before the search, so non-string values can be wrapped
            // in CDATA too.
            string s = o.ToString();
            // An empty string is returned as it is, because it cannot contain the three-character
            // closing sequence.
            if (string.IsNullOrEmpty(s)) return "";
            // Each "]]>" closes the current section after "]]" and opens a new one holding ">". A
            // reader joins the adjacent sections back into the original text. For example, "x]]>y"
            // becomes "x]]]]><![CDATA[>y".
            if (s.IndexOf("]]>", StringComparison.Ordinal) >= 0) s = s.Replace("]]>", "]]]]><![CDATA[>");
            // Ampersands and angle brackets are not changed here, because CDATA content is not
            // parsed for markup. The result is only well-formed when the caller places it between
            // the opening and closing CDATA markers.
            return s;
        }

        // ===========================
        // Method: ListDecoderAndCameraAttributes
        // ---------------------------
        // This method iterates through all decoders, displaying all available attributes
        // and then finds the connected camera by comparing
        // decoder.ConnectedSequenceCurrentEntity with each camera.Guid.
        // It then displays all camera attributes.
        // ---------------------------
        public static void ListDecoderAndCameraAttributes(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, bool debugMode = false)
        {
            // Writes plain text to the console only; this method creates no file and no XML.
            Console.WriteLine("### ANALOG MONITORS AND CONNECTED CAMERAS LISTING STARTED ###");

            // The totals are printed before any decoder, so a debug run shows how large both lists
            // are even when the listing that follows is short.
            if (debugMode)
            {
                Console.WriteLine("### DEBUG MODE ENABLED ###");
                // A null list would throw here in debug mode, or at the empty check just after.
                // This method has no try block, so the exception reaches the caller.
                Console.WriteLine($"Total Decoders Count: {decoders.Count}");
                Console.WriteLine($"Total Cameras Count: {cameras.Count}");
            }

            // An empty decoder list prints this message and then falls through. The loop does
            // nothing, and the completion banner is still printed.
            if (decoders.Count == 0)
            {
                Console.WriteLine("No decoders available to list.");
            }

            // The decoders are printed in the order of the list, with each camera block indented
            // beneath its decoder.
            foreach (var decoder in decoders)
            {
                // Every decoder line is printed whether or not a camera is found, so the decoder
                // fields always appear before any camera details.
                Console.WriteLine($"Decoder GUID: {decoder.Guid}");
                Console.WriteLine($"  Name: {decoder.Name}");
                Console.WriteLine($"  Has Connected Entity: {decoder.HasConnectedEntity}");
                Console.WriteLine($"  UDP Port: {decoder.UdpPort}");
                Console.WriteLine($"  Stream Connection Type: {decoder.StreamConnectionType}");
                Console.WriteLine($"  Supported Connection Types: {decoder.SupportedConnectionTypes}");
                Console.WriteLine($"  Video Signal Rate: {decoder.VideoSignalRate}");
                Console.WriteLine($"  Unit GUID: {decoder.Unit}");
                Console.WriteLine($"  Monitor Group: {decoder.MonitorGroup}");
                Console.WriteLine($"  Connected Sequence Current Entity GUID: {decoder.ConnectedSequenceCurrentEntity}");

                // Both conditions are needed before a camera is looked up. A decoder whose flag is
                // true but whose sequence GUID is empty prints "no connected entity" rather than
                // "no camera found". ConnectedEntity is never checked here, unlike in the first
                // grouped XML writer.
                if (decoder.HasConnectedEntity && decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                {
                    // FirstOrDefault stops at the first match. If the camera list holds two
                    // records with the same GUID, only the earlier one is printed.
                    var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == decoder.ConnectedSequenceCurrentEntity);
                    // A null result means no camera in the list has this GUID. This method does
                    // not query the SDK as a fallback.
                    if (connectedCamera != null)
                    {
                        Console.WriteLine("    Connected Camera Details:");
                        Console.WriteLine($"    Camera GUID: {connectedCamera.Guid}");
                        Console.WriteLine($"      Manufacturer: {connectedCamera.Manufacturer}");
                        Console.WriteLine($"      Model: {connectedCamera.Model}");
                        Console.WriteLine($"      Stream Usage: {connectedCamera.StreamUsage}");
                        Console.WriteLine($"      Video Format: {connectedCamera.VideoFormat}");
                        Console.WriteLine($"      Resolution: {connectedCamera.Resolution}");
                        Console.WriteLine($"      Recording Mode: {connectedCamera.RecordingMode}");
                        Console.WriteLine($"      Network Setting: {connectedCamera.NetworkSetting}");
                        Console.WriteLine($"      Multicast Address: {connectedCamera.MulticastAddress}");
                        Console.WriteLine($"      Port: {connectedCamera.Port}");
                        Console.WriteLine($"      Trickling: {connectedCamera.Trickling}");
                        Console.WriteLine($"      Bit Rate: {connectedCamera.BitRate}");
                        Console.WriteLine($"      Image Quality: {connectedCamera.ImageQuality}");
                        Console.WriteLine($"      Key Frame Interval: {connectedCamera.KeyFrameInterval}");
                        Console.WriteLine($"      Frame Rate: {connectedCamera.FrameRate}");
                        Console.WriteLine($"      Firmware Version: {connectedCamera.UnitFirmwareVersion}");
                        Console.WriteLine($"      IP Address: {connectedCamera.UnitIpAddress}");
                        // The retention value is printed as its raw number followed by the word
                        // days. For example, 30 is printed as "30 days".
                        Console.WriteLine($"      Retention Period: {connectedCamera.RetentionPeriod} days");
                        // The GPS text and the separate X and Y values are printed as they are
                        // stored, with no parsing or formatting.
                        Console.WriteLine($"      GPS: {connectedCamera.GPS_Location}");
                        Console.WriteLine($"      GPS_X: {connectedCamera.GPS_x}");
                        Console.WriteLine($"      GPS_Y: {connectedCamera.GPS_y}");
                    }
                    else
                    {
                        // This branch covers a decoder that names a camera GUID which is not in
                        // the list passed in. In debug mode the expected GUID is printed to help
                        // match it up.
                        Console.WriteLine("    No connected camera found for this decoder.");
                        if (debugMode)
                        {
                            Console.WriteLine($"    Expected Camera GUID: {decoder.ConnectedSequenceCurrentEntity}");
                        }
                    }
                }
                else
                {
                    // The decoder block still ends here without any camera lines, so the next
                    // decoder starts right after this message.
                    Console.WriteLine("    This decoder has no connected entity.");
                }
            }

            // The completion banner is printed after the loop, even when no decoders were listed.
            Console.WriteLine("### LISTING COMPLETED ###");
        }

        // ===========================
        // Method: XMLperLine_NestedDecoderAndCameraAttributes
        // ---------------------------
        // This method writes XML with nested camera structure inside each decoder
        // Each decoder contains its connected camera as a nested element
        // This eliminates the need for separate lookup operations in downstream processing
        // ===========================
        public static void XMLperLine_NestedDecoderAndCameraAttributes(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, DateTime startExecution, Engine sdk, bool debugMode = false)
        {
            try
            {
                // DateTime.Now is local time, so a clock change during the run would distort the
                // measured duration. The duration is taken before the file is opened, so the time
                // spent writing is not counted.
                TimeSpan executionDuration = DateTime.Now - startExecution;
                // Only the Hours, Minutes, Seconds and Milliseconds components are used, so whole
                // days are not shown. For example, 1 h 2 min 3.045 s gives "01:02:03.045", and 25
                // h 0 min gives "01:00:00.000".
                string formattedExecutionTime = $"{executionDuration.Hours:00}:{executionDuration.Minutes:00}:{executionDuration.Seconds:00}.{executionDuration.Milliseconds:000}";
                // The file name has one-second resolution. A second report produced within the
                // same second gets the same name, and the StreamWriter constructor with a path
                // overwrites an existing file.
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // The path is relative, so the file is created in the process's current working
                // directory.
                string fileName = $"ProcessSecurityCenterData_{timestamp}.xml";
                // The StreamWriter(string) constructor writes UTF-8 without a byte order mark. The
                // using block disposes the writer even when an exception escapes, which flushes
                // what was written. The closing tags after that point are then missing from the
                // file.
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
                        // The command port is grouped as text, so "80" and "080" are treated as
                        // different ports.
                        string commandPort = decoder.CommandPort;
                        
                        // A group is created only for a decoder that is added to it right away.
                        // Every port list is therefore non-empty, which the First().First() below
                        // depends on.
                        if (!groupedDecoders.ContainsKey(ipAddress))
                        {
                            // The inner dictionary is created the first time an IP address is
                            // seen. Later decoders with the same address reuse it.
                            groupedDecoders[ipAddress] = new Dictionary<string, List<DecoderAttributes>>();
                        }
                        
                        if (!groupedDecoders[ipAddress].ContainsKey(commandPort))
                        {
                            // Within one IP address, each distinct command port gets its own list,
                            // which becomes one monitor_unit element.
                            groupedDecoders[ipAddress][commandPort] = new List<DecoderAttributes>();
                        }
                        
                        // List.Add appends, so the decoders inside one port keep the order they
                        // had in the input list.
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
                            // The command port is a free-form string key, so it goes through
                            // XmlAttr to keep quotes and angle brackets from breaking the
                            // attribute.
                            sw.WriteLine($"      <monitor_unit commandport=\"{XmlAttr(commandPort)}\">");

                            // Each decoder becomes one <decoder> element inside its monitor_unit.
                            // The try block below keeps one failing decoder from ending the whole
                            // file.
                            foreach (var decoder in groupedDecoders[ipAddress][commandPort])
                            {
                                // A failure while writing one decoder is caught here so that the
                                // remaining decoders are still written. Any lines already sent for
                                // the failing decoder stay in the file.
                                try
                                {
                                    // GUIDs, booleans and numbers are written directly because
                                    // their default text forms contain no markup characters.
                                    // Booleans come out as "True" or "False" with a capital
                                    // letter, for example <isonline>True</isonline>.
                                    sw.WriteLine("        <decoder>");
                                    sw.WriteLine($"          <guid>{decoder.Guid}</guid>");
                                    // Free text such as names, descriptions and custom fields goes
                                    // into CDATA through Cdata, so the characters are kept without
                                    // entities. Enum-like or short values use XmlEsc instead.
                                    sw.WriteLine($"          <name><![CDATA[{Cdata(decoder.Name)}]]></name>");
                                    sw.WriteLine($"          <description><![CDATA[{Cdata(decoder.Description)}]]></description>");
                                    sw.WriteLine($"          <custom_fields><![CDATA[{Cdata(decoder.CustomFields)}]]></custom_fields>");
                                    sw.WriteLine($"          <isonline>{decoder.IsOnline}</isonline>");
                                    sw.WriteLine($"          <isdisposed>{decoder.IsDisposed}</isdisposed>");
                                    sw.WriteLine($"          <isinmaintenance>{decoder.IsInMaintenance}</isinmaintenance>");
                                    // RunningState is escaped from its ToString form, so an enum
                                    // value is written as its member name.
                                    sw.WriteLine($"          <runningstate>{XmlEsc(decoder.RunningState)}</runningstate>");
                                    sw.WriteLine($"          <hasconnectedentity>{decoder.HasConnectedEntity}</hasconnectedentity>");
                                    sw.WriteLine($"          <udpport>{decoder.UdpPort}</udpport>");
                                    sw.WriteLine($"          <streamconnectiontype>{XmlEsc(decoder.StreamConnectionType)}</streamconnectiontype>");
                                    sw.WriteLine($"          <supportedconnectiontypes>{XmlEsc(decoder.SupportedConnectionTypes)}</supportedconnectiontypes>");
                                    sw.WriteLine($"          <videosignalrate>{XmlEsc(decoder.VideoSignalRate)}</videosignalrate>");
                                    // The longitude and latitude come from the decoder's unit
                                    // fields, UnitLong and UnitLat. The camera's own coordinates
                                    // are written separately inside connectedcamera.
                                    sw.WriteLine($"          <longitude>{XmlEsc(decoder.UnitLong)}</longitude>");
                                    sw.WriteLine($"          <latitude>{XmlEsc(decoder.UnitLat)}</latitude>");
                                    sw.WriteLine($"          <monitorgroup>{XmlEsc(decoder.MonitorGroup)}</monitorgroup>");
                                    // Both connection GUIDs are written for every decoder, so a
                                    // consumer can see which of them the camera lookup below used.
                                    sw.WriteLine($"          <connectedentity>{decoder.ConnectedEntity}</connectedentity>");
                                    sw.WriteLine($"          <connectedsequencecurrententity>{decoder.ConnectedSequenceCurrentEntity}</connectedsequencecurrententity>");
                                    // The dates are written in their ToString form. For date
                                    // values, that form depends on the machine's current culture.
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
                                    // Unit health is written as a bare boolean, next to the
                                    // escaped unit running state above.
                                    sw.WriteLine($"          <unit_is_running>{decoder.UnitIsRunning}</unit_is_running>");

                        // The debug output goes to the console only and never into the XML file.
                        if (debugMode)
                        {
                            // The debug trace for each decoder begins with its name, so the lookup
                            // messages that follow can be traced back to it on the console.
                            Console.WriteLine($"[CAMERA DEBUG] Processing decoder: {decoder.Name}");
                            Console.WriteLine($"[CAMERA DEBUG]   HasConnectedEntity: {decoder.HasConnectedEntity}");
                            Console.WriteLine($"[CAMERA DEBUG]   ConnectedEntity: {decoder.ConnectedEntity}");
                            Console.WriteLine($"[CAMERA DEBUG]   ConnectedSequenceCurrentEntity: {decoder.ConnectedSequenceCurrentEntity}");
                            Console.WriteLine($"[CAMERA DEBUG]   Total cameras in list: {cameras.Count}");
                        }

                        // Check both ConnectedEntity and ConnectedSequenceCurrentEntity
                        Guid connectedEntityGuid = Guid.Empty;
                        
                        // First try ConnectedSequenceCurrentEntity (used for sequences/camera switching)
                        if (decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                        {
                            // The sequence entity takes precedence. For example, with sequence
                            // GUID A and entity GUID B both set, A is used; B is used only when A
                            // is empty. HasConnectedEntity is not checked here, so a decoder whose
                            // flag is false but whose GUID is set still gets a camera.
                            connectedEntityGuid = decoder.ConnectedSequenceCurrentEntity;
                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Using ConnectedSequenceCurrentEntity: {connectedEntityGuid}");
                        }
                        // Fall back to ConnectedEntity if sequence entity is not set
                        else if (decoder.ConnectedEntity != Guid.Empty)
                        {
                            // ConnectedEntity is used only when the sequence GUID is empty.
                            connectedEntityGuid = decoder.ConnectedEntity;
                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Using ConnectedEntity: {connectedEntityGuid}");
                        }
                        else
                        {
                            // Both GUIDs are empty, so connectedEntityGuid stays empty. The outer
                            // else below then writes None for this decoder.
                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   No valid connected entity GUID found");
                        }

                        // Every path that reaches the camera lookup has a non-empty GUID, so the
                        // search and the SDK fallback only run for a real identifier.
                        if (connectedEntityGuid != Guid.Empty)
                        {
                            // This is a linear search over the list. With many decoders and
                            // cameras, the cost grows with their product.
                            var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == connectedEntityGuid);
                            
                            // The debug output reports whether the list lookup succeeded before
                            // any SDK call is made, so list misses and SDK failures can be told
                            // apart on the console.
                            if (debugMode)
                            {
                                Console.WriteLine($"[CAMERA DEBUG]   Searching for camera with GUID: {connectedEntityGuid}");
                                Console.WriteLine($"[CAMERA DEBUG]   Camera found in list: {connectedCamera != null}");
                            }

                            // If camera not found in list, try to fetch it directly from SDK
                            if (connectedCamera == null && connectedEntityGuid != Guid.Empty)
                            {
                                // This path is taken only when the GUID is not in the camera list.
                                // A GUID already added by an earlier SDK fetch is found in the
                                // list and does not reach here.
                                if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Camera not in list, attempting to query from SDK...");
                                // If the shared SDK session died mid-run, stop per-camera
                                // SDK fallback attempts -- there is no point firing thousands
                                // of queries against a dead session. Try one reconnect first.
                                if (!EntityManipulationConsole.Program.EnsureConnectedOrReconnect())
                                {
                                    // When the session check returns false, connectedCamera stays
                                    // null and the decoder gets None. The next decoder that misses
                                    // the list calls the check again.
                                    if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Session dead and reconnect failed - giving up on this camera lookup");
                                }
                                else
                                {
                                    // The try block covers both SDK calls, the camera lookup and
                                    // the unit lookup. An exception from either one leaves
                                    // connectedCamera null, so the decoder gets None. With debug
                                    // off, nothing is printed.
                                    try
                                    {
                                        // The cast yields null when the GUID belongs to an entity
                                        // that is not a camera, and that is reported just like an
                                        // entity that was not found.
                                        var cameraEntity = sdk.GetEntity(connectedEntityGuid) as Lantedor.Sdk.Entities.Camera;
                                        // Only identity, status, running state, logical ID and the
                                        // unit IP address are copied from the SDK entity. The
                                        // other string fields are set to "" and the numbers to 0,
                                        // and the collections and thumbnail are not set. The unit
                                        // IP comes from a second GetEntity call, and it becomes ""
                                        // when that entity is not a video unit.
                                        if (cameraEntity != null)
                                        {
                                            // The SDK name is printed here, before the record is
                                            // built, so the debug trace shows a successful fetch
                                            // even if writing the record later fails.
                                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Successfully retrieved camera from SDK: {cameraEntity.Name}");
                                            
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
                                                UnitIpAddress = (sdk.GetEntity(cameraEntity.Unit) as Lantedor.Sdk.Entities.VideoUnit)?.IPAddress ?? "",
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
                                            // A null here means GetEntity returned nothing or
                                            // returned a non-camera entity. Both cases fall
                                            // through to None.
                                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Failed to retrieve camera from SDK or entity is not a camera");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Only the exception message is printed, not the stack
                                        // trace. The decoder then continues with no camera.
                                        if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Error fetching camera from SDK: {ex.Message}");
                                    }
                                }
                            }

                            // This applies both to a camera found in the list and to one built
                            // from the SDK.
                            if (connectedCamera != null)
                            {
                                if (debugMode)
                                {
                                    // The debug lines show the name and model as stored. A camera
                                    // built from the SDK fallback shows an empty model here.
                                    Console.WriteLine($"[CAMERA DEBUG]   Camera name: {connectedCamera.Name}");
                                    Console.WriteLine($"[CAMERA DEBUG]   Camera model: {connectedCamera.Model}");
                                }
                            }

                            // This comparison against the empty GUID filters out camera records
                            // that carry no identity.
                            if (connectedCamera != null && connectedCamera.Guid != new Guid("00000000-0000-0000-0000-000000000000"))
                            {
                                            // This debug block runs just before the camera element
                                            // is written. If an exception comes after this point,
                                            // the console shows that writing began for this
                                            // camera.
                                            if (debugMode)
                                            {
                                                Console.WriteLine($"[CAMERA DEBUG] *** WRITING NESTED CAMERA DATA FOR {connectedCamera.Name} ***");
                                                Console.WriteLine($"[CAMERA DEBUG]   Name: {connectedCamera.Name}");
                                                Console.WriteLine($"[CAMERA DEBUG]   Model: {connectedCamera.Model}");
                                                Console.WriteLine($"[CAMERA DEBUG]   Resolution: {connectedCamera.Resolution}");
                                                Console.WriteLine($"[CAMERA DEBUG]   Manufacturer: {connectedCamera.Manufacturer}");
                                                Console.WriteLine($"[CAMERA DEBUG]   IsOnline: {connectedCamera.IsOnline}");
                                                Console.WriteLine($"[CAMERA DEBUG]   UnitIpAddress: {connectedCamera.UnitIpAddress}");
                                                Console.WriteLine("[CAMERA DEBUG] *** ABOUT TO WRITE <connectedcamera> XML ***");
                                            }

                                            // The camera element is nested one level deeper inside
                                            // its decoder, so each decoder carries its own copy of
                                            // the camera fields. A camera shown by three decoders
                                            // appears in full three times.
                                            sw.WriteLine($"          <connectedcamera>");
                                            sw.WriteLine($"            <guid>{connectedCamera.Guid}</guid>");
                                            // Name and description use CDATA, as for the decoder,
                                            // so the free text keeps its characters.
                                            sw.WriteLine($"            <name><![CDATA[{Cdata(connectedCamera.Name)}]]></name>");
                                            sw.WriteLine($"            <description><![CDATA[{Cdata(connectedCamera.Description)}]]></description>");
                                            // The camera status flags are written as True or False
                                            // text, the same as the decoder flags.
                                            sw.WriteLine($"            <isblocked>{connectedCamera.IsBlocked}</isblocked>");
                                            sw.WriteLine($"            <isonline>{connectedCamera.IsOnline}</isonline>");
                                            sw.WriteLine($"            <isinmaintenance>{connectedCamera.IsInMaintenance}</isinmaintenance>");
                                            // Manufacturer and model are placed in CDATA here. The
                                            // older writers that copy values as they are put them
                                            // in plain element text.
                                            sw.WriteLine($"            <manufacturer><![CDATA[{Cdata(connectedCamera.Manufacturer)}]]></manufacturer>");
                                            sw.WriteLine($"            <model><![CDATA[{Cdata(connectedCamera.Model)}]]></model>");
                                            // Resolution and frame rate are escaped strings, so
                                            // their format, such as "1920x1080", is passed through
                                            // unchanged.
                                            sw.WriteLine($"            <resolution>{XmlEsc(connectedCamera.Resolution)}</resolution>");
                                            // The numeric fields are written with their default
                                            // ToString form, with no unit added.
                                            sw.WriteLine($"            <bitrate>{connectedCamera.BitRate}</bitrate>");
                                            sw.WriteLine($"            <imagequality>{connectedCamera.ImageQuality}</imagequality>");
                                            sw.WriteLine($"            <framerate>{XmlEsc(connectedCamera.FrameRate)}</framerate>");
                                            // The key frame interval and its units are written as
                                            // two separate numbers, so a consumer needs both to
                                            // read the interval.
                                            sw.WriteLine($"            <keyframeinterval>{connectedCamera.KeyFrameInterval}</keyframeinterval>");
                                            sw.WriteLine($"            <keyframeintervalunits>{connectedCamera.KeyFrameIntervalUnits}</keyframeintervalunits>");
                                            // Collection-valued fields are flattened into a single
                                            // comma-separated string, and a null collection gives
                                            // an empty element.
                                            sw.WriteLine($"            <streams>{XmlEsc(connectedCamera.Streams != null ? string.Join(", ", connectedCamera.Streams) : "")}</streams>");
                                            // StreamUsage is the single-value field; the
                                            // collection form is written later as streamusages.
                                            sw.WriteLine($"            <streamusage>{XmlEsc(connectedCamera.StreamUsage)}</streamusage>");
                                            sw.WriteLine($"            <gps_location>{XmlEsc(connectedCamera.GPS_Location)}</gps_location>");
                                            // The GPS and coordinate fields go into CDATA. A
                                            // camera built from the SDK fallback writes empty GPS
                                            // values and "0" for both longitude and latitude.
                                            sw.WriteLine($"            <gps_x><![CDATA[{Cdata(connectedCamera.GPS_x)}]]></gps_x>");
                                            sw.WriteLine($"            <gps_y><![CDATA[{Cdata(connectedCamera.GPS_y)}]]></gps_y>");
                                            sw.WriteLine($"            <longitude><![CDATA[{Cdata(connectedCamera.Longitude)}]]></longitude>");
                                            sw.WriteLine($"            <latitude><![CDATA[{Cdata(connectedCamera.Latitude)}]]></latitude>");
                                            // The running state is written from the stored text.
                                            // For a camera fetched from the SDK, that text was
                                            // produced from the enum's ToString.
                                            sw.WriteLine($"            <runningstate>{XmlEsc(connectedCamera.RunningState)}</runningstate>");
                                            // LogicalId is stored as text, so a camera built from
                                            // the SDK fallback with no logical ID writes an empty
                                            // element.
                                            sw.WriteLine($"            <logicalid>{XmlEsc(connectedCamera.LogicalId)}</logicalid>");
                                            sw.WriteLine($"            <videoformat>{XmlEsc(connectedCamera.VideoFormat)}</videoformat>");
                                            sw.WriteLine($"            <recordingmode>{XmlEsc(connectedCamera.RecordingMode)}</recordingmode>");
                                            sw.WriteLine($"            <networksetting>{XmlEsc(connectedCamera.NetworkSetting)}</networksetting>");
                                            sw.WriteLine($"            <multicastaddress>{XmlEsc(connectedCamera.MulticastAddress)}</multicastaddress>");
                                            sw.WriteLine($"            <port>{XmlEsc(connectedCamera.Port)}</port>");
                                            sw.WriteLine($"            <trickling>{XmlEsc(connectedCamera.Trickling)}</trickling>");
                                            sw.WriteLine($"            <unitfirmwareversion>{XmlEsc(connectedCamera.UnitFirmwareVersion)}</unitfirmwareversion>");
                                            // The unit IP address is the only network value a
                                            // camera built from the SDK fallback can carry,
                                            // because it is filled from the camera's video unit.
                                            sw.WriteLine($"            <unitipaddress>{XmlEsc(connectedCamera.UnitIpAddress)}</unitipaddress>");
                                            // The retention period is written as a bare number
                                            // here. The console listing adds " days" after the
                                            // same value.
                                            sw.WriteLine($"            <retentionperiod>{connectedCamera.RetentionPeriod}</retentionperiod>");
                                            sw.WriteLine($"            <camerasubtype>{XmlEsc(connectedCamera.CameraSubType)}</camerasubtype>");
                                            // Certificates are joined with ", " like the other
                                            // collections. For example, two entries "A" and "B"
                                            // give "A, B", and an empty collection gives an empty
                                            // element.
                                            sw.WriteLine($"            <certificates>{XmlEsc(connectedCamera.Certificates != null ? string.Join(", ", connectedCamera.Certificates) : "")}</certificates>");
                                            sw.WriteLine($"            <currentsignalstate>{XmlEsc(connectedCamera.CurrentSignalState)}</currentsignalstate>");
                                            sw.WriteLine($"            <digitalzoompresets>{XmlEsc(connectedCamera.DigitalZoomPresets != null ? string.Join(", ", connectedCamera.DigitalZoomPresets) : "")}</digitalzoompresets>");
                                            sw.WriteLine($"            <encryptiontype>{XmlEsc(connectedCamera.EncryptionType)}</encryptiontype>");
                                            // The external entity GUID is written directly,
                                            // because a GUID's text holds no characters that need
                                            // escaping.
                                            sw.WriteLine($"            <externalentityguid>{connectedCamera.ExternalEntityGuid}</externalentityguid>");
                                            sw.WriteLine($"            <geographicallocation>{XmlEsc(connectedCamera.GeographicalLocation)}</geographicallocation>");
                                            sw.WriteLine($"            <hardwarecapabilities>{XmlEsc(connectedCamera.HardwareCapabilities)}</hardwarecapabilities>");
                                            // The boost and capability flags that follow are
                                            // written as bare boolean text.
                                            sw.WriteLine($"            <isboostqualityoneventrecordingenabled>{connectedCamera.IsBoostQualityOnEventRecordingEnabled}</isboostqualityoneventrecordingenabled>");
                                            sw.WriteLine($"            <isboostqualityonmanualrecordingenabled>{connectedCamera.IsBoostQualityOnManualRecordingEnabled}</isboostqualityonmanualrecordingenabled>");
                                            sw.WriteLine($"            <isdvrinput>{connectedCamera.IsDVRInput}</isdvrinput>");
                                            sw.WriteLine($"            <isghostcamera>{connectedCamera.IsGhostCamera}</isghostcamera>");
                                            sw.WriteLine($"            <isoverlaysupported>{connectedCamera.IsOverlaySupported}</isoverlaysupported>");
                                            sw.WriteLine($"            <isprivacyprotected>{connectedCamera.IsPrivacyProtected}</isprivacyprotected>");
                                            sw.WriteLine($"            <isptz>{connectedCamera.IsPtz}</isptz>");
                                            sw.WriteLine($"            <issequence>{connectedCamera.IsSequence}</issequence>");
                                            // The locking fields are written next to each other,
                                            // so a consumer can read the lock state together with
                                            // who holds it.
                                            sw.WriteLine($"            <lockingapplicationid>{XmlEsc(connectedCamera.LockingApplicationId)}</lockingapplicationid>");
                                            sw.WriteLine($"            <lockinguserid>{connectedCamera.LockingUserId}</lockinguserid>");
                                            sw.WriteLine($"            <lockingusermultilevelinfo>{XmlEsc(connectedCamera.LockingUserMultilevelInfo)}</lockingusermultilevelinfo>");
                                            sw.WriteLine($"            <lockstate>{XmlEsc(connectedCamera.LockState)}</lockstate>");
                                            sw.WriteLine($"            <metadatastreams>{XmlEsc(connectedCamera.MetadataStreams)}</metadatastreams>");
                                            sw.WriteLine($"            <motiondetectioncapabilities>{XmlEsc(connectedCamera.MotionDetectionCapabilities)}</motiondetectioncapabilities>");
                                            sw.WriteLine($"            <motiondetectionconfigurations>{XmlEsc(connectedCamera.MotionDetectionConfigurations)}</motiondetectionconfigurations>");
                                            // The PTZ numbers are written directly and the PTZ
                                            // text fields are escaped, so each field keeps the
                                            // form it has in the record.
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
                                            // The source archivers, stream usages and encoder
                                            // commands are joined the same way as certificates. A
                                            // null collection gives an empty element, not the word
                                            // None.
                                            sw.WriteLine($"            <sourcearchivers>{XmlEsc(connectedCamera.SourceArchivers != null ? string.Join(", ", connectedCamera.SourceArchivers) : "")}</sourcearchivers>");
                                            sw.WriteLine($"            <streamusages>{XmlEsc(connectedCamera.StreamUsages != null ? string.Join(", ", connectedCamera.StreamUsages) : "")}</streamusages>");
                                            sw.WriteLine($"            <supportedencodercommands>{XmlEsc(connectedCamera.SupportedEncoderCommands != null ? string.Join(", ", connectedCamera.SupportedEncoderCommands) : "")}</supportedencodercommands>");
                                            sw.WriteLine($"            <supportslivestreaming>{connectedCamera.SupportsLiveStreaming}</supportslivestreaming>");
                                            // The thumbnail is embedded as base64 PNG bytes
                                            // inline, so this single element can be much larger
                                            // than the rest of the record.
                                            sw.WriteLine($"            <thumbnail>{(connectedCamera.Thumbnail != null ? Convert.ToBase64String(ImageToByteArray(connectedCamera.Thumbnail)) : "")}</thumbnail>");
                                            // The time zone is written from its ToString form
                                            // through XmlEsc.
                                            sw.WriteLine($"            <timezone>{XmlEsc(connectedCamera.TimeZone)}</timezone>");
                                            sw.WriteLine($"            <usecustomrecordingsettings>{XmlEsc(connectedCamera.UseCustomRecordingSettings)}</usecustomrecordingsettings>");
                                            sw.WriteLine($"            <videosignalrate>{XmlEsc(connectedCamera.VideoSignalRate)}</videosignalrate>");
                                            // The text is written without escaping. A GUID
                                            // contains only hex digits and hyphens, so it needs
                                            // none.
                                            sw.WriteLine($"            <thumbnail_path>?=thunbnail_guid={connectedCamera.Guid}</thumbnail_path>");
                                            // The camera's dates follow the same ToString form as
                                            // the decoder dates, so both depend on the current
                                            // culture when they are date values.
                                            sw.WriteLine($"            <createdon>{XmlEsc(connectedCamera.CreatedOn)}</createdon>");
                                            sw.WriteLine($"            <modifiedon>{XmlEsc(connectedCamera.ModifiedOn)}</modifiedon>");
                                            // The last-seen and last-lost times are escaped from
                                            // their text forms, so an unset value gives an empty
                                            // element.
                                            sw.WriteLine($"            <lastseentime>{XmlEsc(connectedCamera.LastSeenTime)}</lastseentime>");
                                            sw.WriteLine($"            <lastlosttime>{XmlEsc(connectedCamera.LastLostTime)}</lastlosttime>");
                                            sw.WriteLine($"            <isencrypted>{connectedCamera.IsEncrypted}</isencrypted>");
                                            // The camera element closes here. The decoder element
                                            // is closed after this branch, in both outcomes.
                                            sw.WriteLine($"          </connectedcamera>");

                                            // Both debug markers come after </connectedcamera> has
                                            // been handed to the writer, so they confirm that the
                                            // camera element was written out in full.
                                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG] *** FINISHED WRITING NESTED CAMERA XML FOR {connectedCamera.Name} ***");
                                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG] *** XML INCLUDES 58+ CAMERA ATTRIBUTES ***");
                                        }
                        else
                        {
                            // This branch is reached when the GUID was set but neither the list
                            // nor the SDK produced a camera.
                            if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Writing <connectedcamera>None</connectedcamera> - camera not found or invalid");
                            // Both the "camera not found" and "no entity" paths write the literal
                            // text None, so consumers must treat None as "no camera".
                            sw.WriteLine($"          <connectedcamera>None</connectedcamera>");
                        }

                        // Each branch closes the decoder element itself, so every outcome of the
                        // lookup writes exactly one </decoder>.
                        sw.WriteLine("        </decoder>");
                        // Flushing after each decoder keeps every completed decoder on disk even
                        // if a later step throws.
                        sw.Flush();
                    }
                    else
                    {
                        // This branch is reached when both connection GUIDs are empty, so no
                        // lookup was tried.
                        if (debugMode) Console.WriteLine($"[CAMERA DEBUG]   Writing <connectedcamera>None</connectedcamera> - no valid connected entity GUID");
                        // The same None marker is written as in the not-found branch, so the file
                        // alone cannot show which of the two cases happened.
                        sw.WriteLine($"          <connectedcamera>None</connectedcamera>");
                        
                        // This branch repeats the close and flush so that a decoder with no GUID
                        // ends its element the same way as one that went through the lookup.
                        sw.WriteLine("        </decoder>");
                        sw.Flush();
                    }
                                }
                                catch (Exception ex)
                                {
                                    // The message includes the decoder name, and it is printed
                                    // only when debugMode is on.
                                    if (debugMode)
                                    {
                                        Console.WriteLine($"Error processing decoder {decoder.Name}: {ex.Message}");
                                    }
                                    // Flushing here makes whatever part of the failed decoder was
                                    // already written reach the file as well.
                                    sw.Flush();
                                }
                            } // end foreach decoder within monitor_unit

                            // The port element is closed after all of its decoders, including any
                            // decoder whose write failed partway.
                            sw.WriteLine("      </monitor_unit>");
                        } // end foreach commandPort within monitor_device

                        // Each monitor_device element closes after all of its command ports have
                        // been written.
                        sw.WriteLine("    </monitor_device>");
                    } // end foreach ipAddress in monitors

                    // The monitors element holds every device group, and the wink root element
                    // closes right after it.
                    sw.WriteLine("  </monitors>");

                    // Close the XML structure
                    sw.WriteLine("</wink>");
                }

                // This line runs only when the using block completed without an exception, so it
                // confirms that the closing tags were written.
                Console.WriteLine($"Data written to file: {fileName}");
            }
            catch (Exception ex)
            {
                // Errors such as a file that cannot be created, or a null key during grouping, are
                // reported only in debug mode. Otherwise the method returns without any message.
                if (debugMode)
                {
                    // Printing the exception object shows its type, message and stack trace.
                    // Without debug mode the caller is not told that the report failed.
                    Console.WriteLine($"Error: XML_NestedDecoderAndCameraAttribute: {ex}");
                }
            }
        }

        /// <summary>
        /// This variant writes the same grouped layout but does not escape any field. It resolves
        /// cameras only through ConnectedSequenceCurrentEntity and only when HasConnectedEntity is
        /// set, and it never queries the SDK.
        /// </summary>
        public static void XMLperLine_NestedDecoderAndCameraAttributesx(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, DateTime startExecution, Engine sdk, bool debugMode = false)
        {
            // The outer try covers file creation and grouping. A failure there ends the whole
            // report and prints something only in debug mode.
            try
            {
                // Calculate execution duration at the time of writing
                TimeSpan executionDuration = DateTime.Now - startExecution;
                // The duration is formatted from its Hours, Minutes, Seconds and Milliseconds
                // parts, so any whole days are dropped, as in the escaped variant.
                string formattedExecutionTime = $"{executionDuration.Hours:00}:{executionDuration.Minutes:00}:{executionDuration.Seconds:00}.{executionDuration.Milliseconds:000}";
                // Generate the timestamp for the filename
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // A run at 14:05:09 gives a name ending in _140509.xml, which is the same pattern
                // as every other file writer here.
                string fileName = $"ProcessSecurityCenterData_{timestamp}.xml";
                // The output file is named the same way as in the escaped variant, so a later run
                // in the same second overwrites it.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    // Write the XML header with dynamic attributes
                    sw.WriteLine($"<wink report_time=\"{DateTime.Now.ToString()}\" generation_duration=\"{formattedExecutionTime}\">");

                    // Write XML line nested data structure
                    sw.WriteLine($"<decoders decoder_count=\"{decoders.Count}\" camera_count=\"{cameras.Count}\">");
                    
                    // Group decoders by IP address and then by command port
                    Dictionary<string, Dictionary<string, List<DecoderAttributes>>> groupedDecoders = new Dictionary<string, Dictionary<string, List<DecoderAttributes>>>();
                    
                    // A null IPAddress or CommandPort throws inside this loop. That ends the
                    // report through the outer catch, before any decoder has been written.
                    foreach (var decoder in decoders)
                    {
                        string ipAddress = decoder.IPAddress;
                        string commandPort = decoder.CommandPort;
                        
                        // This has the same grouping rules as above. Each IP group and port list
                        // exists only once a decoder has been added to it.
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
                    
                    // The elements here are written with no indentation, and attribute values are
                    // inserted as they are.
                    foreach (var ipAddress in groupedDecoders.Keys)
                    {
                        // The device attributes come from the first decoder of the first port
                        // group. Every group is non-empty because groups are created only when a
                        // decoder is added.
                        sw.WriteLine($"<monitor_device ipaddress=\"{ipAddress}\" macaddress=\"{groupedDecoders[ipAddress].Values.First().First().MacAddress}\" guid=\"{groupedDecoders[ipAddress].Values.First().First().Unit}\">");


                        
                        foreach (var commandPort in groupedDecoders[ipAddress].Keys)
                        {
                            // The command port is concatenated straight into the attribute value,
                            // without XmlAttr.
                            sw.WriteLine("<monitor_unit commandport=\"" + commandPort + "\">");
      
                            // Each decoder has its own try block, so an exception from one decoder
                            // does not stop the others in the same port.
                            foreach (var decoder in groupedDecoders[ipAddress][commandPort])
                            {
                                try
                                {
                                // String concatenation treats a null value as empty text. For
                                // example, a null Description gives
                                // <description><![CDATA[]]></description>.
                                sw.WriteLine("<decoder>");
                                sw.WriteLine($"<guid>{decoder.Guid}</guid>");
                                // Names go into CDATA unchanged here, so the text is copied as is.
                                sw.WriteLine("<name><![CDATA[" + decoder.Name + "]]></name>");
                                // Description and custom fields are copied into CDATA without
                                // splitting any "]]>" they contain.
                                sw.WriteLine("<description><![CDATA[" + decoder.Description + "]]></description>");
                                sw.WriteLine("<custom_fields><![CDATA[" + decoder.CustomFields + "]]></custom_fields>");
                                sw.WriteLine($"<isonline>{decoder.IsOnline}</isonline>");
                                sw.WriteLine($"<isdisposed>{decoder.IsDisposed}</isdisposed>");
                                sw.WriteLine($"<isinmaintenance>{decoder.IsInMaintenance}</isinmaintenance>");
                                // The running state and connection fields are added through string
                                // concatenation, which calls ToString on values that are not
                                // strings.
                                sw.WriteLine("<runningstate>" + decoder.RunningState + "</runningstate>");
                                sw.WriteLine($"<hasconnectedentity>{decoder.HasConnectedEntity}</hasconnectedentity>");
                                sw.WriteLine($"<udpport>{decoder.UdpPort}</udpport>");
                                sw.WriteLine("<streamconnectiontype>" + decoder.StreamConnectionType + "</streamconnectiontype>");
                                sw.WriteLine("<supportedconnectiontypes>" + decoder.SupportedConnectionTypes + "</supportedconnectiontypes>");
                                sw.WriteLine("<videosignalrate>" + decoder.VideoSignalRate + "</videosignalrate>");
                                sw.WriteLine("<longitude>" + decoder.UnitLong + "</longitude>");
                                sw.WriteLine("<latitude>" + decoder.UnitLat + "</latitude>");
                                sw.WriteLine("<monitorgroup>" + decoder.MonitorGroup + "</monitorgroup>");
                                // ConnectedEntity is written for reference only. The camera lookup
                                // below uses only the sequence GUID.
                                sw.WriteLine("<connectedentity>" + decoder.ConnectedEntity + "</connectedentity>");
                                sw.WriteLine($"<connectedsequencecurrententity>{decoder.ConnectedSequenceCurrentEntity}</connectedsequencecurrententity>");
                                sw.WriteLine("<createdon>" + decoder.CreatedOn + "</createdon>");
                                // The decoder block in this variant ends at the dates, without the
                                // alarm, status-change or unit hardware fields that the escaped
                                // variant writes.
                                sw.WriteLine("<modifiedon>" + decoder.ModifiedOn + "</modifiedon>");

                                // Find and nest ALL camera attributes if available
                                if (decoder.HasConnectedEntity && decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                                {
                                    // Only the sequence GUID is searched, and only when
                                    // HasConnectedEntity is true. A decoder linked only through
                                    // ConnectedEntity therefore gets None here.
                                    var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == decoder.ConnectedSequenceCurrentEntity);
                                    if (connectedCamera != null)
                                    {
                                            // The camera element is nested directly inside the
                                            // decoder, with the same field order as the escaped
                                            // variant up to the thumbnail.
                                            sw.WriteLine("<connectedcamera>");
                                            sw.WriteLine($"<guid>{connectedCamera.Guid}</guid>");
                                            sw.WriteLine("<name><![CDATA[" + connectedCamera.Name + "]]></name>");
                                            sw.WriteLine("<description><![CDATA[" + connectedCamera.Description + "]]></description>");
                                            sw.WriteLine("<isblocked>" + connectedCamera.IsBlocked + "</isblocked>");
                                            sw.WriteLine("<isonline>" + connectedCamera.IsOnline + "</isonline>");
                                            sw.WriteLine("<isinmaintenance>" + connectedCamera.IsInMaintenance + "</isinmaintenance>");
                                            sw.WriteLine("<manufacturer><![CDATA[" + connectedCamera.Manufacturer + "]]></manufacturer>");
                                            sw.WriteLine("<model><![CDATA[" + connectedCamera.Model + "]]></model>");
                                            sw.WriteLine("<resolution>" + connectedCamera.Resolution + "</resolution>");
                                            sw.WriteLine($"<bitrate>{connectedCamera.BitRate}</bitrate>");
                                            sw.WriteLine($"<imagequality>{connectedCamera.ImageQuality}</imagequality>");
                                            sw.WriteLine("<framerate>"+ connectedCamera.FrameRate + "</framerate>");
                                            sw.WriteLine($"<keyframeinterval>{connectedCamera.KeyFrameInterval}</keyframeinterval>");
                                            sw.WriteLine($"<keyframeintervalunits>{connectedCamera.KeyFrameIntervalUnits}</keyframeintervalunits>");
                                            // Collections are joined with ", ", and a null
                                            // collection gives an empty element, as in the escaped
                                            // variant.
                                            sw.WriteLine("<streams>" + (connectedCamera.Streams != null ? string.Join(", ", connectedCamera.Streams) : "") + "</streams>");
                                            sw.WriteLine("<streamusage>" + connectedCamera.StreamUsage + "</streamusage>");
                                            sw.WriteLine("<gps_location>" + connectedCamera.GPS_Location + "</gps_location>");
                                            sw.WriteLine("<gps_x><![CDATA[" + connectedCamera.GPS_x + "]]></gps_x>");
                                            sw.WriteLine("<gps_y><![CDATA[" + connectedCamera.GPS_y + "]]></gps_y>");
                                            sw.WriteLine("<longitude><![CDATA[" + connectedCamera.Longitude + "]]></longitude>");
                                            sw.WriteLine("<latitude><![CDATA[" + connectedCamera.Latitude + "]]></latitude>");
                                            sw.WriteLine("<runningstate>" + connectedCamera.RunningState + "</runningstate>");
                                            sw.WriteLine("<logicalid>" + connectedCamera.LogicalId + "</logicalid>");
                                            sw.WriteLine("<videoformat>" + connectedCamera.VideoFormat + "</videoformat>");
                                            sw.WriteLine("<recordingmode>" + connectedCamera.RecordingMode + "</recordingmode>");
                                            sw.WriteLine("<networksetting>" + connectedCamera.NetworkSetting + "</networksetting>");
                                            sw.WriteLine("<multicastaddress>" + connectedCamera.MulticastAddress + "</multicastaddress>");
                                            sw.WriteLine("<port>" + connectedCamera.Port + "</port>");
                                            sw.WriteLine("<trickling>" + connectedCamera.Trickling + "</trickling>");
                                            sw.WriteLine("<unitfirmwareversion>" + connectedCamera.UnitFirmwareVersion + "</unitfirmwareversion>");
                                            sw.WriteLine("<unitipaddress>" + connectedCamera.UnitIpAddress + "</unitipaddress>");
                                            sw.WriteLine($"<retentionperiod>{connectedCamera.RetentionPeriod}</retentionperiod>");
                                            sw.WriteLine("<camerasubtype>" + connectedCamera.CameraSubType + "</camerasubtype>");
                                            sw.WriteLine("<certificates>" + (connectedCamera.Certificates != null ? string.Join(", ", connectedCamera.Certificates) : "") + "</certificates>");
                                            sw.WriteLine("<currentsignalstate>" + connectedCamera.CurrentSignalState + "</currentsignalstate>");
                                            sw.WriteLine("<digitalzoompresets>" + (connectedCamera.DigitalZoomPresets != null ? string.Join(", ", connectedCamera.DigitalZoomPresets) : "") + "</digitalzoompresets>");
                                            sw.WriteLine("<encryptiontype>" + connectedCamera.EncryptionType + "</encryptiontype>");
                                            sw.WriteLine($"<externalentityguid>{connectedCamera.ExternalEntityGuid}</externalentityguid>");
                                            sw.WriteLine("<geographicallocation>" + connectedCamera.GeographicalLocation + "</geographicallocation>");
                                            sw.WriteLine("<hardwarecapabilities>" + connectedCamera.HardwareCapabilities + "</hardwarecapabilities>");
                                            sw.WriteLine("<isboostqualityoneventrecordingenabled>" + connectedCamera.IsBoostQualityOnEventRecordingEnabled + "</isboostqualityoneventrecordingenabled>");
                                            sw.WriteLine("<isboostqualityonmanualrecordingenabled>" + connectedCamera.IsBoostQualityOnManualRecordingEnabled + "</isboostqualityonmanualrecordingenabled>");
                                            sw.WriteLine("<isdvrinput>" + connectedCamera.IsDVRInput + "</isdvrinput>");
                                            sw.WriteLine("<isghostcamera>" + connectedCamera.IsGhostCamera + "</isghostcamera>");
                                            sw.WriteLine("<isoverlaysupported>" + connectedCamera.IsOverlaySupported + "</isoverlaysupported>");
                                            sw.WriteLine("<isprivacyprotected>" + connectedCamera.IsPrivacyProtected + "</isprivacyprotected>");
                                            sw.WriteLine("<isptz>" + connectedCamera.IsPtz + "</isptz>");
                                            sw.WriteLine("<issequence>" + connectedCamera.IsSequence + "</issequence>");
                                            sw.WriteLine("<lockingapplicationid>" + connectedCamera.LockingApplicationId + "</lockingapplicationid>");
                                            sw.WriteLine($"<lockinguserid>{connectedCamera.LockingUserId}</lockinguserid>");
                                            sw.WriteLine("<lockingusermultilevelinfo>" + connectedCamera.LockingUserMultilevelInfo + "</lockingusermultilevelinfo>");
                                            sw.WriteLine("<lockstate>" + connectedCamera.LockState + "</lockstate>");
                                            sw.WriteLine("<metadatastreams>" + connectedCamera.MetadataStreams + "</metadatastreams>");
                                            sw.WriteLine("<motiondetectioncapabilities>" + connectedCamera.MotionDetectionCapabilities + "</motiondetectioncapabilities>");
                                            sw.WriteLine("<motiondetectionconfigurations>" + connectedCamera.MotionDetectionConfigurations + "</motiondetectionconfigurations>");
                                            sw.WriteLine($"<ptzaddress>{connectedCamera.PtzAddress}</ptzaddress>");
                                            sw.WriteLine("<ptzcapabilities>" + connectedCamera.PtzCapabilities + "</ptzcapabilities>");
                                            sw.WriteLine($"<ptzidleactionnumber>{connectedCamera.PtzIdleActionNumber}</ptzidleactionnumber>");
                                            sw.WriteLine("<ptzidlecommand>" + connectedCamera.PtzIdleCommand + "</ptzidlecommand>");
                                            sw.WriteLine($"<ptzidledelay>{connectedCamera.PtzIdleDelay}</ptzidledelay>");
                                            sw.WriteLine($"<ptzlockdelay>{connectedCamera.PtzLockDelay}</ptzlockdelay>");
                                            sw.WriteLine("<ptzprotocol>" + connectedCamera.PtzProtocol + "</ptzprotocol>");
                                            sw.WriteLine($"<ptzserialportid>{connectedCamera.PtzSerialPortId}</ptzserialportid>");
                                            sw.WriteLine("<recordingconfiguration>" + connectedCamera.RecordingConfiguration + "</recordingconfiguration>");
                                            sw.WriteLine("<recordingstate>" + connectedCamera.RecordingState + "</recordingstate>");
                                            sw.WriteLine("<role>" + connectedCamera.Role + "</role>");
                                            sw.WriteLine($"<roleguid>{connectedCamera.RoleGuid}</roleguid>");
                                            sw.WriteLine("<scheduledvideoattributes>" + connectedCamera.ScheduledVideoAttributes + "</scheduledvideoattributes>");
                                            sw.WriteLine("<sourcearchivers>" + (connectedCamera.SourceArchivers != null ? string.Join(", ", connectedCamera.SourceArchivers) : "") + "</sourcearchivers>");
                                            sw.WriteLine("<streamusages>" + (connectedCamera.StreamUsages != null ? string.Join(", ", connectedCamera.StreamUsages) : "") + "</streamusages>");
                                            sw.WriteLine("<supportedencodercommands>" + (connectedCamera.SupportedEncoderCommands != null ? string.Join(", ", connectedCamera.SupportedEncoderCommands) : "") + "</supportedencodercommands>");
                                            sw.WriteLine($"<supportslivestreaming>{connectedCamera.SupportsLiveStreaming}</supportslivestreaming>");
                                            // The thumbnail is written as base64-encoded PNG bytes
                                            // produced by ImageToByteArray.
                                            sw.WriteLine("<thumbnail>" + (connectedCamera.Thumbnail != null ? Convert.ToBase64String(ImageToByteArray(connectedCamera.Thumbnail)) : "") + "</thumbnail>");
                                            // The fields from here to the dates are copied as they
                                            // are, with the thumbnail path built from the camera
                                            // GUID.
                                            sw.WriteLine("<timezone>" + connectedCamera.TimeZone + "</timezone>");
                                            sw.WriteLine("<usecustomrecordingsettings>" + connectedCamera.UseCustomRecordingSettings + "</usecustomrecordingsettings>");
                                            sw.WriteLine("<videosignalrate>" + connectedCamera.VideoSignalRate + "</videosignalrate>");
                                            sw.WriteLine("<multicastaddress>" + connectedCamera.MulticastAddress.ToString() + "</multicastaddress>");
                                            // The thumbnail path is a fixed query-like string with
                                            // the camera GUID appended at the end.
                                            sw.WriteLine($"<thumbnail_path>?=thunbnail_guid={connectedCamera.Guid}</thumbnail_path>");
                                            sw.WriteLine("<createdon>" + connectedCamera.CreatedOn + "</createdon>");
                                            sw.WriteLine("<modifiedon>" + connectedCamera.ModifiedOn + "</modifiedon>");
                                            // This variant writes no last-seen, last-lost or
                                            // encryption fields before closing the camera element.
                                            sw.WriteLine("</connectedcamera>");
                                    }
                                    else
                                    {
                                        // The camera is not in the list. No SDK fallback exists in
                                        // this variant, so the lookup ends here.
                                        sw.WriteLine("<connectedcamera>None</connectedcamera>");
                                    }
                                }
                                else
                                {
                                    // The decoder either has HasConnectedEntity false or has an
                                    // empty sequence GUID.
                                    sw.WriteLine("<connectedcamera>None</connectedcamera>");
                                }
                                    
                                // The decoder element is closed and flushed before the next
                                // decoder, so completed decoders are on disk if a later one fails.
                                sw.WriteLine("</decoder>");
                                // This flush after each decoder keeps completed decoders in the
                                // file if a later one fails.
                                sw.Flush();
                                }
                                catch (Exception ex)
                                {
                                    // The error message is printed only in debug mode. In both
                                    // modes the flush below keeps the partial output in the file.
                                    if (debugMode)
                                    {
                                        Console.WriteLine($"Error processing decoder {decoder.Name}: {ex.Message}");
                                    }
                                    sw.Flush();
                                }
                            }
                            
                            // The monitor_unit element closes after every decoder that was grouped
                            // under this command port.
                            sw.WriteLine("</monitor_unit>");
                        }
                        
                        // The monitor_device element closes after all of its command ports have
                        // been written.
                        sw.WriteLine("</monitor_device>");
                    }
                    // The device groups sit inside <decoders> here, while the escaped variant
                    // places them inside <monitors>. Both are wrapped in <wink>.
                    sw.WriteLine("</decoders>");
                    sw.WriteLine("</wink>");
                }
                // The file name is printed only when the whole document was written without an
                // exception escaping.
                Console.WriteLine($"Data written to file: {fileName}");
            }
            catch (Exception ex)
            {
                if (debugMode)
                {
                    // The message text names a different method, so a console log line does not
                    // show which writer failed.
                    Console.WriteLine($"Error: XML_NestedDecoderAndCameraAttribute: {ex}");
                }
            }
        }

        /// <summary>
        /// This is a flat layout with no device or port grouping. The unit's IP address, MAC
        /// address, command port and coordinates are repeated inside every decoder instead.
        /// </summary>
        public static void XMLperLine_NestedDecoderAndCameraAttributes_beforePelderia(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, DateTime startExecution, bool debugMode = false)
        {
            // The output has a single <decoders> root with no <wink> wrapper and no grouping, so
            // decoders appear in input-list order.
            try
            {
                // Calculate execution duration at the time of writing
                TimeSpan executionDuration = DateTime.Now - startExecution;
                // The duration is taken when this method starts and is formatted without days, the
                // same as in the other writers.
                string formattedExecutionTime = $"{executionDuration.Hours:00}:{executionDuration.Minutes:00}:{executionDuration.Seconds:00}.{executionDuration.Milliseconds:000}";
                // Generate the timestamp for the filename
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // The file name uses the same pattern as the other writers, so whichever writer
                // runs last within one second sets the file's content.
                string fileName = $"ProcessSecurityCenterData_{timestamp}.xml";
                // Nothing about the unit is grouped here. Each decoder carries its own unit fields
                // instead.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    // Write the XML header with dynamic attributes
                    sw.WriteLine("<decoders decoder_count=\"" + decoders.Count.ToString() + "\"  camera_count=\"" + cameras.Count.ToString() + "\" report_time=\"" + DateTime.Now.ToString() + "\" generation_duration=\"" + formattedExecutionTime + "\">");
                    // The decoders are written one by one, in the order of the input list.
                    foreach (var decoder in decoders)
                    {
                        // A failure on one decoder is caught so the loop continues with the next.
                        try
                        {
                            // Each decoder is written with two-space indentation under the root
                            // element.
                            sw.WriteLine("  <decoder>");
                                    sw.WriteLine($"    <guid>{decoder.Guid}</guid>");
                                    sw.WriteLine("    <name><![CDATA[" + decoder.Name + "]]></name>");
                                    sw.WriteLine("    <description><![CDATA[" + decoder.Description + "]]></description>");
                                    sw.WriteLine("    <custom_fields><![CDATA[" + decoder.CustomFields + "]]></custom_fields>");
                                    sw.WriteLine($"    <isonline>{decoder.IsOnline}</isonline>");
                                    sw.WriteLine($"    <isdisposed>{decoder.IsDisposed}</isdisposed>");
                                    sw.WriteLine($"    <isinmaintenance>{decoder.IsInMaintenance}</isinmaintenance>");
                                    sw.WriteLine("    <runningstate>" + decoder.RunningState + "</runningstate>");
                                    sw.WriteLine($"    <hasconnectedentity>{decoder.HasConnectedEntity}</hasconnectedentity>");
                                    sw.WriteLine($"    <udpport>{decoder.UdpPort}</udpport>");
                                    sw.WriteLine("    <streamconnectiontype>" + decoder.StreamConnectionType + "</streamconnectiontype>");
                                    sw.WriteLine("    <supportedconnectiontypes>" + decoder.SupportedConnectionTypes + "</supportedconnectiontypes>");
                                    sw.WriteLine("    <videosignalrate>" + decoder.VideoSignalRate + "</videosignalrate>");
                                    // The unit GUID, IP address, MAC address, command port and
                                    // coordinates are repeated inside every decoder. Decoders on
                                    // the same unit therefore carry identical copies of these
                                    // fields.
                                    sw.WriteLine($"    <unit>{decoder.Unit}</unit>");
                                    sw.WriteLine($"    <unit_ipaddress>{decoder.IPAddress}</unit_ipaddress>");
                                    sw.WriteLine($"    <unit_macaddress>{decoder.MacAddress}</unit_macaddress>");
                                    sw.WriteLine($"    <unit_commandport>{decoder.CommandPort}</unit_commandport>");
                                    sw.WriteLine($"    <unit_longitude>{decoder.UnitLong}</unit_longitude>");
                                    sw.WriteLine($"    <unit_latitude>{decoder.UnitLat}</unit_latitude>");
                                    sw.WriteLine("    <monitorgroup>" + decoder.MonitorGroup + "</monitorgroup>");                                    
                                    sw.WriteLine("    <connectedentity>" + decoder.ConnectedEntity + "</connectedentity>");
                                    // The sequence GUID written here is also the key used for the
                                    // camera lookup below.
                                    sw.WriteLine($"    <connectedsequencecurrententity>{decoder.ConnectedSequenceCurrentEntity}</connectedsequencecurrententity>");
                                    sw.WriteLine("    <createdon>" + decoder.CreatedOn + "</createdon>");
                                    sw.WriteLine("    <modifiedon>" + decoder.ModifiedOn + "</modifiedon>");

                            // Find and nest ALL camera attributes if available
                            if (decoder.HasConnectedEntity && decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                            {
                                // The lookup rule matches the unescaped grouped variant: the
                                // sequence GUID only, and only when HasConnectedEntity is true.
                                var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == decoder.ConnectedSequenceCurrentEntity);
                                if (connectedCamera != null)
                                {
                                            // The camera fields match the unescaped grouped
                                            // variant field for field; only the indentation is
                                            // different.
                                            sw.WriteLine("    <connectedcamera>");
                                            sw.WriteLine($"      <guid>{connectedCamera.Guid}</guid>");
                                            sw.WriteLine("      <name><![CDATA[" + connectedCamera.Name + "]]></name>");
                                            sw.WriteLine("      <description><![CDATA[" + connectedCamera.Description + "]]></description>");
                                            sw.WriteLine("      <isblocked>" + connectedCamera.IsBlocked + "</isblocked>");
                                            sw.WriteLine("      <isonline>" + connectedCamera.IsOnline + "</isonline>");
                                            sw.WriteLine("      <isinmaintenance>" + connectedCamera.IsInMaintenance + "</isinmaintenance>");
                                            sw.WriteLine("      <manufacturer><![CDATA[" + connectedCamera.Manufacturer + "]]></manufacturer>");
                                            sw.WriteLine("      <model><![CDATA[" + connectedCamera.Model + "]]></model>");
                                            sw.WriteLine("      <resolution>" + connectedCamera.Resolution + "</resolution>");
                                            sw.WriteLine($"      <bitrate>{connectedCamera.BitRate}</bitrate>");
                                            sw.WriteLine($"      <imagequality>{connectedCamera.ImageQuality}</imagequality>");
                                            sw.WriteLine("      <framerate>" + connectedCamera.FrameRate + "</framerate>");
                                            sw.WriteLine($"      <keyframeinterval>{connectedCamera.KeyFrameInterval}</keyframeinterval>");
                                            sw.WriteLine($"      <keyframeintervalunits>{connectedCamera.KeyFrameIntervalUnits}</keyframeintervalunits>");
                                            sw.WriteLine("      <streams>" + (connectedCamera.Streams != null ? string.Join(", ", connectedCamera.Streams) : "") + "</streams>");
                                            sw.WriteLine("      <streamusage>" + connectedCamera.StreamUsage + "</streamusage>");
                                            sw.WriteLine("      <gps_location>" + connectedCamera.GPS_Location + "</gps_location>");
                                            sw.WriteLine("      <gps_x><![CDATA[" + connectedCamera.GPS_x + "]]></gps_x>");
                                            sw.WriteLine("      <gps_y><![CDATA[" + connectedCamera.GPS_y + "]]></gps_y>");
                                            sw.WriteLine("      <longitude><![CDATA[" + connectedCamera.Longitude + "]]></longitude>");
                                            sw.WriteLine("      <latitude><![CDATA[" + connectedCamera.Latitude + "]]></latitude>");
                                            sw.WriteLine("      <runningstate>" + connectedCamera.RunningState + "</runningstate>");
                                            sw.WriteLine("      <logicalid>" + connectedCamera.LogicalId + "</logicalid>");
                                            sw.WriteLine("      <videoformat>" + connectedCamera.VideoFormat + "</videoformat>");
                                            sw.WriteLine("      <recordingmode>" + connectedCamera.RecordingMode + "</recordingmode>");
                                            sw.WriteLine("      <networksetting>" + connectedCamera.NetworkSetting + "</networksetting>");
                                            sw.WriteLine("      <multicastaddress>" + connectedCamera.MulticastAddress + "</multicastaddress>");
                                            sw.WriteLine("      <port>" + connectedCamera.Port + "</port>");
                                            sw.WriteLine("      <trickling>" + connectedCamera.Trickling + "</trickling>");
                                            sw.WriteLine("      <unitfirmwareversion>" + connectedCamera.UnitFirmwareVersion + "</unitfirmwareversion>");
                                            sw.WriteLine("      <unitipaddress>" + connectedCamera.UnitIpAddress + "</unitipaddress>");
                                            sw.WriteLine($"      <retentionperiod>{connectedCamera.RetentionPeriod}</retentionperiod>");
                                            sw.WriteLine("      <camerasubtype>" + connectedCamera.CameraSubType + "</camerasubtype>");
                                            sw.WriteLine("      <certificates>" + (connectedCamera.Certificates != null ? string.Join(", ", connectedCamera.Certificates) : "") + "</certificates>");
                                            sw.WriteLine("      <currentsignalstate>" + connectedCamera.CurrentSignalState + "</currentsignalstate>");
                                            sw.WriteLine("      <digitalzoompresets>" + (connectedCamera.DigitalZoomPresets != null ? string.Join(", ", connectedCamera.DigitalZoomPresets) : "") + "</digitalzoompresets>");
                                            sw.WriteLine("      <encryptiontype>" + connectedCamera.EncryptionType + "</encryptiontype>");
                                            sw.WriteLine($"      <externalentityguid>{connectedCamera.ExternalEntityGuid}</externalentityguid>");
                                            sw.WriteLine("      <geographicallocation>" + connectedCamera.GeographicalLocation + "</geographicallocation>");
                                            sw.WriteLine("      <hardwarecapabilities>" + connectedCamera.HardwareCapabilities + "</hardwarecapabilities>");
                                            sw.WriteLine("      <isboostqualityoneventrecordingenabled>" + connectedCamera.IsBoostQualityOnEventRecordingEnabled + "</isboostqualityoneventrecordingenabled>");
                                            sw.WriteLine("      <isboostqualityonmanualrecordingenabled>" + connectedCamera.IsBoostQualityOnManualRecordingEnabled + "</isboostqualityonmanualrecordingenabled>");
                                            sw.WriteLine("      <isdvrinput>" + connectedCamera.IsDVRInput + "</isdvrinput>");
                                            sw.WriteLine("      <isghostcamera>" + connectedCamera.IsGhostCamera + "</isghostcamera>");
                                            sw.WriteLine("      <isoverlaysupported>" + connectedCamera.IsOverlaySupported + "</isoverlaysupported>");
                                            sw.WriteLine("      <isprivacyprotected>" + connectedCamera.IsPrivacyProtected + "</isprivacyprotected>");
                                            sw.WriteLine("      <isptz>" + connectedCamera.IsPtz + "</isptz>");
                                            sw.WriteLine("      <issequence>" + connectedCamera.IsSequence + "</issequence>");
                                            sw.WriteLine("      <lockingapplicationid>" + connectedCamera.LockingApplicationId + "</lockingapplicationid>");
                                            sw.WriteLine($"      <lockinguserid>{connectedCamera.LockingUserId}</lockinguserid>");
                                            sw.WriteLine("      <lockingusermultilevelinfo>" + connectedCamera.LockingUserMultilevelInfo + "</lockingusermultilevelinfo>");
                                            sw.WriteLine("      <lockstate>" + connectedCamera.LockState + "</lockstate>");
                                            sw.WriteLine("      <metadatastreams>" + connectedCamera.MetadataStreams + "</metadatastreams>");
                                            sw.WriteLine("      <motiondetectioncapabilities>" + connectedCamera.MotionDetectionCapabilities + "</motiondetectioncapabilities>");
                                            sw.WriteLine("      <motiondetectionconfigurations>" + connectedCamera.MotionDetectionConfigurations + "</motiondetectionconfigurations>");
                                            sw.WriteLine($"      <ptzaddress>{connectedCamera.PtzAddress}</ptzaddress>");
                                            sw.WriteLine("      <ptzcapabilities>" + connectedCamera.PtzCapabilities + "</ptzcapabilities>");
                                            sw.WriteLine($"      <ptzidleactionnumber>{connectedCamera.PtzIdleActionNumber}</ptzidleactionnumber>");
                                            sw.WriteLine("      <ptzidlecommand>" + connectedCamera.PtzIdleCommand + "</ptzidlecommand>");
                                            sw.WriteLine($"      <ptzidledelay>{connectedCamera.PtzIdleDelay}</ptzidledelay>");
                                            sw.WriteLine($"      <ptzlockdelay>{connectedCamera.PtzLockDelay}</ptzlockdelay>");
                                            sw.WriteLine("      <ptzprotocol>" + connectedCamera.PtzProtocol + "</ptzprotocol>");
                                            sw.WriteLine($"      <ptzserialportid>{connectedCamera.PtzSerialPortId}</ptzserialportid>");
                                            sw.WriteLine("      <recordingconfiguration>" + connectedCamera.RecordingConfiguration + "</recordingconfiguration>");
                                            sw.WriteLine("      <recordingstate>" + connectedCamera.RecordingState + "</recordingstate>");
                                            sw.WriteLine("      <role>" + connectedCamera.Role + "</role>");
                                            sw.WriteLine($"      <roleguid>{connectedCamera.RoleGuid}</roleguid>");
                                            sw.WriteLine("      <scheduledvideoattributes>" + connectedCamera.ScheduledVideoAttributes + "</scheduledvideoattributes>");
                                            sw.WriteLine("      <sourcearchivers>" + (connectedCamera.SourceArchivers != null ? string.Join(", ", connectedCamera.SourceArchivers) : "") + "</sourcearchivers>");
                                            sw.WriteLine("      <streamusages>" + (connectedCamera.StreamUsages != null ? string.Join(", ", connectedCamera.StreamUsages) : "") + "</streamusages>");
                                            sw.WriteLine("      <supportedencodercommands>" + (connectedCamera.SupportedEncoderCommands != null ? string.Join(", ", connectedCamera.SupportedEncoderCommands) : "") + "</supportedencodercommands>");
                                            sw.WriteLine($"      <supportslivestreaming>{connectedCamera.SupportsLiveStreaming}</supportslivestreaming>");
                                            // The thumbnail is encoded again for every decoder
                                            // that shows this camera, as in the grouped writers.
                                            sw.WriteLine("      <thumbnail>" + (connectedCamera.Thumbnail != null ? Convert.ToBase64String(ImageToByteArray(connectedCamera.Thumbnail)) : "") + "</thumbnail>");
                                            sw.WriteLine("      <timezone>" + connectedCamera.TimeZone + "</timezone>");
                                            sw.WriteLine("      <usecustomrecordingsettings>" + connectedCamera.UseCustomRecordingSettings + "</usecustomrecordingsettings>");
                                            sw.WriteLine("      <videosignalrate>" + connectedCamera.VideoSignalRate + "</videosignalrate>");
                                            sw.WriteLine("      <multicastaddress>" + connectedCamera.MulticastAddress.ToString() + "</multicastaddress>");
                                            sw.WriteLine($"      <thumbnail_path>?=thunbnail_guid={connectedCamera.Guid}</thumbnail_path>");
                                            // The camera's dates are written as they are, from
                                            // their ToString form.
                                            sw.WriteLine("      <createdon>" + connectedCamera.CreatedOn + "</createdon>");
                                            sw.WriteLine("      <modifiedon>" + connectedCamera.ModifiedOn + "</modifiedon>");
                                            sw.WriteLine("    </connectedcamera>");
                                        }
                                        else
                                        {
                                            // The camera is not in the list, so this decoder gets
                                            // the None marker.
                                            sw.WriteLine("    <connectedcamera>None</connectedcamera>");
                                        }
                                    }
                                    else
                                    {
                                        // A decoder with no connected entity, or with an empty
                                        // sequence GUID, gets the same None marker.
                                        sw.WriteLine("    <connectedcamera>None</connectedcamera>");
                                    }
                            
                            // The decoder element is closed before the flush, so each complete
                            // decoder reaches the file as a whole element.
                            sw.WriteLine("  </decoder>");
                            // This flush after each decoder keeps completed records on disk.
                            sw.Flush();
                        }
                        catch (Exception ex)
                        {
                            if (debugMode)
                            {
                                // Only the decoder name and the exception message are printed, and
                                // only in debug mode.
                                Console.WriteLine($"Error processing decoder {decoder.Name}: {ex.Message}");
                            }
                            sw.Flush();
                        }
                    }
            
                    // The root closes after the loop. Decoders that failed partway leave their
                    // open elements inside it.
                    sw.WriteLine("</decoders>");
                }
        
                // The confirmation is printed only when the using block exits normally.
                Console.WriteLine($"Data written to file: {fileName}");
            }
            catch (Exception ex)
            {
                if (debugMode)
                {
                    Console.WriteLine($"Error: XML_NestedDecoderAndCameraAttribute: {ex}");
                }
            }
        }
        /// <summary>
        /// The image is encoded as PNG in memory. ToArray copies the bytes out before the stream is
        /// disposed, so the returned array stays valid.
        /// </summary>
        private static byte[] ImageToByteArray(Bitmap bitmap)
        {
            // The MemoryStream grows as needed, so the size of the bitmap does not have to be
            // known beforehand.
            using (MemoryStream ms = new MemoryStream())
            {
                // Saving as PNG keeps the pixels exactly. The base64 text is about four thirds the
                // length of these bytes.
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        // ===========================
        // Method: XML_NestedDecoderAndCameraAttributes
        // ---------------------------
        // This method outputs the decoder data in XML format with nested camera information,
        // including both the execution date and total execution time as attributes
        // of the <decoders> opening tag, before any decoder elements.
        // ---------------------------    
               public static void XML_NestedDecoderAndCameraAttributes(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, DateTime startExecution, bool debugMode =false)
        {

            // The whole document is built in memory first. An exception before File.WriteAllText
            // therefore leaves no file at all, instead of a partial one.
            try
            {
               
                // The duration is measured when this method starts, so it excludes the time spent
                // building and writing the output.
                TimeSpan executionDuration = DateTime.Now - startExecution;
                // Whole days are dropped here too. For example, 25 hours and 3 seconds is shown as
                // "01:00:03.000".
                string formattedExecutionTime = $"{executionDuration.Hours:00}:{executionDuration.Minutes:00}:{executionDuration.Seconds:00}.{executionDuration.Milliseconds:000}";                

                // Build XML manually so we can place the execution values on the <decoders> tag
                StringBuilder sb = new StringBuilder();
                
                // The root element has two leading spaces and carries the counts and the timing,
                // with report_time in the current culture's format.
                sb.AppendLine("  <decoders decoder_count=\"" + decoders.Count.ToString() + "\"  camera_count=\"" + cameras.Count.ToString() + "\" report_time=\"" + DateTime.Now.ToString() + "\" generation_duration=\"" + formattedExecutionTime + "\">");
                
                // Append decoder elements with nested camera information
                foreach (var decoder in decoders)
                {
                    // Each decoder is appended as one block, with no per-decoder try block. One
                    // failing decoder ends the whole method through the outer catch.
                    sb.AppendLine("  <decoder>");
                    sb.AppendLine($"    <guid>{decoder.Guid}</guid>");
                    sb.AppendLine("    <name><![CDATA[" + decoder.Name + "]]></name>");
                    // This variant writes no custom_fields element and no unit network fields;
                    // only the unit GUID appears, a few lines below.
                    sb.AppendLine("    <description><![CDATA[" + decoder.Description + "]]></description>");
                    sb.AppendLine($"    <isonline>{decoder.IsOnline}</isonline>");
                    sb.AppendLine($"    <isdisposed>{decoder.IsDisposed}</isdisposed>");
                    sb.AppendLine($"    <isinmaintenance>{decoder.IsInMaintenance}</isinmaintenance>");
                    sb.AppendLine("    <runningstate>" + decoder.RunningState + "</runningstate>");
                    sb.AppendLine($"    <hasconnectedentity>{decoder.HasConnectedEntity}</hasconnectedentity>");
                    sb.AppendLine($"    <udpport>{decoder.UdpPort}</udpport>");
                    sb.AppendLine("    <streamconnectiontype>" + decoder.StreamConnectionType + "</streamconnectiontype>");
                    sb.AppendLine("    <supportedconnectiontypes>" + decoder.SupportedConnectionTypes + "</supportedconnectiontypes>");
                    sb.AppendLine("    <videosignalrate>" + decoder.VideoSignalRate + "</videosignalrate>");
                    // The unit GUID is the only unit field in this layout.
                    sb.AppendLine($"    <unit>{decoder.Unit}</unit>");
                    sb.AppendLine("    <monitorgroup>" + decoder.MonitorGroup + "</monitorgroup>");
                    sb.AppendLine("    <connectedentity>" + decoder.ConnectedEntity + "</connectedentity>");
                    sb.AppendLine($"    <connectedsequencecurrententity>{decoder.ConnectedSequenceCurrentEntity}</connectedsequencecurrententity>");
                    sb.AppendLine("    <createdon>" + decoder.CreatedOn + "</createdon>");
                    sb.AppendLine("    <modifiedon>" + decoder.ModifiedOn + "</modifiedon>");
        

                    // Find and nest complete camera information if available
                    if (decoder.HasConnectedEntity && decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                    {
                        // The lookup uses the sequence GUID only, and only when HasConnectedEntity
                        // is true, the same rule as the console listing.
                        var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == decoder.ConnectedSequenceCurrentEntity);
                        if (connectedCamera != null)
                        {
                            // This camera element holds a smaller set of fields than the file
                            // writers above, with no capability, PTZ, locking or thumbnail data.
                            sb.AppendLine("    <connectedcamera>");
                            sb.AppendLine($"      <guid>{connectedCamera.Guid}</guid>");
                            sb.AppendLine("      <name><![CDATA[" + connectedCamera.Name + "]]></name>");
                            sb.AppendLine("      <description><![CDATA[" + connectedCamera.Description + "]]></description>");
                            sb.AppendLine("      <isblocked>" + connectedCamera.IsBlocked + "</isblocked>");
                            sb.AppendLine("      <isonline>" + connectedCamera.IsOnline + "</isonline>");
                            sb.AppendLine("      <isinmaintenance>" + connectedCamera.IsInMaintenance + "</isinmaintenance>");
                            // Manufacturer and model are plain element text here, not CDATA.
                            sb.AppendLine("      <manufacturer>" + connectedCamera.Manufacturer + "</manufacturer>");
                            sb.AppendLine("      <model>" + connectedCamera.Model + "</model>");
                            sb.AppendLine("      <resolution>" + connectedCamera.Resolution + "</resolution>");
                            sb.AppendLine($"      <bitrate>{connectedCamera.BitRate}</bitrate>");
                            sb.AppendLine($"      <imagequality>{connectedCamera.ImageQuality}</imagequality>");
                            sb.AppendLine("      <framerate>" + connectedCamera.FrameRate + "</framerate>");
                            sb.AppendLine($"      <keyframeinterval>{connectedCamera.KeyFrameInterval}</keyframeinterval>");
                            sb.AppendLine($"      <keyframeintervalunits>{connectedCamera.KeyFrameIntervalUnits}</keyframeintervalunits>");
                            sb.AppendLine("      <streams>" + (connectedCamera.Streams != null ? string.Join(", ", connectedCamera.Streams) : "") + "</streams>");
                            sb.AppendLine("      <streamusage>" + connectedCamera.StreamUsage + "</streamusage>");
                            sb.AppendLine("      <gps_location>" + connectedCamera.GPS_Location + "</gps_location>");
                            // The GPS X and Y values are plain text here, with no CDATA wrapping.
                            sb.AppendLine("      <gps_x>" + connectedCamera.GPS_x + "</gps_x>");
                            sb.AppendLine("      <gps_y>" + connectedCamera.GPS_y + "</gps_y>");
                            sb.AppendLine("      <videoformat>" + connectedCamera.VideoFormat + "</videoformat>");
                            sb.AppendLine("      <recordingmode>" + connectedCamera.RecordingMode + "</recordingmode>");
                            sb.AppendLine("      <networksetting>" + connectedCamera.NetworkSetting + "</networksetting>");
                            sb.AppendLine("      <multicastaddress>" + connectedCamera.MulticastAddress + "</multicastaddress>");
                            sb.AppendLine("      <port>" + connectedCamera.Port + "</port>");
                            sb.AppendLine("      <trickling>" + connectedCamera.Trickling + "</trickling>");
                            sb.AppendLine("      <unitfirmwareversion>" + connectedCamera.UnitFirmwareVersion + "</unitfirmwareversion>");
                            // The unit IP address comes from the camera record, not from the
                            // decoder.
                            sb.AppendLine("      <unitipaddress>" + connectedCamera.UnitIpAddress + "</unitipaddress>");
                            // The unit "days" is appended to the number, so this element is text
                            // rather than a bare integer.
                            sb.AppendLine($"      <retentionperiod>{connectedCamera.RetentionPeriod} days</retentionperiod>");
                            // The multicast address is written again from its ToString form, just
                            // before the thumbnail path.
                            sb.AppendLine("      <multicastaddress>" + connectedCamera.MulticastAddress.ToString() + "</multicastaddress>");
                            // The thumbnail path carries the camera GUID as text, while this
                            // layout embeds no image data.
                            sb.AppendLine($"      <thumbnail_path>?=thunbnail_guid={connectedCamera.Guid}</thumbnail_path>");
                            sb.AppendLine("      <createdon>" + connectedCamera.CreatedOn + "</createdon>");
                            sb.AppendLine("      <modifiedon>" + connectedCamera.ModifiedOn + "</modifiedon>");
                            sb.AppendLine("    </connectedcamera>");
                        }
                        else
                        {
                            // The camera GUID was not found in the list passed in.
                            sb.AppendLine("    <connectedcamera>None</connectedcamera>");
                        }
                    }
                    else
                    {
                        // The decoder has no connected entity flag, or has an empty sequence GUID.
                        sb.AppendLine("    <connectedcamera>None</connectedcamera>");
                    }

                    // Each decoder block closes here, with no flush, because the output is still
                    // only in the StringBuilder.
                    sb.AppendLine("  </decoder>");


                }
                
                // Close the decoders tag
                sb.AppendLine("</decoders>");
                
                // Display on screen
                Console.WriteLine(sb.ToString());

                // Save to file
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // The file name has one-second resolution, and File.WriteAllText replaces any
                // existing file with the same name.
                string outputPath = $"ProcessSecurityCenterData_{timestamp}.xml";
                // File.WriteAllText writes UTF-8 without a byte order mark. The same text has
                // already been printed to the console just above.
                File.WriteAllText(outputPath, sb.ToString());
                // This message follows a successful write. A failure to write skips it and goes to
                // the catch.
                Console.WriteLine($"Data written to file: {outputPath}");
            }
            catch (Exception ex)
            {
                // Errors are reported only in debug mode, and by then the console may already show
                // the full XML text.
                if (debugMode)
                {
                    Console.WriteLine($"Error: XML_NestedDecoderAndCameraAttribute: {ex}");
                }
            }
        }

        // ===========================
        // Original Method (preserved for compatibility): XML_NestedDecoderAndCameraAttributes
        // ---------------------------
        public static void XML_NestedDecoderAndCameraAttributes_old(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, bool debugMode=false)
        {
            // The output goes to the console only; this method writes no file.
            try
            {
                // Build XML manually and print it to the console
                StringBuilder sb = new StringBuilder();
                // The banner and the debug counts are part of the same printed string, so the
                // console output starts with text before the <Decoders> element.
                sb.AppendLine("### XML NESTED VIEW OF DECODERS AND CAMERAS ###");

                // In debug mode the decoder and camera counts are added to the same text, between
                // the banner and the XML.
                if (debugMode)
                {
                    sb.AppendLine("### DEBUG MODE ENABLED ###");
                    sb.AppendLine($"Total Decoders Count: {decoders.Count}");
                    sb.AppendLine($"Total Cameras Count: {cameras.Count}");
                }

                // The element names here use capital letters, such as <Decoders> and <GUID>,
                // unlike the lowercase names in the file writers.
                sb.AppendLine("<Decoders>");

                // Append each decoder in its own <Decoder> element
                foreach (var decoder in decoders)
                {
                    // Each decoder block holds basic connection fields only, with no status, dates
                    // or description.
                    sb.AppendLine("  <Decoder>");
                    sb.AppendLine($"    <GUID>{decoder.Guid}</GUID>");
                    sb.AppendLine("    <Name>" + decoder.Name + "</Name>");
                    sb.AppendLine($"    <HasConnectedEntity>{decoder.HasConnectedEntity}</HasConnectedEntity>");
                    sb.AppendLine($"    <UDPPort>{decoder.UdpPort}</UDPPort>");
                    sb.AppendLine("    <StreamConnectionType>" + decoder.StreamConnectionType + "</StreamConnectionType>");
                    sb.AppendLine("    <SupportedConnectionTypes>" + decoder.SupportedConnectionTypes + "</SupportedConnectionTypes>");
                    sb.AppendLine("    <VideoSignalRate>" + decoder.VideoSignalRate + "</VideoSignalRate>");
                    sb.AppendLine($"    <Unit>{decoder.Unit}</Unit>");
                    sb.AppendLine("    <MonitorGroup>" + decoder.MonitorGroup + "</MonitorGroup>");
                    sb.AppendLine($"    <ConnectedSequenceCurrentEntity>{decoder.ConnectedSequenceCurrentEntity}</ConnectedSequenceCurrentEntity>");
                    

                    // A camera is shown only when the decoder reports a connected entity with a
                    // non-empty sequence GUID.
                    if (decoder.HasConnectedEntity && decoder.ConnectedSequenceCurrentEntity != Guid.Empty)
                    {
                        // The first camera with a matching GUID is used, and the sequence GUID is
                        // the only key.
                        var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == decoder.ConnectedSequenceCurrentEntity);
                        if (connectedCamera != null)
                        {
                            // The camera block uses the same field set as the console listing,
                            // without the GPS fields.
                            sb.AppendLine("    <ConnectedCamera>");
                            sb.AppendLine($"      <GUID>{connectedCamera.Guid}</GUID>");
                            sb.AppendLine("      <Manufacturer>" + connectedCamera.Manufacturer + "</Manufacturer>");
                            sb.AppendLine("      <Model>" + connectedCamera.Model + "</Model>");
                            sb.AppendLine("      <StreamUsage>" + connectedCamera.StreamUsage + "</StreamUsage>");
                            sb.AppendLine("      <VideoFormat>" + connectedCamera.VideoFormat + "</VideoFormat>");
                            sb.AppendLine("      <Resolution>" + connectedCamera.Resolution + "</Resolution>");
                            sb.AppendLine("      <RecordingMode>" + connectedCamera.RecordingMode + "</RecordingMode>");
                            sb.AppendLine("      <NetworkSetting>" + connectedCamera.NetworkSetting + "</NetworkSetting>");
                            sb.AppendLine("      <MulticastAddress>" + connectedCamera.MulticastAddress + "</MulticastAddress>");
                            sb.AppendLine("      <Port>" + connectedCamera.Port + "</Port>");
                            sb.AppendLine("      <Trickling>" + connectedCamera.Trickling + "</Trickling>");
                            sb.AppendLine($"      <BitRate>{connectedCamera.BitRate}</BitRate>");
                            sb.AppendLine($"      <ImageQuality>{connectedCamera.ImageQuality}</ImageQuality>");
                            sb.AppendLine($"      <KeyFrameInterval>{connectedCamera.KeyFrameInterval}</KeyFrameInterval>");
                            sb.AppendLine("      <FrameRate>" + connectedCamera.FrameRate + "</FrameRate>");
                            sb.AppendLine("      <FirmwareVersion>" + connectedCamera.UnitFirmwareVersion + "</FirmwareVersion>");
                            sb.AppendLine("      <IPAddress>" + connectedCamera.UnitIpAddress + "</IPAddress>");
                            // " days" is added to the retention value, as in the console listing.
                            sb.AppendLine($"      <RetentionPeriod>{connectedCamera.RetentionPeriod} days</RetentionPeriod>");
                            sb.AppendLine("    </ConnectedCamera>");
                        }
                        else
                        {
                            // The camera GUID is not in the list passed in.
                            sb.AppendLine("    <ConnectedCamera>None</ConnectedCamera>");
                        }
                    }
                    else
                    {
                        // The decoder has no connected entity flag, or has an empty sequence GUID.
                        sb.AppendLine("    <ConnectedCamera>None</ConnectedCamera>");
                    }

                    // Each decoder block closes here, after either the camera details or the None
                    // marker.
                    sb.AppendLine("  </Decoder>");
                }
                
                // The document closes after every decoder, and the whole string is printed at
                // once, in a single write.
                sb.AppendLine("</Decoders>");
                // Nothing is printed until every decoder has been appended, so an exception
                // partway through prints only the debug error.
                Console.WriteLine(sb.ToString());
            }
            catch (Exception ex)
            {
                // The error is shown only when debugMode is true.
                if (debugMode)
                {
                    Console.WriteLine($"Error: XML_NestedDecoderAndCameraAttribute: {ex}");
                }
            }
        }
        
        /// <summary>
        /// Builds one streaming-server input per decoder, including decoders with no camera, and
        /// prints the result to the console only. Field values are inserted without escaping.
        /// </summary>
        public static void ForgeConfig_DecoderAndCameraAttributes(List<DecoderAttributes> decoders, List<CameraAttributes> cameras, bool debugMode = false)
        {
            // Build the input configuration XML manually and print it to the console
            StringBuilder sb = new StringBuilder();
            // The declaration states UTF-8, but the text only goes to the console, so the encoding
            // actually used is the console's.
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            // Every input element goes inside the <wink_forge> root, one for each decoder.
            sb.AppendLine("<wink_forge>");

            // There is no try block, so an exception from any decoder reaches the caller and
            // nothing is printed.
            foreach (var decoder in decoders)
            {

                // Guid.ToString() uses the 36-character hyphenated form, so the first 23
                // characters are the first four groups. The result looks like
                // "WSC1-1A2B3C4D-5E6F-7A8B-9C0D". It is random on every call, so input IDs differ
                // between runs for the same decoder.
                string newinputGuid = "WSC1-" + Guid.NewGuid().ToString().Substring(0, 23).ToUpper();
                // Only ConnectedSequenceCurrentEntity is used here, and HasConnectedEntity is not
                // checked before the lookup.
                var connectedCamera = cameras.FirstOrDefault(camera => camera.Guid == decoder.ConnectedSequenceCurrentEntity);
                // "0x0" is the size used when no camera matches, so the properties element always
                // has a size attribute.
                string connectedCameraResolution = connectedCamera != null ? connectedCamera.Resolution : "0x0";
                // Both enabled and state follow HasConnectedEntity, so a decoder without a
                // connected entity is emitted switched off.
                sb.AppendLine($"<input guid=\"{newinputGuid}\" enabled=\"{(decoder.HasConnectedEntity ? "1" : "0")}\" state=\"{(decoder.HasConnectedEntity ? "1" : "0")}\" mode=\"RTP\">");
                // The decoder name is placed in the title as it is, without escaping.
                sb.AppendLine($"  <title>{decoder.Name}</title>");
                sb.AppendLine("  <desc></desc>");
                sb.AppendLine($"  <path>rtp://0:{decoder.UdpPort}</path>");
                // The flags value and the empty credentials below are fixed for every input.
                sb.AppendLine("  <flags>98</flags>");
                sb.AppendLine("  <username></username>");
                sb.AppendLine("  <password></password>");
                // The decoder GUID goes into user0, which ties each generated input back to its
                // decoder, because the input GUID itself is random.
                sb.AppendLine($"  <user0>{decoder.Guid}</user0>");
                // The user fields other than user0 are fixed text that does not change from one
                // decoder to the next.
                sb.AppendLine("  <user1>N/A</user1>");
                sb.AppendLine("  <user2></user2>");
                sb.AppendLine("  <user3>></user3>");
                sb.AppendLine("  <user4></user4>");
                // The size attribute holds the camera resolution, or "0x0" when no camera matched.
                // For example, a camera with "1920x1080" gives size="1920x1080". The other
                // properties are fixed values.
                sb.AppendLine("  <properties fps=\"0\" size=\"" + connectedCameraResolution + "\" croptop=\"0\" cropright=\"0\" cropbottom=\"0\" cropleft=\"0\" rotate=\"0\" deinterlace=\"0\" udp_buffer=\"0\" udp_fifo=\"7\" udp_overrun=\"0\" />");
                // All stats counters start at zero for every generated input.
                sb.AppendLine($"  <stats uptime=\"0\" downcount=\"0\" epoc_start=\"0\" epoc_jpeg=\"0\" />");
                // The output stream block is emitted only when a camera was found. An input
                // without a camera has no output_streams element.
                if (connectedCamera != null)
                {
                    // The output stream block is written only for a decoder that has a matched
                    // camera.
                    sb.AppendLine("  <output_streams>");
                    sb.AppendLine("    <stream enabled=\"1\">");
                    // The stream is named after the camera model. An empty model gives an empty
                    // name element.
                    sb.AppendLine($"      <name>{connectedCamera.Model}</name>");
                    sb.AppendLine("      <path></path>");
                    // The codec, size, fps, bitrate and kfi values are copied from the camera
                    // record as they are. A camera that was filled from the SDK fallback therefore
                    // gives empty or zero values here.
                    sb.AppendLine($"      <video codec=\"{connectedCamera.VideoFormat}\" size=\"{connectedCamera.Resolution}\" fps=\"{connectedCamera.FrameRate}\" bitrate=\"{connectedCamera.BitRate}\" buffer=\"1000\" kfi=\"{connectedCamera.KeyFrameInterval}\" />");
                    // Audio is fixed to mute, with constant bitrate, frequency and channel values,
                    // whatever camera is matched.
                    sb.AppendLine("      <audio codec=\"mute\" bitrate=\"48\" frequency=\"48000\" channels=\"2\" />");
                    // The watermark, timestamp and text overlay settings are fixed values,
                    // identical for every stream.
                    sb.AppendLine("      <watermark size=\"0x0\" pos=\"bl\" x-off=\"10\" y-off=\"10\">" + "</watermark>");
                    sb.AppendLine("      <timestamp font-size=\"16\" color=\"D4D4D4\" pos=\"tr\" x-off=\"10\" y-off=\"10\" trans=\"100\" shadow-color=\"000000\" shadow-off=\"1\">0</timestamp>");
                    sb.AppendLine("      <textoverlay font-size=\"16\" color=\"D4D4D4\" pos=\"tl\" x-off=\"10\" y-off=\"10\" trans=\"80\" shadow-color=\"000000\" shadow-off=\"1\">" + "</textoverlay>");
                    sb.AppendLine("    </stream>");
                    sb.AppendLine("  </output_streams>");
                }

                // The input element closes for every decoder, whether or not an output_streams
                // block was written.
                sb.AppendLine("</input>");
            }

            // The root element closes after every decoder has produced its input element.
            sb.AppendLine("</wink_forge>");

            // The configuration is printed to the console only. Nothing is written to a file, so
            // saving it is left to whoever reads the output.
            Console.WriteLine(sb.ToString());
        }
    }
}
