/*
 * Holds the shared static state of a console client built on the Lantedor SDK: one `Engine`,
 * cached connection strings, decoder and camera attribute lists, fetch flags and connection-state
 * flags. `PrintCameraDetails` writes one camera's attributes to the console as a framed block.
 * `Sdk_LogonStatusChanged` handles logon status events. It records each reported status, prints a
 * readable explanation and updates the redirect and logged-on flags that other code can poll. When
 * `debugMode` is on, it also dumps the event's extra properties. For a `Failed` status it probes
 * the server with a plain TCP connection to separate network problems from certificate, credential
 * or privilege problems.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Lantedor.Sdk;
using BrataVik;

namespace EntityManipulationConsole
{
    partial class Program
    {
        /// <summary>
        /// Gates every piece of diagnostic output in the logon handler: the magenta timestamp
        /// banner, the reflection dump of event properties, the certificate hints, and the
        /// troubleshooting list plus TCP probe printed on `Failed`.
        /// </summary>
        public static Boolean debugMode = true; // Set to true to enable debug output
        
        // SDK version override
        public static string sdkVersionOverride = "5.9";
        
        /// <summary>
        /// The single `Engine` instance shared by all static members. The `Failed` branch reads
        /// `sdk.LoginManager.IsConnected` through null-conditional operators, so it prints false if
        /// either the engine or its `LoginManager` is null.
        /// </summary>
        static Engine sdk = new Engine();
        static string s_cachedHost = "";
        static string s_cachedUser = "";
        static string s_cachedPassword = "";
        
        /// <summary>
        /// Shared lists of decoder and camera attribute objects; both start empty.
        /// </summary>
        static List<BrataVik.DecoderAttributes> decoders = new List<BrataVik.DecoderAttributes>();
        static List<BrataVik.CameraAttributes> cameras = new List<BrataVik.CameraAttributes>();

        /// <summary>
        /// Plain holder for camera properties. The string fields start as empty strings, so code
        /// that concatenates them never meets null from an unset field. The int fields default to
        /// 0.
        /// </summary>
        private class CompareNamesCameraInfo
        {
            public string Model = "";
            public string Manufacturer = "";
            public string Resolution = "";
            public string FrameRate = "";
            public string GPS = "";

            public int BitRate;
            public int ImageQuality;
            public int KeyFrameInterval;

            public string RetrievalMethod = "";
        }

        /// <summary>
        /// Writes one labelled line per camera attribute between two separator lines, then a blank
        /// line. Both string concatenation and interpolation print a null value as empty text, so a
        /// missing attribute shows only its label.
        /// </summary>
        private static void PrintCameraDetails(CameraAttributes camera)
        {
            Console.WriteLine("=============================================");
            Console.WriteLine("Camera Name: " + camera.Name);
            Console.WriteLine("Description: " + camera.Description);
            Console.WriteLine("Created On: " + camera.CreatedOn);
            Console.WriteLine("Modified On: " + camera.ModifiedOn);
            Console.WriteLine($"IsBlocked: {camera.IsBlocked}");
            Console.WriteLine($"IsOnline: {camera.IsOnline}");
            Console.WriteLine($"IsInMaintenance: {camera.IsInMaintenance}");
            Console.WriteLine("Running State: " + camera.RunningState);
            Console.WriteLine("Camera Subtype: " + camera.CameraSubType);
            Console.WriteLine("Logical ID: " + camera.LogicalId);
            Console.WriteLine("Model: " + camera.Model);
            Console.WriteLine("Stream Usage: " + camera.StreamUsage);
            Console.WriteLine("Video Format: " + camera.VideoFormat);
            Console.WriteLine("Resolution: " + camera.Resolution);
            Console.WriteLine("Recording Mode: " + camera.RecordingMode);
            Console.WriteLine("Network Setting: " + camera.NetworkSetting);
            Console.WriteLine("Multicast Address: " + camera.MulticastAddress);
            Console.WriteLine("Port: " + camera.Port);
            Console.WriteLine("Trickling: " + camera.Trickling);
            Console.WriteLine($"Bit Rate: {camera.BitRate}");
            Console.WriteLine($"Image Quality: {camera.ImageQuality}");
            Console.WriteLine($"Key Frame Interval: {camera.KeyFrameInterval}");
            Console.WriteLine($"Key Frame Interval Units: {camera.KeyFrameIntervalUnits}");
            Console.WriteLine("Frame Rate: " + camera.FrameRate);
            Console.WriteLine("Unit Firmware Version: " + camera.UnitFirmwareVersion);
            Console.WriteLine("Unit IP Address: " + camera.UnitIpAddress);
            Console.WriteLine($"Retention Period: {camera.RetentionPeriod}");
            // Reading the coordinates can throw, so it is guarded: the error message is printed
            // and the method still writes the closing separator. If `Latitude` fails after
            // `Longitude` succeeds, the longitude line has already been printed.
            try
            {
                Console.WriteLine("Geographical Longitude: " + camera.Longitude);
                Console.WriteLine("Geographical Latitude: " + camera.Latitude);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error retrieving geographical location: " + ex.Message);
            }
            Console.WriteLine("=============================================");
            Console.WriteLine();
        }

        // Track monitor/camera cache state to avoid redundant fetches when connection state
        // re-enters Connected due to SDK internal retries/re-login attempts
        static bool monitorsFetched = false;
        static bool camerasFetched = false;

        /// <summary>
        /// These flags are written by the logon event handler and can be read by code on another
        /// thread; `volatile` makes each read see the latest write. `state_LoggedOn` is set only on
        /// `Success`, and nothing in the handler sets it back to false.
        /// </summary>
        static volatile bool state_LoggedOn = false;
        /// <summary>
        /// Set on `DirectoryRedirected` and cleared on `Success`; the `Failed` branch reads it to
        /// choose which message to print.
        /// </summary>
        static volatile bool state_IsRedirecting = false;
        /// <summary>
        /// Starts as `Connecting` until the first event arrives, then holds the status of the most
        /// recent event.
        /// </summary>
        static volatile ConnectionStateCode state_LastConnectionStatus = ConnectionStateCode.Connecting;
        public static Boolean state_CriticalError = false;
        public static Boolean state_FatalError = false;

        /// <summary>
        /// Event handler for logon status changes. It stores the status, prints the server name and
        /// status, optionally dumps extra event properties, then prints a case-specific
        /// explanation. Of all the cases, only `DirectoryRedirected`, `Failed` and `Success` touch
        /// shared state.
        /// </summary>
        private static void Sdk_LogonStatusChanged(object sender, LogonStatusChangedEventArgs e)
        {
            // Stored before any console output, so a poller sees the new status even if later
            // printing throws.
            state_LastConnectionStatus = e.Status;
            
            // DEBUG: Add comprehensive logging for connection status changes
            if (debugMode)
            {
                // Debug-only banner in magenta; the colour is reset right after so normal output
                // keeps the default colour.
                Console.ForegroundColor = ConsoleColor.Magenta;
                Console.WriteLine($"\n=== LOGON STATUS CHANGED EVENT ===");
                Console.WriteLine($"Timestamp: {DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}");
                Console.ResetColor();
            }
            
            Console.WriteLine("Logon Status Changed:");
            Console.WriteLine("Server Name: " + e.ServerName);
            Console.WriteLine($"Connection Status: {e.Status}");
            
            // DEBUG: Log all available properties for debugging
            if (debugMode && e.GetType().GetProperties().Length > 0)
            {
                Console.ForegroundColor = ConsoleColor.Gray;
                // Walks every public property of the event args through reflection. It skips
                // `Status` and `ServerName`, which were already printed, and any null value. A
                // getter that throws is swallowed for that property alone, so the rest of the dump
                // still prints.
                foreach (var prop in e.GetType().GetProperties())
                {
                    try
                    {
                        var value = prop.GetValue(e);
                        if (value != null && prop.Name != "Status" && prop.Name != "ServerName")
                        {
                            Console.WriteLine($"DEBUG: {prop.Name}: {value}");
                        }
                    }
                    catch { }
                }
                // Resets the colour after the gray debug dump.
                Console.ResetColor();
            }
            
            // Every known status prints a message. Any status value not listed here falls to the
            // default branch, which prints the raw enum value.
            switch (e.Status)
            {
                case ConnectionStateCode.AlreadyConnected:
                    Console.WriteLine("Connection is already connected.");
                    break;
                case ConnectionStateCode.AuthenticationAgentImportFailure:
                    Console.WriteLine("Authentication agent import failure.");
                    break;
                case ConnectionStateCode.AuthenticationAgentTimeout:
                    Console.WriteLine("Agent to authenticate failed to respond in a timely manner.");
                    break;
                case ConnectionStateCode.BruteForceThrottling:
                    Console.WriteLine("Logon locked because of brute force throttling.");
                    break;
                case ConnectionStateCode.CannotSupervisionYourself:
                    Console.WriteLine("The user cannot supervise himself.");
                    break;
                case ConnectionStateCode.CertificateRegistrationError:
                    Console.WriteLine("Cannot connect due to certificate registration error.");
                    break;
                case ConnectionStateCode.Connecting:
                    Console.WriteLine("Connection in progress.");
                    break;
                case ConnectionStateCode.Connected:
                    Console.WriteLine("Connection established.");
                    break;
                case ConnectionStateCode.Disconnected:
                    Console.WriteLine("Connection lost.");
                    break;
                case ConnectionStateCode.DislogonByFirewall:
                    Console.WriteLine("Logon denied by firewall.");
                    break;
                case ConnectionStateCode.DirectoryCertificateNotTrusted:
                    // The certificate advice is shown in yellow; `ResetColor` before the break
                    // returns the console to its normal colour.
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    Console.WriteLine("The directory certificate is not trusted.");
                    Console.WriteLine("If acceptable per your organization's security policies, connect a Client Application (Security Desk / Config Tool) to the same Directory under the same Windows user session, inspect the certificate, and accept it if valid. The SDK application will then connect using the whitelisted certificate.");
                    if (debugMode)
                    {
                        Console.WriteLine("\nDEBUG: Certificate Trust Issue Details:");
                        Console.WriteLine("1. The Lantedor server's certificate is not in the trusted certificate store");
                        Console.WriteLine("2. You can resolve this by:");
                        Console.WriteLine("   a) Running Config Tool or Security Desk as the same Windows user");
                        Console.WriteLine("   b) Connecting to the same server and accepting the certificate");
                        Console.WriteLine("   c) Or manually adding the certificate to the Windows certificate store");
                        Console.WriteLine("3. Current client certificate is set");
                    }
                    Console.ResetColor();
                    break;
                case ConnectionStateCode.DirectoryRedirected:
                    Console.WriteLine("Connection is being redirected to another directory...");
                    // Marks that a redirect is under way. The flag stays true until a `Success`
                    // event clears it, so any `Failed` event in between is reported as part of the
                    // redirect.
                    state_IsRedirecting = true;
                    // DON'T call Connect() here - SDK handles retry automatically
                    break;

                case ConnectionStateCode.DisallowedBySchedule:
                    Console.WriteLine("Cannot connect, disallowed by schedule.");
                    Console.WriteLine("The user is not allowed to log on because the schedule does not permit it. To troubleshoot, go to Config Tool -> Security -> <User> -> Properties -> User logon Schedule and change the schedule or set a new one.");
                    break;
                case ConnectionStateCode.ExceedingConcurrentWorkstation:
                    Console.WriteLine("Cannot connect, number of workstations exceeded.");
                    Console.WriteLine("The user has exceeded the maximum number of workstations allowed for simultaneous connections. To verify the limit, go to Config Tool -> Security -> <User> -> Properties -> Limit concurrent logons.");
                    break;
                case ConnectionStateCode.Failed:
                    // `Failed` is reported in yellow in both branches. The redirect flag is only
                    // read here, not cleared, so it keeps affecting later failures until `Success`
                    // arrives.
                    if (state_IsRedirecting)
                    {
                        // Initial connection failed during redirect - SDK will retry automatically
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.WriteLine("Initial connection failed (redirect in progress) - waiting for retry...");
                        Console.ResetColor();
                    }
                    else
                    {
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.WriteLine("Connection failed - SDK may retry automatically...");
                        Console.ResetColor();
                    }
                    
                    if (debugMode)
                    {
                        Console.WriteLine("\nDEBUG: Common causes of connection failure:");
                        Console.WriteLine("1. Incorrect server address or port");
                        Console.WriteLine("2. Server is not reachable (firewall, network issues)");
                        Console.WriteLine("3. Certificate issues (try DirectoryCertificateNotTrusted handling)");
                        Console.WriteLine("4. Wrong credentials");
                        Console.WriteLine("5. Server is down or not responding");
                        Console.WriteLine("\nDEBUG: Connection details:");
                        Console.WriteLine("- Server: " + e.ServerName);
                        Console.WriteLine($"- Is Connected: {sdk?.LoginManager?.IsConnected ?? false}");
                        
                        // Test network connectivity
                        Console.WriteLine("\nDEBUG: Testing network connectivity...");
                        // Derives the probe target from the reported server name. For example,
                        // "srv:6000" splits into host "srv" and port 6000. "srv" alone keeps port
                        // 5500. "srv:abc" leaves port at 0, because a failed `int.TryParse` sets
                        // its out value to 0. Only the first two colon-separated parts are used.
                        string host = e.ServerName;
                        int port = 5500; // default
                        if (host.Contains(":"))
                        {
                            var parts = host.Split(':');
                            host = parts[0];
                            int.TryParse(parts[1], out port);
                        }
                        
                        try
                        {
                            // The `using` block disposes the client on every path, including a
                            // timeout, which ends any pending connect attempt.
                            using (var tcpClient = new TcpClient())
                            {
                                // Waits up to five seconds. `Wait` returns true only if the
                                // connect completed in time. If the connect fails outright, for
                                // example refused or unresolvable, `Wait` throws and the catch
                                // below reports it. A false result means the five seconds ran out.
                                var connectTask = tcpClient.ConnectAsync(host, port);
                                if (connectTask.Wait(TimeSpan.FromSeconds(5)))
                                {
                                    Console.WriteLine($"DEBUG: Successfully connected to {host}:{port} - Server is reachable");
                                    Console.WriteLine($"DEBUG: The server is reachable, so the issue is likely:");
                                    Console.WriteLine($"  - Certificate trust issue");
                                    Console.WriteLine($"  - Authentication/credentials issue");
                                    Console.WriteLine($"  - SDK privilege issue (user needs 'Log on using the SDK' privilege)");
                                }
                                else
                                {
                                    Console.WriteLine($"DEBUG: Connection to {host}:{port} timed out");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"DEBUG: Network test failed: {ex.Message}");
                            Console.WriteLine($"DEBUG: Cannot reach {host}:{port}");
                            Console.WriteLine($"DEBUG: Check firewall settings and ensure the server is running");
                        }
                    }
                    // Runs whether or not debug mode is on, so the console colour is always
                    // restored after the yellow failure message.
                    Console.ResetColor();
                    
                    // DON'T call Connect() here - SDK handles retry automatically
                    break;
                case ConnectionStateCode.InsufficientPrivilege:
                    Console.WriteLine("Cannot connect due to insufficient privileges.");
                    Console.WriteLine("Ensure the user has the 'Log on using the SDK' privilege in Config Tool -> Security -> <User> -> Privileges.");
                    break;
                case ConnectionStateCode.InsufficientSecurityLevel:
                    Console.WriteLine("The user does not have an acceptable security level.");
                    Console.WriteLine("The user's security level needs to be changed to a higher number via Config Tool -> Security -> <User> -> Security. This failure code is linked to threat levels. Refer to the Security Center Administration Guide for more information about threat levels.");
                    break;
                case ConnectionStateCode.InteractiveLogonRequired:
                    Console.WriteLine("Interactive logon is required.");
                    break;
                case ConnectionStateCode.InvalidCredentials:
                    Console.WriteLine("Cannot connect due to invalid credentials.");
                    break;

                case ConnectionStateCode.InvalidServerEndpoint:
                    Console.WriteLine("Invalid server endpoint provided.");
                    break;
                case ConnectionStateCode.InvalidSupervisor:
                    Console.WriteLine("Cannot connect, not the correct supervisor.");
                    break;
                case ConnectionStateCode.InvalidVersion:
                    Console.WriteLine("Cannot connect due to invalid version.");
                    break;
                case ConnectionStateCode.LicenseError:
                    Console.WriteLine("Cannot connect due to a license error.");
                    Console.WriteLine("Verify that the license is valid and set up properly. Check the license validity using Security Desk (About section) or the Security Center Server Admin page. If the license is invalid, open a Support Ticket to resolve the issue.");
                    break;
                case ConnectionStateCode.LogonAborted:
                    Console.WriteLine("Logon aborted by the user.");
                    break;
                case ConnectionStateCode.LogonChangeUserPasswordNotSupported:
                    Console.WriteLine("Cannot change password, RequestUserChangePassord event is not set.");
                    break;
                case ConnectionStateCode.LogonLocalAgent:
                    Console.WriteLine("The credentials are getting authenticated by an authentication agent.");
                    break;
                case ConnectionStateCode.NewBackupActiveDirectoryConnection:
                    Console.WriteLine("New Directory backup connection.");
                    break;
                case ConnectionStateCode.NoAgentToVerifyAuthentication:
                    Console.WriteLine("Cannot connect, no agent to verify authentication.");
                    break;
                case ConnectionStateCode.PasswordTooSimple:
                    Console.WriteLine("Cannot connect. Password needs to be more complex.");
                    break;
                case ConnectionStateCode.PasswordExprired:
                    Console.WriteLine("Cannot connect, password expired.");
                    break;
                case ConnectionStateCode.SessionExpired:
                    Console.WriteLine("The session has expired.");
                    break;
                case ConnectionStateCode.SpecifyActiveDirectoryDomain:
                    Console.WriteLine("Multiple active directories detected, the user must specify the domain.");
                    break;
                case ConnectionStateCode.Success:
                    Console.WriteLine("Connection was a success.");
                    // The only place the logged-on flag is set and the redirect flag is cleared,
                    // so code waiting for logon proceeds only after a `Success` event.
                    state_IsRedirecting = false; // Redirect complete
                    state_LoggedOn = true; // SDK is now connected

                    break;
                case ConnectionStateCode.SupervisorPasswordEmpty:
                    Console.WriteLine("Supervisor password cannot be empty.");
                    break;
                case ConnectionStateCode.Timeout:
                    Console.WriteLine("Connection timeout.");
                    break;
                case ConnectionStateCode.TooManyAuthenticationAgents:
                    Console.WriteLine("Error too many authentication agents.");
                    break;
                case ConnectionStateCode.UnidentifiedClientApplication:
                    Console.WriteLine("Unable to identify the client application.");
                    break;
                case ConnectionStateCode.UnableToRetrievePrivileges:
                    Console.WriteLine("Cannot connect, not able to retrieve privileges.");
                    Console.WriteLine("Ensure the Privileges.xml file is located in the SDK application folder, the SDK installation folder, or the Security Center installation folder. If the SDK or Security Center is installed but the issue persists, manually copy the Privileges.xml file to the application folder.");
                    break;
                case ConnectionStateCode.UserAccountLocked:
                    Console.WriteLine("Cannot connect, user account is disabled or locked.");
                    break;
                case ConnectionStateCode.WrongDomainForUserAndSupervisorCredentials:
                    Console.WriteLine("The user and the supervisor cannot be on different domains.");
                    break;
                // Prints the raw enum value, which covers status codes not handled above.
                default:
                    Console.WriteLine($"Unknown connection state: {e.Status}");
                    Console.WriteLine("Unknown.");
                    break;
            }

            // A blank line separates the output of one logon event from the next.
            Console.WriteLine();
        }
    }
}
