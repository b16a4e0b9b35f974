/*
 * Renames analog monitors so that each name shows the camera it is associated with, given a map
 * from monitor GUID to camera GUID. Each entry is resolved through the SDK and given a name built
 * from the camera name, a monitor code and the monitor's UDP port. Before the first rename, the
 * monitor's old name is recorded in its Description. A failure on one entry is collected and the
 * loop moves on. An exception outside the loop, for example from EnsureConnected or from a null
 * map reaching Count, returns a failed result that carries the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using APIBridge.Metro.Models;
using Camera = Lantedor.Sdk.Entities.Camera;
using AnalogMonitor = Lantedor.Sdk.Entities.AnalogMonitor;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Entity = Lantedor.Sdk.Entities.Entity;
using Lantedor.Sdk.Queries;

namespace APIBridge.Metro.Services
{
    public partial class LantedorService : IDisposable
    {
        #region Monitor Association Operations

        /// <summary>
        /// Updates monitor names based on camera associations
        /// </summary>
        public async Task<LantedorOperationResult<bool>> UpdateMonitorCameraAssociationsAsync(
            Dictionary<Guid, Guid> monitorCameraAssociations)
        {
            try
            {
                EnsureConnected();
                
                _logger.Log(LogLevel.Info, $"Updating {monitorCameraAssociations.Count} monitor names to reflect associations...");

                var successCount = 0;
                var errors = new List<string>();

                // Each entry runs in its own try, so a missing entity or an SDK exception only
                // adds to errors and the next entry is still processed.
                foreach (var association in monitorCameraAssociations)
                {
                    try
                    {
                        var monitorGuid = association.Key;
                        var cameraGuid = association.Value;

                        var monitor = _sdk.GetEntity(monitorGuid) as AnalogMonitor;
                        var camera = _sdk.GetEntity(cameraGuid) as Camera;

                        // Both lookups happen before either check. A GUID of the wrong entity type
                        // also gives null through the as cast and is reported as not found.
                        if (monitor == null)
                        {
                            errors.Add($"Monitor {monitorGuid} not found");
                            continue;
                        }

                        if (camera == null)
                        {
                            errors.Add($"Camera {cameraGuid} not found");
                            continue;
                        }

                        // Build the new name from the camera name and the monitor identification
                        var analogSuffixPattern = @"- Analog Monitor - \d+\b";
                        // Takes a leading code of "WF" plus exactly three digits; a name like
                        // "WF0123 - X" yields "WF012".
                        // A monitor renamed before is read by its original name, which its
                        // Description keeps.
                        var sourceName = OriginalMonitorName(monitor);
                        var monitorCode = System.Text.RegularExpressions.Regex.Match(sourceName, @"^(WF\d{3})").Value;
                        if (string.IsNullOrEmpty(monitorCode))
                        {
                            // When no WF code leads the name, the code is the trimmed text before
                            // the first hyphen, so "Lobby - Analog Monitor - 3" gives "Lobby". A
                            // name with no hyphen is used whole.
                            monitorCode = sourceName.Split('-')[0].Trim();
                        }

                        // Example: camera "Gate Cam", code "WF012" and UdpPort 5000 give "Gate Cam
                        // - WF012-5000".
                        var newName = $"{camera.Name} - {monitorCode}-{monitor.UdpPort}";
                        // Removes a "- Analog Monitor - <digits>" run, ignoring case, anywhere in
                        // the built name, including inside the camera name, then trims the ends.
                        newName = System.Text.RegularExpressions.Regex.Replace(
                            newName,
                            analogSuffixPattern,
                            "",
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase).Trim();

                        // The marker is written only once, so later renames keep the first
                        // recorded name. This must run before Name is replaced, or the new name
                        // would be recorded. A null Description makes Contains throw, and the
                        // entry lands in errors.
                        if (!monitor.Description.Contains("Original:"))
                        {
                            monitor.Description = $"Original: {monitor.Name} - Updated: {DateTime.Now}";
                        }

                        monitor.Name = newName;
                        successCount++;

                        _logger.Log(LogLevel.Info,
                            $"Updated monitor name: {monitor.Name}");
                    }
                    catch (Exception ex)
                    {
                        errors.Add($"Failed to update monitor {association.Key}: {ex.Message}");
                        _logger.Log(LogLevel.Warning,
                            $"Failed to update monitor {association.Key}: {ex.Message}");
                        SentryReport.Crumb($"Monitor update failed: {ex.Message}",
                            category: "warning", level: "info");
                    }
                }

                // Success means at least one monitor was renamed, so partial failure still reports
                // success. An empty map gives Success false with "0 of 0".
                var success = successCount > 0;
                var message = $"Successfully updated {successCount} of {monitorCameraAssociations.Count} monitor names";
                if (errors.Any())
                {
                    // Only the first five errors go into the message.
                    message += $". Errors: {string.Join("; ", errors.Take(5))}";
                }

                _logger.Log(success ? LogLevel.Success : LogLevel.Warning, message);
                
                if (success)
                {
                    _logger.Log(LogLevel.Warning, 
                        "Note: Monitor names have been updated to reflect associations. " +
                        "Actual video routing must be configured in Security Center Config Tool.");
                }

                return new LantedorOperationResult<bool>
                {
                    Success = success,
                    Data = success,
                    Message = message,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
            catch (Exception ex)
            {
                var error = $"Error updating monitor associations: {ex.Message}";
                _logger.Log(LogLevel.Error, error);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = error,
                    Exception = ex,
                    OperationType = LantedorOperationType.MonitorAssociation
                };
            }
        }

        #endregion
    }
}
