/*
 * Runs a fixed sequence of live checks against a Lantedor server and reports each outcome through
 * the logging service as PASSED, FAILED, WARNING or EXCEPTION lines instead of returning results.
 * RunComprehensiveTests calls six private test methods in order, and they share one service object
 * taken from App, so its connection state carries from one test to the next. The first test
 * connects and then disconnects. The second reconnects, and that session is what the monitor,
 * entity, association and export tests rely on. Each test catches its own exceptions, so a failure
 * is logged and the run goes on to the next test.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Comprehensive testing service to verify all system functionality
    /// </summary>
    public class TestingService
    {
        /// <summary>
        /// Shared logger singleton; every test writes its results here rather than returning a
        /// value.
        /// </summary>
        private readonly LoggingService _logger;
        /// <summary>
        /// Service taken from App.LantedorService rather than created here, so the connects and
        /// disconnects in these tests act on whatever instance that property returns.
        /// </summary>
        private readonly LantedorService _lantedorService;
        // The self-test server comes from the SelfTestHost setting (App.config), by default this machine.
        private static readonly string TestHost = System.Configuration.ConfigurationManager.AppSettings["SelfTestHost"] ?? "localhost";
        /// <summary>
        /// Fixed credentials used by both connect calls; TestHost, being static readonly, is read
        /// from configuration once, when the class is first used.
        /// </summary>
        private const string TestUsername = "testuser";
        private const string TestPassword = "<TEST_PASSWORD>";

        /// <summary>
        /// Nothing is validated here; if either source gives null, each test's first call throws,
        /// and that test's catch block logs the exception.
        /// </summary>
        public TestingService()
        {
            _logger = LoggingService.Instance;
            _lantedorService = App.LantedorService;
        }

        /// <summary>
        /// Run comprehensive system tests
        /// </summary>
        public async Task RunComprehensiveTests()
        {
            // The tests below must keep this order: test 1 leaves the service disconnected, test 2
            // reconnects, and tests 3 to 6 make no connect call of their own.
            _logger.LogInfo("=== Starting Comprehensive System Test ===");
            _logger.LogInfo($"Test Server: {TestHost}");
            _logger.LogInfo($"Test User: {TestUsername}");

            // Test 1: Connection
            await TestConnection();

            // Test 2: Camera Retrieval
            await TestCameraRetrieval();

            // Test 3: Monitor Retrieval
            await TestMonitorRetrieval();

            // Test 4: Entity Listing
            await TestEntityListing();

            // Test 5: Monitor Association Preview
            await TestMonitorAssociation();

            // Test 6: Export Functionality
            await TestExportFunctionality();

            _logger.LogInfo("=== Comprehensive System Test Completed ===");
        }

        /// <summary>
        /// Test 1: Connection to Lantedor server
        /// </summary>
        private async Task TestConnection()
        {
            _logger.LogInfo("");
            _logger.LogInfo("--- Test 1: Connection Test ---");

            try
            {
                // Connects and then immediately disconnects, so this test checks a full connect
                // and disconnect cycle and leaves nothing open for the tests that follow.
                var result = await _lantedorService.ConnectAsync(TestUsername, TestPassword, TestHost);
                
                if (result.Success)
                {
                    _logger.LogSuccess("✓ Connection test PASSED");
                    
                    // Disconnect
                    var disconnectResult = await _lantedorService.DisconnectAsync();
                    // The disconnect is checked only after a successful connect; on a failed
                    // connect the else branch logs the failure and no disconnect is tried.
                    if (disconnectResult.Success)
                    {
                        _logger.LogSuccess("✓ Disconnect test PASSED");
                    }
                    else
                    {
                        _logger.LogError($"✗ Disconnect test FAILED: {disconnectResult.Message}");
                    }
                }
                else
                {
                    _logger.LogError($"✗ Connection test FAILED: {result.Message}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"✗ Connection test EXCEPTION: {ex.Message}");
            }
        }

        /// <summary>
        /// Test 2: Camera retrieval and details
        /// </summary>
        private async Task TestCameraRetrieval()
        {
            _logger.LogInfo("");
            _logger.LogInfo("--- Test 2: Camera Retrieval ---");

            try
            {
                // Reconnects because test 1 disconnected; the result is not checked, so a failed
                // connect shows up as a failed or throwing GetCamerasAsync below, and this session
                // stays open for tests 3 to 6.
                await _lantedorService.ConnectAsync(TestUsername, TestPassword, TestHost);

                var camerasResult = await _lantedorService.GetCamerasAsync();
                
                if (camerasResult.Success)
                {
                    _logger.LogSuccess($"✓ Camera retrieval PASSED - Found {camerasResult.Data.Count} cameras");
                    
                    // Guards the index below; with zero cameras the test still counts as passed
                    // and simply logs a count of 0.
                    if (camerasResult.Data.Count > 0)
                    {
                        // Only the first camera in the list is checked for details, using its Guid
                        // as the lookup key.
                        var firstCamera = camerasResult.Data[0];
                        _logger.LogInfo($"  First camera: {firstCamera.Name}");

                        // Test camera details
                        var detailsResult = await _lantedorService.GetCameraDetailsAsync(firstCamera.Guid);
                        if (detailsResult.Success)
                        {
                            _logger.LogSuccess("✓ Camera detail retrieval PASSED");
                            _logger.LogInfo($"  Camera model: {detailsResult.Data.Model}");
                        }
                    }
                }
                else
                {
                    _logger.LogError($"✗ Camera retrieval FAILED: {camerasResult.Message}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"✗ Camera retrieval EXCEPTION: {ex.Message}");
            }
        }

        /// <summary>
        /// Test 3: Monitor retrieval and details
        /// </summary>
        private async Task TestMonitorRetrieval()
        {
            _logger.LogInfo("");
            _logger.LogInfo("--- Test 3: Analog Monitor Retrieval ---");

            try
            {
                // Already connected from test 2
                var monitorsResult = await _lantedorService.GetAnalogMonitorsAsync();
                
                // Makes no connect call of its own; it depends on the session test 2 opened.
                if (monitorsResult.Success)
                {
                    _logger.LogSuccess($"✓ Monitor retrieval PASSED - Found {monitorsResult.Data.Count} monitors");
                    
                    // Only the first monitor's name, UDP port and connected camera name are
                    // logged; an empty list still passes with a count of 0.
                    if (monitorsResult.Data.Count > 0)
                    {
                        var firstMonitor = monitorsResult.Data[0];
                        _logger.LogInfo($"  First monitor: {firstMonitor.Name}");
                        _logger.LogInfo($"  UDP Port: {firstMonitor.UdpPort}");
                        _logger.LogInfo($"  Connected Camera: {firstMonitor.ConnectedCameraName}");
                    }
                }
                else
                {
                    _logger.LogError($"✗ Monitor retrieval FAILED: {monitorsResult.Message}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"✗ Monitor retrieval EXCEPTION: {ex.Message}");
            }
        }

        /// <summary>
        /// Test 4: Entity listing (Video Units/Decoders)
        /// </summary>
        private async Task TestEntityListing()
        {
            _logger.LogInfo("");
            _logger.LogInfo("--- Test 4: Entity Listing ---");

            try
            {
                // Uses the same open session; only video units are listed, and a failure here is
                // logged as a video unit failure, while an exception is logged under the wider
                // entity listing label.
                var videoUnitsResult = await _lantedorService.GetVideoUnitsAsync();
                
                if (videoUnitsResult.Success)
                {
                    _logger.LogSuccess($"✓ Video unit retrieval PASSED - Found {videoUnitsResult.Data.Count} units");
                    
                    if (videoUnitsResult.Data.Count > 0)
                    {
                        var firstUnit = videoUnitsResult.Data[0];
                        _logger.LogInfo($"  First unit: {firstUnit.Name}");
                        _logger.LogInfo($"  Type: {firstUnit.Type}");
                    }
                }
                else
                {
                    _logger.LogError($"✗ Video unit retrieval FAILED: {videoUnitsResult.Message}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"✗ Entity listing EXCEPTION: {ex.Message}");
            }
        }

        /// <summary>
        /// Test 5: Monitor association preview (dry run)
        /// </summary>
        private async Task TestMonitorAssociation()
        {
            _logger.LogInfo("");
            _logger.LogInfo("--- Test 5: Monitor Association Preview ---");

            try
            {
                _logger.LogInfo("Testing monitor association preview (dry run)...");
                
                // Fetches monitors and cameras again instead of reusing earlier results; nothing
                // is assigned or changed on the server, only counts are computed.
                var monitorsResult = await _lantedorService.GetAnalogMonitorsAsync();
                var camerasResult = await _lantedorService.GetCamerasAsync();

                if (monitorsResult.Success && camerasResult.Success)
                {
                    _logger.LogInfo($"  Available monitors: {monitorsResult.Data.Count}");
                    _logger.LogInfo($"  Available cameras: {camerasResult.Data.Count}");
                    
                    if (monitorsResult.Data.Count > 0 && camerasResult.Data.Count > 0)
                    {
                        // Integer division that drops any remainder, so 10 cameras over 3 monitors
                        // logs 3 per monitor. Both counts are checked above, so a zero divisor
                        // cannot happen here.
                        var camerasPerMonitor = camerasResult.Data.Count / monitorsResult.Data.Count;
                        _logger.LogInfo($"  Cameras per monitor (even distribution): {camerasPerMonitor}");
                        _logger.LogSuccess("✓ Monitor association preview PASSED");
                    }
                    else
                    {
                        // Zero monitors or zero cameras gives a warning rather than a failure,
                        // because the preview has nothing to spread.
                        _logger.LogWarning("⚠ Not enough monitors or cameras for association test");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"✗ Monitor association EXCEPTION: {ex.Message}");
            }
        }

        /// <summary>
        /// Test 6: Export functionality
        /// </summary>
        private async Task TestExportFunctionality()
        {
            _logger.LogInfo("");
            _logger.LogInfo("--- Test 6: Export Functionality ---");

            try
            {
                // Asks for cameras and decoders in the "Forge" format; the service decides how to
                // use these settings.
                var exportParams = new ExportParameters
                {
                    IncludeCameras = true,
                    IncludeDecoders = true,
                    Format = "Forge"
                };

                _logger.LogInfo("Testing XML export...");
                var exportResult = await _lantedorService.ExportToXmlAsync(exportParams);
                
                // On success, Data is logged as the path where the exported file was saved.
                if (exportResult.Success)
                {
                    _logger.LogSuccess($"✓ Export test PASSED - File saved to: {exportResult.Data}");
                }
                else
                {
                    _logger.LogError($"✗ Export test FAILED: {exportResult.Message}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"✗ Export test EXCEPTION: {ex.Message}");
            }
        }

        /// <summary>
        /// Quick test - can be called from UI
        /// </summary>
        public static async Task RunTestsFromUI()
        {
            // Static entry point that builds a new tester each time; the service and logger it
            // uses come from App and LoggingService.Instance, so the test run uses the same
            // service instance those return.
            var tester = new TestingService();
            await tester.RunComprehensiveTests();
        }
    }
}
