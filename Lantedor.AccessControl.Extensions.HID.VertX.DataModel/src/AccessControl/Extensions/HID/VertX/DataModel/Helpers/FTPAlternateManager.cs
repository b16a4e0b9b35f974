using System;
using System.Linq;
using System.Collections.Generic;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;


namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    /// <summary>
    ///  Keeps track of the units that failed to answer FTP requests, so that an alternate
    ///  FTP client can be used for them, and triggers an alarm when such a failure is detected.
    /// </summary>
    public static class FTPAlternateManager
    {
        /// <summary>
        /// Maps unit IP to the number of failures counted. Always accessed under s_syncLock.
        /// </summary>
        private static Dictionary<string, int> s_unitsWithIssue = new Dictionary<string, int>();
        private static object s_syncLock = new object();

        private static bool s_ftpFailureAlarmSent;
        private static IDatastoreProxy s_proxy;

        /// <summary>
        /// Returns, if the alarm was already sent
        /// </summary>
        public static bool FTPFailureAlarmSent => s_ftpFailureAlarmSent;

        /// <summary>
        /// Returns if at least one of the units was identified as being in FTP failure state
        /// </summary>
        private static bool UnitFailureDetected { get; set; }

        /// <summary>
        /// Adds an entry to indicate that a FTP issue was detected.
        /// </summary>
        public static void AddUnitFailure(string unitIP)
        {
            lock (s_syncLock)
            {
                if (s_unitsWithIssue.ContainsKey(unitIP))
                {
                    // The alarm flag is updated on every failure, including a first one.
                    s_unitsWithIssue[unitIP]++;
                    // No need to check this, if a failure was already detected.
                    if (UnitFailureDetected == false)
                    {
                        UnitFailureDetected = IsAnyUnitInFailureState();
                    }
                }
                else
                {
                    // A null IP throws here, because a Dictionary does not accept null keys.
                    s_unitsWithIssue.Add(unitIP, 1);
                    if (UnitFailureDetected == false)
                    {
                        UnitFailureDetected = IsAnyUnitInFailureState();
                    }
                }
            }
        }

        /// <summary>
        /// Clear the issue for the unit
        /// </summary>
        /// <param name="unitIP">The IP of the unit to clear</param>
        public static void ClearUnitFailure(string unitIP)
        {
            if (string.IsNullOrEmpty(unitIP))
                return;

            lock (s_syncLock)
            {
                s_unitsWithIssue.Remove(unitIP);
                if (UnitFailureDetected)
                {  // We need to recompute it
                    // Only recomputed when the flag was set, since removing a unit can clear it
                    // but never set it.
                    UnitFailureDetected = IsAnyUnitInFailureState();
                }
            }
        }

        public static bool IsUnitInFailureState(string unitIP)
        {
            // With the alternate client turned off, no unit ever counts as failed, whatever its
            // count.
            if (VertXConfiguration.Config.UseAlternativeFTPClient == false)
            {
                return false;
            }

            if (string.IsNullOrEmpty(unitIP))
                return false;

            var allowedFailureCount = VertXConfiguration.Config.AllowedFTPFailuresPerUnit;

            lock (s_syncLock)
            {
                if (s_unitsWithIssue.ContainsKey(unitIP))
                {
                    // A unit is in failure once its count reaches the allowed count, e.g. 3
                    // failures with 3 allowed.
                    return s_unitsWithIssue[unitIP] >= allowedFailureCount;
                }
            }
            return false;
        }

        /// <summary>
        /// This method will put a unit into FTPFailure state, even if we haven't received a failure from it yet.
        /// </summary>
        /// <param name="unitIP">The IP of the unit to force into the FTPFailure state</param>
        public static void ForceUnitIntoFtpFailureState(string unitIP)
        {
            if (string.IsNullOrEmpty(unitIP))
                return;

            var allowedFailureCount = (int)VertXConfiguration.Config.AllowedFTPFailuresPerUnit;
            lock (s_syncLock)
            {
                // Safe to call while already holding the lock, because Monitor locks are
                // re-entrant. A unit already in failure keeps its higher count.
                if (IsUnitInFailureState(unitIP) == false)
                {
                    s_unitsWithIssue[unitIP] = allowedFailureCount;
                    // Set even when the alternate client is turned off, which lets the alarm fire
                    // in that case too.
                    UnitFailureDetected = true;
                }
            }
        }

        private static bool IsAnyUnitInFailureState()
        {
            if (VertXConfiguration.Config.UseAlternativeFTPClient == false)
            {
                return false;
            }

            var allowedFailureCount = VertXConfiguration.Config.AllowedFTPFailuresPerUnit;
            lock (s_syncLock)
            {
                // Called while AddUnitFailure or ClearUnitFailure already holds the lock;
                // re-entering it is allowed.
                return s_unitsWithIssue.Values.Any(failCount => failCount >= allowedFailureCount);
            }
        }

        /// <summary>
        /// Triggers the FTP failure alarm if necessary.  This call can only be successfully made
        /// once, so if called after the FTP failure alarm was already sent, it will not do anything.
        /// Nothing is triggered when:
        /// - triggering already done once
        /// - no proxy available to trigger the alarm
        /// - no actual FTP failure was detected
        /// - no alarm was assigned to be triggered as part of the failure
        /// </summary>
        /// <param name="logger">The logger used to report the outcome of the method</param>
        public static void TriggerFtpAlarmIfNeeded(ILogger logger)
        {
            // These flags are read without the lock, so two threads running at once could both
            // trigger the alarm.
            if (UnitFailureDetected == false || s_ftpFailureAlarmSent || s_proxy == null)
            {
                return;
            }
            
            var alarmID = VertXConfiguration.Config.AlarmToTriggerWhenFTPFailureIsDetected;

            if (Guid.Empty == alarmID)
            {
                return;
            }

            try
            {
                logger.TraceDebug("Triggering the FTP failure alarm [{0}]", alarmID);

                // The alarm entity must exist first; if it is missing, nothing is sent and a later
                // call tries again.
                var entity = s_proxy.EntityManager.GetEntity<IBOAlarm>(alarmID);
                if (entity != null)
                {
                    int iDuration = 0;
                    s_proxy.AlarmManager.BeginTriggerAlarm(alarmID, ref iDuration);
                    // Marked as sent only after a successful begin. An exception leaves the flag
                    // false, so the alarm is retried on a later call.
                    s_ftpFailureAlarmSent = true;
                }
            }
            catch (Exception ex)
            {
                logger.TraceInformation(ex, "Error while triggering the FTP failure alarm", ex.Message);
            }
        }

        public static IEnumerable<KeyValuePair<string, int>> UnitsInFailure()
        {
            lock (s_syncLock)
            {
                // The lock is held for the whole enumeration and only released when it ends or is
                // disposed. A caller that stops early without disposing keeps the lock held.
                foreach (var unitWithFailure in s_unitsWithIssue)
                {
                    yield return unitWithFailure;
                }
            }
        }

        public static void SetProxy(IDatastoreProxy proxy)
        {
            // Only the first proxy is kept; later calls are ignored.
            if (s_proxy == null)
            {
                s_proxy = proxy;
            }
        }
    }
}
