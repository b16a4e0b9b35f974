using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.Configuration;
using Lantedor.ComponentModel;
using Lantedor.Diagnostics.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using Lantedor.Utils;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration
{
    /// <summary>
    /// Class representing parameters from the VertX.config file.
    /// </summary>
    [ConfigurationClass(DefaultName = "Vertx")]
    public class VertxConfig : NotifyPropertyObject
    {
        #region Public members

        #region Literals

        /// <summary>
        /// The Vertx config file name
        /// </summary>
        public const string VertxConfigFileName = "VertxConfig";

        #endregion Literals

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether access manager to allow to issue a reboot command, this will disable AV61.
        /// </summary>
        /// <value>The allow access manager to reboot unit.</value>
        /// <note> USed to be AV60.2 </note>
        public readonly bool AllowAccessManagerToRebootUnit;

        /// <summary>
        /// When set to True; will configure all two readers in the Readers file of an
        /// Edge EVO even if they are not assigned
        /// </summary>
        [PropertyDescription("When set to True; will configure all two readers in the Readers file of an Edge EVO even if they are not assigned")]
        [ConfigurationProperty(Name = "AddAllPossibleReaderForEdgeEVO", DefaultValue = false, IsRequired = false)]
        public bool AddAllPossibleReaderForEdgeEVO { get; internal set; }

        /// <summary>
        /// Guid of the alarm that will be triggered when the first unit is depetected to have the FTP failure count
        /// </summary>
        [PropertyDescription("Guid of the alarm that will be triggered when the first unit is depetected to have the FTP failure count")]
        [ConfigurationProperty(Name = "AlarmToTriggerWhenFTPFailureIsDetected", DefaultValue = "{00000000-0000-0000-0000-000000000000}", IsRequired = false)]
        public Guid AlarmToTriggerWhenFTPFailureIsDetected { get; set; }

        /// <summary>
        /// Use the alternative FTP client
        /// </summary>
        [PropertyDescription("Enable this option to use the alternative FTPClient.exe to download / upload using FTP")]
        [ConfigurationProperty(Name = "UseAlternativeFTPClient", DefaultValue = false, IsRequired = false)]
        public bool UseAlternativeFTPClient { get; set; }

        /// <summary>
        /// The number of consecutive FTP failure counts that we need to get before using the alternative FTPClient.exe
        /// </summary>
        [PropertyDescription("Number of consecutive time that the unit needs to have an FTP failure in order to use the alternative FTPClient.exe application")]
        [ConfigurationProperty(Name = "AllowedFTPFailuresPerUnit", DefaultValue = 3u, IsRequired = false)]
        public uint AllowedFTPFailuresPerUnit { get; set; }

        /// <summary>
        /// When true will use the Vertx API to restart tasks instead of going through telnet/SSH. Will revert to the old way if we don't have a TCP connection to the unit yet.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use vertx API to restart tasks]; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "UseVertxApiToRestartTasks", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("When true will use the Vertx API to restart tasks instead of going through telnet/SSH. Will revert to the old way if we don't have a TCP connection to the unit yet.")]
        public bool UseVertxApiToRestartTasks { get; set; }

        /// <summary>
        /// When true creates a Wiegand 26bits card by using the pin number as the card number
        /// and use the PinFacilityCode setting for the facility code.  Used for Galaxy 14 Keypads.
        /// Setting this to false will prevent the use of Keypads of type Galaxy 14.
        /// </summary>
        [ConfigurationProperty(Name = "GenerateWiegand26bitsFromPinForGalaxy14KeyPad", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("When true creates a Wiegand 26bits card by using the pin number as the card number and use the PinFacilityCode setting for the facility code.  Used for Galaxy 14 Keypads. " +
            "Setting this to false will prevent the use of Keypads of type Galaxy 14.")]
        public bool GenerateWiegand26bitsFromPinForGalaxy14KeyPad { get; set; }

        /// <summary>
        /// Gets or sets the facility code used by a PIN. Primarily used with Galaxy 14 Keypad
        /// </summary>
        /// <value>The pin facility code.</value>
        [ConfigurationProperty(Name = "PinFacilityCode", DefaultValue = (byte)0, IsRequired = false)]
        [PropertyDescription("Gets or sets the facility code used by a PIN. Primarily used with Galaxy 14 Keypad")]
        public byte PinFacilityCode { get; set; }

        /// <summary>
        /// validity time of PIN in seconds (range 0 - 300)
        /// </summary>
        [ConfigurationProperty(Name = "PinLockoutTime", DefaultValue = "0:0:10", IsRequired = false)]
        [PropertyDescription("Gets or sets the pin lockout time.")]
        public TimeSpan PinLockoutTime
        {
            get => _pinLockoutTime;
            set
            {
                // The cast truncates toward zero, so sub-second parts are dropped. Example: 12.9
                // seconds is stored as 12 seconds.
                var lockout = (int)value.TotalSeconds;
                // Values outside 0..300 seconds fall back to 10 seconds instead of being clamped
                // to the nearest bound. Example: 400 seconds gives 10 seconds, not 300.
                if (lockout < 0 || lockout > MaxPinLockoutTime)
                {
                    _pinLockoutTime = TimeSpan.FromSeconds(10);
                    return;
                }

                _pinLockoutTime = TimeSpan.FromSeconds(lockout);
            }
        }

        /// <summary>
        /// Gets or sets the pin allowed attempts count before lockout.
        /// </summary>
        /// <value>The pin allowed attempts count.</value>
        [ConfigurationProperty(Name = "PinAllowedAttemptsCount", DefaultValue = DefaultPinAllowedAttemptsCount, IsRequired = false)]
        [PropertyDescription("Gets or sets the pin allowed attempts count before lockout.")]
        public uint PinAllowedAttemptsCount
        {
            get => m_pinLockoutRetryCount;
            set
            {
                // Caps the count at 10. Every uint is non-negative, so there is no lower bound to
                // enforce.
                m_pinLockoutRetryCount = (value) > MaximumPinAllowedAttemptsCount ? MaximumPinAllowedAttemptsCount : value;
            }
        }

        [ConfigurationProperty(Name = "UseHostLookup", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets the option to indicate if the readers should be in host lookup mode.")]
        public bool UseHostLookup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to apply the first in rule on unlock schedule only.
        /// </summary>
        /// <value><c>true</c> the first in rule will only applied when there's an access on unlock or manual unlock. If <c>false</c>
        /// the first in rule will also be applied with access on normal schedule. This option will not have any effect if
        /// SkipIOLInkingForUnlockScheduleOverride is set to <c>true</c></value>
        /// <note> Used to be AV52.2 and AV53</note>
        [ConfigurationProperty(Name = "ApplyFirstInRuleOnUnlockScheduleOnly", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether to apply the first in rule on unlock schedule only.")]
        public bool ApplyFirstInRuleOnUnlockScheduleOnly { get; set; }

        /// <summary>
        /// The time before declaring the FreeMemory command timed out.
        /// </summary>
        /// <note>Used to be AV156.  </note>
        [ConfigurationProperty(Name = "AvailableMemoryTimeout", DefaultValue = "00:00:04", IsRequired = false)]
        [PropertyDescription("Gets or sets the available memory timeout. Used to be registry option VP33.")]
        public TimeSpan AvailableMemoryTimeout { get; set; }

        /// <summary>
        /// When not set to "OFF" specifies the location of a directory where we will save the VertxTempFile folder in case of an emergency.
        /// </summary>
        [ConfigurationProperty(Name = "BackupVertXTempFileFolder", DefaultValue = null, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether we need to backup the VertXTempFile folder.")]
        public string BackupVertXTempFileFolder { get; set; }

        /// <summary>
        /// How many times can we try to execute a command in command output function.
        /// </summary>
        [ConfigurationProperty(Name = "CommandOutputFunctionAttempts", DefaultValue = 12u, IsRequired = false)]
        [PropertyDescription("Gets or sets the command output function attempts. Use to be registry option VP36.")]
        public uint CommandOutputFunctionAttempts { get; set; }

        /// <summary>
        /// How long do we wait before retrying a failed execution of a command in command output function.
        /// </summary>
        [ConfigurationProperty(Name = "CommandOutputFunctionFailureSleep", DefaultValue = "00:00:10", IsRequired = false)]
        [PropertyDescription("Gets or sets the command output function failure sleep. Used to be registry option VP37.")]
        public TimeSpan CommandOutputFunctionFailureSleep { get; set; }

        /// <summary>
        /// From Vertx doc: "ContactGatewayAttempts: Number of times to try to open a socket with the gateway. This value is in attempts, not including the initial try. Valid range is 0 to 255."
        /// </summary>
        [ConfigurationProperty(Name = "ContactGatewayAttempts", DefaultValue = 10u, IsRequired = false)]
        [PropertyDescription("Gets or sets the contact gateway attempts. Used to be registry option VP06.")]
        public uint ContactGatewayAttemps { get; set; }

        /// <summary>
        /// From Vertx doc: "ContactGatewaySocketErrorSleep: If the gateway cannot be contacted. The amount of time, in seconds, the unit should sleep before trying again. Valid range is 0 to 32760."
        /// </summary>
        [ConfigurationProperty(Name = "ContactGatewaySocketErrorSleep", DefaultValue = "00:00:30", IsRequired = false)]
        [PropertyDescription("Gets or sets the contact gateway socket error sleep. Used to be registry option VP08.")]
        public TimeSpan ContactGatewaySocketErrorSleep { get; set; }

        /// <summary>
        /// From Vertx doc: "DhcpDiscoveryAttempts: Only used when the ControllerMode = DHCP. Number of times to attempt a POST /setipcfg when the DHCP offering is selected. The controller waits for a Nack to the /setipcfg POST before continuing discovery. Valid range is 1 255."
        /// </summary>
        [ConfigurationProperty(Name = "DhcpDiscoveryAttempts", DefaultValue = 3u, IsRequired = false)]
        [PropertyDescription("Gets or sets the DHCP discovery attempts.")]
        public uint DhcpDiscoveryAttemps { get; set; }

        /// <summary>
        /// From Vertx doc: "Only used when the ControllerMode = DHCP. Number of seconds to sleep after calling ConfigureDHCP before calling DiscoverInterfaces. Valid range is 0 to 65535."
        /// </summary>
        [ConfigurationProperty(Name = "DhcpDiscoveryDelay", DefaultValue = "00:00:05", IsRequired = false)]
        [PropertyDescription("Gets or sets the DHCP discovery delay.")]
        public TimeSpan DhcpDiscoveryDelay { get; set; }

        /// <summary>
        /// From Vertx doc: "Number of attempts to discover unit interfaces by sending POST /EEPROMDecode. If the discovery fails the given number of times, the communication task restarts. Valid range is 1 255."
        /// </summary>
        [ConfigurationProperty(Name = "DiscoverInterfaceAttempts", DefaultValue = 2u, IsRequired = false)]
        [PropertyDescription("Gets or sets the discover interface attempts. Use to be registry option VP05.")]
        public uint DiscoverInterfaceAttemps
        {
            get { return m_discoverInterfaceAttemps; }
            set
            {
                m_discoverInterfaceAttemps = value;

                // Holds the attempts in 1..10. The upper bound reuses the PIN attempts maximum of
                // 10.
                if (m_discoverInterfaceAttemps < 1)
                    m_discoverInterfaceAttemps = 1;

                if (m_discoverInterfaceAttemps > MaximumPinAllowedAttemptsCount)
                    m_discoverInterfaceAttemps = MaximumPinAllowedAttemptsCount;

                // Only logs when the requested value had to be changed.
                if (m_discoverInterfaceAttemps != value)
                    s_logger.TraceDebug(string.Format("DiscoverInterfaceAttemps_set: Could not respect DiscoverInterfaceAttemps value of {0}. Changed to {1}.",
                        value, m_discoverInterfaceAttemps));
            }
        }

        /// <summary>
        /// From Vertx doc: "Time to wait to receive a response message with information for each HID interface"
        /// </summary>
        [ConfigurationProperty(Name = "DiscoverInterfacesMsgTimeout", DefaultValue = "00:02:30", IsRequired = false)]
        [PropertyDescription("Sets the maximum time we give a unit to discover its interfaces on a given port.")]
        public TimeSpan DiscoverInterfacesMsgTimeout { get; set; }

        /// <summary>
        /// How long to add after the unlock schedule window before the unit is considered commited against a rule.
        /// </summary>
        [ConfigurationProperty(Name = "ElevatorGrantTimeAddition", DefaultValue = "00:00:01", IsRequired = false)]
        [PropertyDescription("Gets or sets the elevator grant time addition. This is to allow for the outputs to be reset when an unlock schedule is used.")]
        public TimeSpan ElevatorGrantTimeAddition { get; set; }

        /// <summary>
        /// From Vertx doc: "1 = Client, 0 = Server"
        /// </summary>
        [ConfigurationProperty(Name = "EdgeEvoOperationMode", DefaultValue = HiOOperationMode.HiOServerMode, IsRequired = false)]
        public HiOOperationMode EdgeEvoOperationMode { get; set; }

        /// <summary>
        /// Gets or sets a value to indicate if var/log/messages is read from unit memory and saved in a file.
        /// </summary>
        [ConfigurationProperty(Name = "FetchVarLogMessagesOnConnect", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("TBD.")]
        public bool FetchVarLogMessagesOnConnect { get; set; }

        /// <summary>
        /// Gets or sets the FTP port.
        /// </summary>
        /// <value>The FTP port.</value>
        [ConfigurationProperty(Name = "FTPPort", DefaultValue = (ushort)21, IsRequired = false)]
        [PropertyDescription("Gets or sets the FTP port.")]
        public ushort FTPPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a retrieval of the cardholder status on anti-passback is needed.
        /// </summary>
        /// <value><c>true</c> if the cardholder status is retrieved on antipassback.; otherwise, <c>false</c>.</value>
        [ConfigurationProperty(Name = "GetCardholderStatusOnAntipassback", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether we should retrieve the cardholder status on antipassback. Used to be registry option GetCardholderStatusOnAP.")]
        public bool GetCardholderStatusOnAntipassback { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the unit should be rebooted when the ResonseTimeout expire for a command that the unit didn't respond to
        /// </summary>
        /// <value>
        ///   <c>true</c> if wanted; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "RebootUnitOnCommandTimeout", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Controls whether the unit is rebooted when a command is not answered within the allocated ResponseTimeout delay.")]
        public bool RebootUnitOnCommandTimeout { get; set; }

        /// <summary>
        /// Gets or sets the delay in minutes between two unit time checks.
        /// </summary>
        /// <value>
        /// The delay between two unit time checks (clock drift verification), in minutes.
        /// Used to be registry option GetSetTimeDelay.
        /// 0 to disable the time drift monitoring.
        /// </value>
        [ConfigurationProperty(Name = "GetSetTimeDelayInMinutes2", DefaultValue = 8u, IsRequired = false)]
        [PropertyDescription("Frequency at which the VertX time is checked for drifts.")]
        public uint GetSetTimeDelayInMinutes { get; set; }

        /// <summary>
        /// Gets or sets the HereIAm
        /// </summary>
        /// <value>The here i am.</value>
        [ConfigurationProperty(Name = "HereIAm2", DefaultValue = "00:00:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the here I am.")]
        public TimeSpan HereIAm
        {
            get => m_hereIAm;
            set
            {
                s_logger.TraceDebug(string.Format("HereIAm_set: being asked to set value to {0}", value));

                m_hereIAm = value;
                // The checks below use the requested value, not the stored one, so a value that
                // only barely misses a boundary is still clamped.
                var hereIamTimeInSeconds = value.TotalSeconds;

                // Zero or less turns HereIAm off. Any positive value is held between 20 seconds
                // and 86400 seconds (one day). Example: 5 seconds becomes 20 seconds.
                if (hereIamTimeInSeconds <= 0)
                    m_hereIAm = TimeSpan.Zero;
                else if (hereIamTimeInSeconds < 20)
                    m_hereIAm = TimeSpan.FromSeconds(20);
                else if (hereIamTimeInSeconds > 86400)
                    m_hereIAm = TimeSpan.FromSeconds(86400);

                // Keeps the unit's inactivity timeout at least twice the HereIAm period so the
                // unit does not drop the link between two HereIAm messages. Example: HereIAm of 15
                // minutes with NetworkInactivityTimeout of 20 gives 15 > 10, so the timeout
                // becomes 30. A timeout of 0 means disabled and is left alone.
                if (NetworkInactivityTimeout != 0 && m_hereIAm.TotalMinutes > NetworkInactivityTimeout / 2.0)
                {
                    // The cast truncates, so a HereIAm of 20 seconds (0.333 minutes) gives 0, and
                    // the NetworkInactivityTimeout setter then rounds it up again from HereIAm.
                    int networkInactivityTimeoutTemp = (int)(m_hereIAm.TotalMinutes * 2);
                    // Assigning through the property runs its own clamp and HereIAm check, so this
                    // setter and the NetworkInactivityTimeout setter call into each other. The
                    // second call does not loop, because its condition is already met.
                    NetworkInactivityTimeout = networkInactivityTimeoutTemp <= 1440 ? networkInactivityTimeoutTemp : 1440;

                    s_logger.TraceDebug(string.Format("HereIAm_set: with the HereIAm value being settled to {0}, had to change the NetworkInactivityTimeout value to {1}",
                        HereIAm, NetworkInactivityTimeout));
                }
                else
                    s_logger.TraceDebug(string.Format("HereIAm_set: leaving with the HereIAm value settled to {0}", HereIAm));
            }
        }

        /// <summary>
        /// Gets or sets the IO linker black out end.
        /// </summary>
        /// <value>The IO linker black out end.</value>
        [ConfigurationProperty(Name = "IOLinkerBlackOutEnd", DefaultValue = "00:00:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the IO linker black out end.")]
        public TimeSpan IOLinkerBlackOutEnd { get; set; }

        /// <summary>
        /// Gets or sets the IO linker black out start.
        /// </summary>
        /// <value>The IO linker black out start.</value>
        [ConfigurationProperty(Name = "IOLinkerBlackOutStart", DefaultValue = "00:00:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the IO linker black out start.")]
        public TimeSpan IOLinkerBlackOutStart { get; set; }

        /// <summary>
        /// Gets or sets the IO linker restart blackout check minute.
        /// </summary>
        /// <value>The IO linker restart blackout check minute.</value>
        [ConfigurationProperty(Name = "IOLinkerRestartBlackoutCheckMinute", DefaultValue = 0u, IsRequired = false)]
        [PropertyDescription("Gets or sets the IO linker restart blackout check minute.")]
        public uint IOLinkerRestartBlackoutCheckMinute
        {
            get => m_IOLinkerRestartBlackoutCheckMinute;
            set
            {
                m_IOLinkerRestartBlackoutCheckMinute = value;
                // Holds the value at a minute within the hour, 0..59.
                if (value > 59)
                {
                    m_IOLinkerRestartBlackoutCheckMinute = 59;
                }
            }
        }

        /// <summary>
        /// Gets or sets the IO linker restart blackout list.
        /// </summary>
        /// <value>The IO linker restart blackout list.</value>
        [ConfigurationProperty(Name = "IOLinkerRestartBlackoutList", DefaultValue = null, IsRequired = false)]
        [PropertyDescription("Gets or sets the IO linker restart blackout list.")]
        public string IOLinkerRestartBlackoutList { get; set; }

        /// <summary>
        /// Gets the is IO linker black out native configured.
        /// </summary>
        /// <value>The is IO linker black out native configured.</value>
        public bool IsIOLinkerRestartBlackoutConfigured { get => (IOLinkerBlackOutStart != TimeSpan.Zero && IOLinkerBlackOutEnd != TimeSpan.Zero); }

        /// <summary>
        /// This is the number of characters that can be packed in a command when packing LCDM lines. It is also the maximum of characters that can be written to a FreeMemory Command (AV158).
        /// max 99 lines x 24 chars
        /// </summary>
        /// <note>Used to be AV157</note>
        [ConfigurationProperty(Name = "LineCharacterCount", DefaultValue = 99u, IsRequired = false)]
        [PropertyDescription("Gets or sets the line character count. Use to be registry option VP35.")]
        public uint LineCharacterCount { get; set; }

        /// <summary>
        /// Gets or sets the lockdown schedule GUID.
        /// </summary>
        /// <value>The lockdown schedule GUID.</value>
        [ConfigurationProperty(Name = "LockdownScheduleGuid", DefaultValue = "{00000000-0000-0000-0000-000000000000}", IsRequired = false)]
        [PropertyDescription("Gets or sets the lockdown schedule GUID. Use to be registry option LockdownSchedule.")]
        public Guid LockdownScheduleGuid { get; set; }

        /// <summary>
        /// Gets or sets the maximum forecast day count.
        /// </summary>
        /// <value>
        /// The maximum forecast day count.
        /// </value>
        [ConfigurationProperty(Name = "MaximumForecastDayCount", DefaultValue = "365.00:00:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum forecast day count.")]
        public TimeSpan MaximumForecastDayCount { get; set; }

        /// <summary>
        /// The maximum number of attempts to discover the interfaces of a unit. This is in addition to the initial attempt.
        /// </summary>
        /// <value>The maximum interface discovery attempts.</value>
        [ConfigurationProperty(Name = "MaximumInterfaceDiscoveryAttempts", DefaultValue = 1, IsRequired = false)]
        [PropertyDescription("Sets the maximum attempts to discover interfaces.")]
        public int MaximumInterfaceDiscoveryAttempts { get; set; }

        /// <summary>
        /// Maximum number of schedules that can be assigned to a door.
        /// </summary>
        /// <note>Used to be AV150</note>
        [ConfigurationProperty(Name = "MaximumSchedulesPerDoor", DefaultValue = 40u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum schedules per door. Used to be registry setting MaxSchedulesDoor.")]
        public uint MaximumSchedulesPerDoor { get; set; }

        /// <summary>
        /// Maximum number of schedules that can be assigned to an elevator.
        /// </summary>
        /// <note>Used to be AV153</note>
        [ConfigurationProperty(Name = "MaximumSchedulesPerElevator", DefaultValue = 17u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum schedules per elevator. Used to be registry setting MaxSchedulesElevator.")]
        public uint MaximumSchedulesPerElevator { get; set; }

        /// <summary>
        /// Maximum number of schedules that can be assigned to a zone.
        /// </summary>
        [ConfigurationProperty(Name = "MaximumSchedulesPerZone", DefaultValue = 15u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum schedules per zones. Used to be registry setting MaxSchedulesZone.")]
        public uint MaximumSchedulesPerZone { get; set; }

        /// <summary>
        /// Gets or sets the number of schedules in the schedule array for event2action.
        /// </summary>
        /// <value>The maximum schedules per event2action.</value>
        /// <note>Used to be AV1001</note>
        [ConfigurationProperty(Name = "MaximumSchedulesPerEvent2Action", DefaultValue = 40u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum schedules per event2action.")]
        public uint MaximumSchedulesPerEvent2Action { get; set; }

        [ConfigurationProperty(Name = "MaximumBuildDumpCardPoolSize", DefaultValue = 5u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum number of BuildDumpCard service domains that can be added to the pool. Should typically be equal to or less than MaximumConcurrentOfflineSynchronizations.")]
        public uint MaximumBuildDumpCardPoolSize { get; set; }

        /// <summary>
        /// From Vertx doc: "Number of minutes of network inactivity on an active socket before the vertx terminates the connection.  To disable the "network inactivity disconnect, set the value to zero."
        /// From Vertx doc: "Action: Write Valid Range: 0 to 1440, in minutes; or 0 to disable timeout."  AV140.14
        ///
        /// The HereIAm value must always be less than this value or the unit will spontaneously disconnect when discovering within its HereIAm period in EDGE mode.
        /// </summary>
        [ConfigurationProperty(Name = "NetworkInactivityTimeout", DefaultValue = 0, IsRequired = false)]
        [PropertyDescription("Gets or sets a value, in minutes, indicating the delay after the last network activity between the host and the unit before the unit disconnects from the host.")]
        public int NetworkInactivityTimeout
        {
            get { return m_networkInactivityTimeout; }
            set
            {
                s_logger.TraceDebug(string.Format("NetworkInactivityTimeout_set: being asked to set value to {0} minutes", value));

                m_networkInactivityTimeout = value;
                // Holds the value in 0..1440 minutes before the HereIAm floor is applied, so the
                // floor can still raise it afterwards.
                if (m_networkInactivityTimeout < 0)
                    m_networkInactivityTimeout = 0;
                else if (m_networkInactivityTimeout > 1440)
                    m_networkInactivityTimeout = 1440;

                bool hereIAmTineIsheHigerThanNetworkInactivityTimeout = false;

                // Zero means the unit never disconnects for inactivity, so no HereIAm floor
                // applies to it.
                if (m_networkInactivityTimeout != 0)
                {
                    // HereIAm may still hold its default of zero while the configuration loads. In
                    // that case the doubled value is 0 and nothing changes here.
                    var hereIAmTimeInMinutes = HereIAm.TotalMinutes * 2;
                    // at this location because HereIAm might not have not be initialised
                    if (m_networkInactivityTimeout < hereIAmTimeInMinutes)
                    {
                        // If twice HereIAm would pass the 1440-minute limit, the timeout is turned
                        // off (0) rather than set below HereIAm. Example: HereIAm of 720.5 minutes
                        // gives 1441, so the result is 0. A HereIAm of 20 seconds gives
                        // ceil(0.667), which is 1 minute.
                        m_networkInactivityTimeout = hereIAmTimeInMinutes > 1440 ? 0 : (int)Math.Ceiling(hereIAmTimeInMinutes);
                        hereIAmTineIsheHigerThanNetworkInactivityTimeout = true;

                        s_logger.TraceDebug(string.Format("NetworkInactivityTimeout_set: with the HereIAm value of {0}, had to change the NetworkInactivityTimeout value to {1} minutes",
                            HereIAm, NetworkInactivityTimeout));
                    }
                }

                if (!hereIAmTineIsheHigerThanNetworkInactivityTimeout)
                    s_logger.TraceDebug(string.Format("NetworkInactivityTimeout_set: leaving with the NetworkInactivityTimeout value settled to {0}", NetworkInactivityTimeout));
            }
        }

        /// <summary>
        /// From Vertx doc: "Number of times the controller tries to sync with the unit before declaring the unit offline."
        /// </summary>
        [ConfigurationProperty(Name = "OfflineSyncFailuresBeforeUnitDisconnect", DefaultValue = 3u, IsRequired = false)]
        [PropertyDescription("Gets or sets the offline sync failures before unit disconnect.")]
        public uint OfflineSyncFailuresBeforeUnitDisconnect { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we will attempt to ping a unit before connecting. The MacAddress long must be associated to the interface.
        /// </summary>
        /// <value><c>true</c> if [ping before connect]; otherwise, <c>false</c>.</value>
        [ConfigurationProperty(Name = "PingBeforeConnect", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether we should ping before attempting a connection.")]
        public bool PingBeforeConnect { get; set; }

        /// <summary>
        /// From Vertx doc: "On new controllers with firmware version 3.5.0 and above, this value can be as low as 0.01 seconds (10 ms IE 10000 microseconds)."
        /// </summary>
        [ConfigurationProperty(Name = "PollAlarmSleep", DefaultValue = "00:00:00.200", IsRequired = false)]
        [PropertyDescription("Gets or sets the poll alarm sleep. Use to be registry option VP02.")]
        public TimeSpan PollAlarmSleep { get; set; }

        /// <summary>
        /// This will change to reboot the unit. We might need to handle reboot on hio units separately
        /// </summary>
        [ConfigurationProperty(Name = "RebootUnitSleep", DefaultValue = "00:00:05", IsRequired = false)]
        [PropertyDescription("Gets or sets the reboot unit sleep. Used to be registry option VP14.")]
        public TimeSpan RebootUnitSleep { get; set; }

        /// <summary>
        /// Gets or sets if the access manager should check for conflicting VertX credentials. Used when faced with Build cards -1011 error.
        /// </summary>
        /// <value>
        ///       <para><c>true</c> remove duplicates if the credentials have same cardFormat and same customFields</para>
        ///       <para><c>false</c> do not remove duplicates</para>
        /// </value>
        /// <note>Used to be AV1000. Was created because of CLT 13258</note>
        [ConfigurationProperty(Name = "RemoveDuplicateCredentials", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets if the access manager should check for conflicting VertX credentials. Used when faced with Build cards -1011 error.")]
        public bool RemoveDuplicateCredentials { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the telnet connection should be reset on unit sync.
        /// </summary>
        /// <value>Even if a TCP connection is required by the unit during downloads, we can optionally decide to close the TCP connection once the download has been completed so that we allow other modules to use the TCP connection. If <c>true</c> the TCP connection will be reset; if <c>false</c> the TCP connection will not be reset.</value>
        /// <note>Was added due to a change in behaviour of control points (stop completed</note>
        /// <note>Used to be AV48.16</note>
        [ConfigurationProperty(Name = "ResetTelnetConnectionOnSync", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether the telnet connection should be reset on unit sync.")]
        public bool ResetTelnetConnectionOnSync { get; set; }

        /// <summary>
        /// Gets or sets the response timeout.
        /// </summary>
        /// <value>The response timeout.</value>
        [ConfigurationProperty(Name = "ResponseTimeout", DefaultValue = "00:05:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the response timeout. Used to be 150 sec. 2 min and 30 sec.")]
        public TimeSpan ResponseTimeout { get; set; }

        /// <summary>
        /// Skips IOLinking for units when the Maintenance mode of an area is activated.
        /// With biometric readers connected to a Vertx unit having the 25.419.02 version or earlier, having IOLinking in place and an area in calibration mode can delay the shutdown of a Vertx unit.
        /// If this value is true, no IOLinking will be performed on all the Vertx units that depends on this area. Once the area comes out of maintenance mode, the IOLinking will be performed again.
        /// </summary>
        [ConfigurationProperty(Name = "SkipIOLinkingForMaintenanceMode", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether we want to skip IOlinking when in maintenance mode.")]
        public bool SkipIOLinkingForMaintenanceMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to skip the configuration of the IOLinkerRules for unlock schedule override.
        /// </summary>
        /// <value><c>true</c> if the configuration of the IOLinkerRules for unlock schedule override if skipped, else <c>false</c>. default value is <c>false</c></value>
        /// note> Used to be AV61.2 . Used in IOLinkerManager</note>
        [ConfigurationProperty(Name = "SkipIOLInkingForUnlockScheduleOverride", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether to skip the configuration of the IOLinkerRules for unlock schedule override.")]
        public bool SkipIOLInkingForUnlockScheduleOverride { get; set; }

        /// <summary>
        /// Sets a limit to how long to wait after a task restart before considering up a state to be intentional.
        /// </summary>
        [ConfigurationProperty(Name = "TamperDebounceAfterRestartTimeout", DefaultValue = "00:00:10", IsRequired = false)]
        [PropertyDescription("Gets or sets the input debounce after restart timeout. Use to be registry option VP41.")]
        public TimeSpan TamperDebounceAfterRestartTimeout { get; set; }

        /// <summary>
        /// Certain commands (requests) needed to be sent slowly to the unit to avoid any failure.  2 sec. and 0.5sec
        /// </summary>
        /// <value>The telenet send command sleep.</value>
        [ConfigurationProperty(Name = "TelnetSendCommandSleep", DefaultValue = "00:00:00.500", IsRequired = false)]
        [PropertyDescription("Gets or sets the telnet send command sleep. Used to be registry option VP25.")]
        public TimeSpan TelenetSendCommandSleep { get; set; }

        /// <summary>
        /// How long do we wait before timing out from an update connection info (or DisconnectDevice).
        /// </summary>
        [ConfigurationProperty(Name = "TelnetConnectionTimeout", DefaultValue = "00:01:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the update connection info timeout. Used to be registry option VP32.")]
        public TimeSpan TelnetConnectionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the telnet port.
        /// </summary>
        /// <value>The telnet port.</value>
        [ConfigurationProperty(Name = "TelnetPort", DefaultValue = (ushort)23, IsRequired = false)]
        [PropertyDescription("Gets or sets the telnet port.")]
        public ushort TelnetPort { get; set; }

        /// <summary>
        /// Gets or sets the wait on response timeout.
        /// </summary>
        /// <value>The wait on response timeout.</value>
        [ConfigurationProperty(Name = "TelnetWaitOnResponseTimeout", DefaultValue = "00:00:15", IsRequired = false)]
        [PropertyDescription("Gets or sets the wait on response timeout. Used to be registry option VP31.")]
        public TimeSpan TelnetWaitOnResponseTimeout { get; set; }//15 sec

        /// <summary>
        /// Gets or sets the time drift threshold.
        /// </summary>
        /// <value>The time drift threshold.</value>
        [ConfigurationProperty(Name = "TimeDriftThreshold", DefaultValue = "00:00:30", IsRequired = false)]
        [PropertyDescription("Gets or sets the time drift threshold.")]
        public TimeSpan TimeDriftThreshold { get; set; }

        /// <summary>
        /// Gets or sets the upload current messages attempts.
        /// </summary>
        /// <value>The upload current messages attempts.</value>
        [ConfigurationProperty(Name = "UploadCurrentMessagesAttempts_1", DefaultValue = 1u, IsRequired = false)]
        [PropertyDescription("Gets or sets the upload current messages attempts.")]
        public uint UploadCurrentMessagesAttempts { get; set; }

        /// <summary>
        /// Gets or sets the upload current messages failure sleep.
        /// </summary>
        /// <value>The upload current messages failure sleep.</value>
        [ConfigurationProperty(Name = "UploadCurrentMessagesFailureSleep", DefaultValue = "00:01:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the upload current messages failure sleep.")]
        public TimeSpan UploadCurrentMessagesFailureSleep { get; set; }

        /// <summary>
        /// Gets or sets the upload current messages offline log sleep.
        /// </summary>
        /// <value>The upload current messages offline log sleep.</value>
        [ConfigurationProperty(Name = "UploadCurrentMessagesOfflineLogSleep", DefaultValue = "00:00:05", IsRequired = false)]
        [PropertyDescription("Gets or sets the upload current messages offline log sleep.")]
        public TimeSpan UploadCurrentMessagesOfflineLogSleep { get; set; }

        [ConfigurationProperty(Name = "UseEncryption", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether to enable encryption if the unit supports it.")]
        public bool UseEncryption { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the FTP connection is in passive or active mode.
        /// </summary>
        /// <value><c>true</c>FTP connection is in passive mode; <c>false</c> FTP is in active mode (this is default value).</value>
        [ConfigurationProperty(Name = "UsePassiveFtp", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether the FTP connection is in passive or active mode.")]
        public bool UsePassiveFtp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the Pre-Idex and ReloadDB commands instead of the old ChangeOverDB
        /// command. Only for firmware version => 2.2.7.149.
        /// </summary>
        /// <value>Use Pre-Idex and ReloadDB commands instead of the old ChangeOverDB command. Only for firmware version =>
        /// 2.2.7.149. The value is <c>true</c> the Pre-Idex and ReloadDB commands instead of the old ChangeOverDB
        /// command. Only for firmware version => 2.2.7.149. will be used, if not ChangeOverDB command will be used..</value>
        [ConfigurationProperty(Name = "UsePreIndexAndReloadDbCommands", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether to use the Pre-Idex and ReloadDB commands instead of the old ChangeOverDB command. Only for firmware version => 2.2.7.149.")]
        public bool UsePreIndexAndReloadDbCommands { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether SCP connections can be used. If set to False the connection will fallbalk to FTP.
        /// </summary>
        /// <value>
        /// <c>true</c> if scp connections can be used; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "UseScp", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether SCP connections can be used. If set to False the connection will fallbalk to FTP.")]
        public bool UseScp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the secure extensions of HID can be used. If set to False, the system will use the normal extensions.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use secure vertx]; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "UseSecureVertx", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether the secure extensions of HID can be used. If set to False, the system will use the normal extensions.")]
        public bool UseSecureVertx { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether SSH connections can be used. If set to False then the connection will fallback to Telnet.
        /// </summary>
        /// <value>
        /// <c>true</c> if SSH connections can be used; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "UseSsh", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether SSH connections can be used. If set to False then the connection will fallback to Telnet.")]
        public bool UseSsh { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of supervisors for the first in rule for VertX.
        /// </summary>
        /// <value>The Vertx first in rule max supervisors.</value>
        [ConfigurationProperty(Name = "VertXFirstInRuleMaxSupervisors", DefaultValue = 32u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum number of supervisors for the first in rule for VertX.")]
        public uint VertXFirstInRuleMaxSupervisors { get; set; }

        /// <summary>
        /// Gets or sets the wait after contact controller.
        /// </summary>
        /// <value>The wait after contact controller.</value>
        [ConfigurationProperty(Name = "WaitAfterContactController", DefaultValue = "00:00:01", IsRequired = false)]
        [PropertyDescription("Gets or sets the wait after contact controller. Used to be registry option VP48.")]
        public TimeSpan WaitAfterContactController { get; set; }

        /// <summary>
        /// Gets or sets to time to wait for certain tasks to be running.
        /// </summary>
        [ConfigurationProperty(Name = "WaitForMonitorTask", DefaultValue = "00:02:00", IsRequired = false)]
        [PropertyDescription("Gets or sets to time to wait for certain tasks to be running. Use to be registry option VP44.")]
        public TimeSpan WaitForMonitorTask { get; set; }

        /// <summary>
        /// Gets or sets the wait for valid gateway delay.
        /// </summary>
        /// <value>The wait for valid gateway delay.</value>
        [ConfigurationProperty(Name = "WaitForValidGatewayDelay", DefaultValue = "00:00:20", IsRequired = false)]
        [PropertyDescription("Gets or sets the wait for valid gateway delay. Used to be registry option VP27.")]
        public TimeSpan WaitForValidGatewayDelay { get; set; } //20 sec

        /// <summary>
        /// Gets or gets the wait for valid gateway repetitions.
        /// </summary>
        /// <value>The wait for valid gateway repetitions.</value>
        [ConfigurationProperty(Name = "WaitForValidGatewayRepetitions", DefaultValue = 5u, IsRequired = false)]
        [PropertyDescription("Gets or sets the wait for valid gateway repetitions. Used to be registry option VP47.")]
        public uint WaitForValidGatewayRepetitions { get; set; }

        /// <summary>
        /// Sets a limit to how long to wait after a task restart before considering up a state to be intentional.
        /// </summary>
        [ConfigurationProperty(Name = "ZoneDebounceAfterTaskRestart", DefaultValue = "00:00:30", IsRequired = false)]
        [PropertyDescription("Gets or sets the zone debounce after task restart. Used to be registry option VP42.")]
        public TimeSpan ZoneDebounceAfterTaskRestart { get; set; }

        /// <summary>
        /// When true will not try to validate if the unit is listening on port 4050
        /// </summary>
        /// <value>
        ///   <c>true</c> if skipping the test for port 4050 at startup; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "SkipUnitListeningPortTest", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("When true will not try to validate if the unit is listening on port 4050")]
        public bool SkipUnitListeningPortTest { get; set; }

        /// <summary>
        /// Gets or sets the log level of the BuildDumpCards functions
        /// </summary>
        /// <value>
        /// The log level of <see cref="Basic.GetAllCredentials(System.Guid)"/> and <see cref="Basic.GetAllCredentials(System.Guid, System.Guid)"/> commands.
        /// </value>
        [ConfigurationProperty(Name = "BuildDumpCardsLogLevel", DefaultValue = DefaultBuildDumpCardsLogLevel, IsRequired = false)]
        [PropertyDescription("Gets or sets the log level of the BuildDumpCards functions")]
        public int BuildDumpCardsLogLevel
        {
            get { return m_buildDumpCardsLogLevel; }
            set
            {
                // Out-of-range levels fall back to the default of 50 instead of the nearest bound.
                // Example: 150 gives 50.
                if (value < 0 || value > 100)
                    m_buildDumpCardsLogLevel = DefaultBuildDumpCardsLogLevel;
                else
                    m_buildDumpCardsLogLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to commit writes to Eeprom only when the last value is written.
        /// </summary>
        /// <value>
        ///     <c>true</c> if we wish to commit writes only when the last EEPROM value has been set; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "CommitWriteEepromOnlyOnLastValue", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("When writing multiple EEPROM values to an interface, commit writes only when the last value is sent instead of on every value sent.")]
        public bool CommitWriteEepromOnlyOnLastValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to configure event-to-actions in unit so they can run in offline mode.
        /// </summary>
        /// <value>
        ///     <c>true</c> if event-to-actions are too be configured in unit when user select online only; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty(Name = "ConfigureEvent2ActionInUnit", DefaultValue = true, IsRequired = false)]
        [PropertyDescription("Gets or sets whether we will configure event-to-actions in unit so they can run in offline mode.")]
        public bool ConfigureEvent2ActionInUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to support PINs from HID keypad.
        /// </summary>
        /// <value>
        /// <c>true</c> to support PINs from HID keypads even in online mode; otherwise, <c>false</c> to not respond to HID keypad PINs in online mode.
        /// </value>
        [ConfigurationProperty(Name = "SupportOfflinePinForHidKeypad", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating whether we support offline PINs with HID keypads.")]
        public bool SupportOfflinePinForHidKeypad { get; set; }

        /// <summary>
        /// Gets or sets whether firmware downgrade is allowed for HID unit
        /// </summary>
        [ConfigurationProperty(Name = "AllowFirmwareDowngradeHID", DefaultValue = false, IsRequired = false)]
        public bool AllowFirmwareDowngradeHID { get; set; }

        [ConfigurationProperty(Name = "NeverSyncWhenInManualSyncMode", DefaultValue = false, IsRequired = false)]
        public bool NeverSyncWhenInManualSyncMode { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of PIN digits.
        /// </summary>
        /// <value>
        /// The maximum number of PIN digits.
        /// </value>
        [ConfigurationProperty(Name = "MaximumPinLength", DefaultValue = DefaultMaximumPinLength, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum number of digits a PIN can have.")]
        public int MaximumPinLength
        {
            get => m_maxPinLength;
            set
            {
                // Lengths outside 1..15 fall back to 5 digits.
                if (value < 1 || value > 15)
                {
                    m_maxPinLength = 5;
                }
                else
                {
                    m_maxPinLength = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a list of credential bit lengths that must be excluded when sending cards to the unit during an offline sync operation.
        /// </summary>
        /// <value>
        /// The string containing a list of the bit lengths, separated by the semi-colon character.
        /// </value>
        [ConfigurationProperty(Name = "OfflineSyncCredentialBitLengthExcludeList", DefaultValue = "", IsRequired = false)]
        [PropertyDescription("Gets or sets the list of credential bit lengths that must be excluded from an offline sync.")]
        public string OfflineSyncCredentialBitLengthExcludeList { get; set; }

        /// <summary>
        /// Gets or sets a list of card formats that must be excluded when sending cards to the unit during an offline sync operation.
        /// </summary>
        /// <value>
        /// The string containing a list of the card format guids, separated by the semi-colon character.
        /// </value>
        [ConfigurationProperty(Name = "OfflineSyncCredentialCardFormatExcludeList", DefaultValue = "", IsRequired = false)]
        [PropertyDescription("Gets or sets the list of credential card formats that must be excluded from an offline sync.")]
        public string OfflineSyncCredentialCardFormatExcludeList { get; set; }

        /// <summary>
        /// How long in seconds to wait before disconnecting if a response to a host request message is not received.
        /// </summary>
        /// <value>
        /// The valid value is from 20 to 300 seconds.
        /// </value>
        /// <remarks>
        /// In version 1 of the host, this response timeout value was set to 30 seconds and could not be changed.
        /// </remarks>
        [ConfigurationProperty(Name = "MessageResponseTimeoutInSeconds", DefaultValue = MaximumMessageResponseTimeout, IsRequired = false)]
        [PropertyDescription("Seconds to wait before disconnecting if no response to host request received. Valid value is 20 sec. to 300 sec.")]
        public int MessageResponseTimeoutInSeconds
        {
            get => this._messageResponseTimeout;
            set
            {
                // Clamps to 20..300 seconds. Below the minimum gives 20, above the maximum gives
                // 300.
                if (value < MinimumMessageResponseTimeout)
                {
                    this._messageResponseTimeout = MinimumMessageResponseTimeout;
                    return;
                }
                if (value > MaximumMessageResponseTimeout)
                {
                    this._messageResponseTimeout = MaximumMessageResponseTimeout;
                    return;
                }
                this._messageResponseTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets the delay before discovering a connected VertX EDGE EH-400 unit's interfaces.
        /// </summary>
        /// <value>
        /// The minimum value (regardless of setting) is 30 seconds.
        /// </value>
        [ConfigurationProperty(Name = "DiscoveryDelay", DefaultValue = "00:01:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the delay before asking a connected VertX EDGE EH-400 unit to dicover its interfaces. VertX recommends a minimum of 30 seconds.")]
        public TimeSpan DiscoveryDelay { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if First-person rule for unlock schedules is enabled or not for VertX unit.
        /// </summary>
        /// <value><c>true</c> if this [enable first person rule]; otherwise, <c>false</c>.</value>
        [ConfigurationProperty(Name = "EnableFirstPersonRule", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating if First-person rule for unlock schedules is enabled or not for VertX unit.")]
        public bool EnableFirstPersonRule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if validating EEPROM write is enabled or not for VertX units.
        /// </summary>
        /// <value><c>true</c> if this [enable validating EEPROM write]; otherwise, <c>false</c>.</value>
        [ConfigurationProperty(Name = "EnableValidateEEPROMWrite", DefaultValue = false, IsRequired = false)]
        [PropertyDescription("Gets or sets a value indicating if validating EEPROM write is enabled or not for VertX units.")]
        public bool EnableValidateEEPROMWrite { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of concurrent offline sync operations that can take place for VertX units.
        /// </summary>
        /// <value>
        /// The maximum number of concurrent offline sync.
        /// </value>
        [ConfigurationProperty(Name = "MaximumConcurrentOfflineSynchronizations", DefaultValue = 10u, IsRequired = false)]
        [PropertyDescription("Gets or sets the maximum number of concurrent offline sync operations that can take place for VertX units.")]
        public uint MaximumConcurrentOfflineSynchronizations { get; set; }

        /// <summary>
        /// Gets or sets the list of unit we don't want to update the network information.
        /// </summary>
        /// <value>
        /// The list of unit we don't want to update the network information.
        /// </value>
        [ConfigurationProperty(Name = "DoNotUpdateUnitNetworkInfo", DefaultValue = "", IsRequired = false)]
        [PropertyDescription("Gets or sets the list of short unit mac address that we don't want to update their network settings. For all units, put the value 'All'. For a list of units, separate the short macs with semicolumns.")]
        public string DoNotUpdateUnitNetworkInfo { get; set; }

        /// <summary>
        /// Gets or sets the enable IOLinker WARM restart for units bit.
        /// </summary>
        /// <value>
        /// The list of unit for which the memory flag should be pass
        /// </value>
        [ConfigurationProperty(Name = "EnableIoLinkerWarmRestartForUnits", DefaultValue = "", IsRequired = false)]
        [PropertyDescription("Gets or sets the list of short unit mac address for which we want the WARM RESTART to be set to 1; otherwise the value will be 0. For all units, put the value 'All'. For a list of units, separate the short macs with semicolumns.")]
        public string EnableIoLinkerWarmRestartForUnits
        {
            get => this.m_enableIoLinkerWarmRestartForUnits;
            set
            {
                // A null list becomes empty so that EnableIOLinkerWarmRestart can call Contains
                // without a null check.
                if (value == null)
                {
                    this.m_enableIoLinkerWarmRestartForUnits = string.Empty;
                    return;
                }
                // Stored lowercased and trimmed. EnableIOLinkerWarmRestart depends on this when it
                // compares against "all" and against the lowercased MAC.
                this.m_enableIoLinkerWarmRestartForUnits = value.ToLowerInvariant().Trim();
            }
        }

        /// <summary>
        /// Gets or sets the root folders of the VertX related folders.
        /// </summary>
        /// <value>
        /// The root path
        /// </value>
        [ConfigurationProperty(Name = "VertXFolderRootPath", DefaultValue = "", IsRequired = false)]
        [PropertyDescription("Gets or sets the root path for the VertX related folders.")]
        public string VertXFolderRootPath
        {
            get => this.m_vertxFolderRootPath;
            set
            {
                // An empty or invalid path is stored as empty, so the getter never returns null.
                if (!String.IsNullOrEmpty(value) && FileDirectoryHelper.IsValid(value))
                {
                    this.m_vertxFolderRootPath = value;
                    return;
                }

                this.m_vertxFolderRootPath = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the period after which we do a sanity check of the EEPROM manager cache content.
        /// </summary>
        /// <value>
        /// The time period. 0 disables this feature.
        /// </value>
        [ConfigurationProperty(Name = "EepromManagerCacheSanityCheckPeriod", DefaultValue = "00:00:00", IsRequired = false)]
        [PropertyDescription("Gets or sets the period after which we perform a sanity check of the EEPROM manager cache. Set to 0 to disable this feature.")]
        public TimeSpan EepromManagerCacheSanityCheckPeriod { get; set; }

        /// <summary>
        /// Gets or sets the short MACs of the units for which to not enable the Syslog server.
        /// </summary>
        /// <value>
        /// The MACs.
        /// </value>
        [ConfigurationProperty(Name = "DisableSyslogForUnits", DefaultValue = "", IsRequired = false)]
        [PropertyDescription("Gets or sets the short MACs of the units or ALL for which we don't want the syslog to be active.")]
        public string DisableSyslogForUnits { get; set; }

        /// <summary>
        /// Gets or sets the REX open time.
        /// </summary>
        [ConfigurationProperty(Name = "DoorRexOpenTimeInSeconds", DefaultValue = DefaultDoorRexOpenTimeInSeconds, IsRequired = false)]
        [PropertyDescription("Gets or sets a value, in seconds, indicating the REX open time. If negative, then this value is ignored, and the REX open time is the same as the normal grant time.")]
        public int DoorRexOpenTimeInSeconds
        {
            get => m_DoorRexOpenTimeInSeconds;
            set
            {
                // Any negative value becomes -1, the "ignored" marker. Values above 1620 seconds
                // are capped at 1620.
                if (value < -1)
                {
                    m_DoorRexOpenTimeInSeconds = -1;
                }
                else
                {
                    if (value > MaximumDoorRexOpenTimeInSeconds)
                    {
                        m_DoorRexOpenTimeInSeconds = MaximumDoorRexOpenTimeInSeconds;
                    }
                    else
                    {
                        m_DoorRexOpenTimeInSeconds = value;
                    }
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// Configuration function that helps to decide if the IO Linker can be restarted during unit reboot or not according to the blackout time and the unit mac address
        /// </summary>
        /// <param name="unitMacAddress">mac address of the unit on which the reboot is performed by the access manager</param>
        /// <returns>
        /// <c>true</c> if the unit is supposed to run IO Linker restart during unit reboot; else <c>false</c>
        /// </returns>
        public bool IsIOLinkerRestartBlackoutInCoverage(string unitMacAddress)
        {
            if (String.IsNullOrEmpty(IOLinkerRestartBlackoutList))
                return false;

            if (String.IsNullOrEmpty(unitMacAddress))
                return false;

            // This is a substring match, so a MAC that is part of a longer entry in the list also
            // matches.
            if (IOLinkerRestartBlackoutList.IndexOf(unitMacAddress, StringComparison.OrdinalIgnoreCase) == -1)
                return false;

            DateTime now = DateTime.Now;
            // Both ends are inclusive and start must not be later than end. A window that crosses
            // midnight, such as 22:00 to 02:00, never matches. This uses local time.
            return now.TimeOfDay >= IOLinkerBlackOutStart && now.TimeOfDay <= IOLinkerBlackOutEnd;
        }

        /// <summary>
        /// Determines whether this instance can update the unit network information.
        /// </summary>
        /// <param name="macAddressShort">The mac address short, e.g. E4305B4059</param>
        /// <returns>
        ///   <c>true</c> if this instance can update unit network information; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanUpdateUnitNetworkInfo(string macAddressShort)
        {
            // Reads the shared configuration instance rather than this object, because the method
            // is static.
            if (string.IsNullOrWhiteSpace(VertXConfiguration.Config.DoNotUpdateUnitNetworkInfo))
                return true;

            if (VertXConfiguration.Config.DoNotUpdateUnitNetworkInfo.EqualsIgnoreCase("All"))
                return false;

            // A substring match against the uppercased list. If macAddressShort is null, this
            // throws.
            if (VertXConfiguration.Config.DoNotUpdateUnitNetworkInfo.ToUpper().Contains(macAddressShort.ToUpper()))
                return false;

            return true;
        }

        public bool EnableIOLinkerWarmRestart(string unitShortMac)
        {
            // Expects the list to be already lowercased by the property setter. A null
            // unitShortMac throws here.
            return EnableIoLinkerWarmRestartForUnits == "all" || EnableIoLinkerWarmRestartForUnits.Contains(unitShortMac.ToLowerInvariant());
        }

        /// <summary>
        /// Gets the configuration for all properties in the config file as a string:
        /// Example: \n In normal computer mode: DiscoverInterfaceAttemps: 2; DiscoverInterfacesMsgTimeout: 00:02:30; HereIAm: 00:00:00;
        /// In 'Thousand Markers' mode: DiscoverInterfaceAttemps: 2 DiscoverInterfacesMsgTimeout: 00:02:30 HereIAm: 00:00:00
        /// Unfortunately, due to the nature of the 'ConfigHelper.GetConfiguration' function, we are unable to control this behaviour and therefore it is not recommended to make any changes here.
        /// </summary>
        /// <returns>
        /// a string representing the VertX config
        /// </returns>
        public string GetConfiguration()
        {
            return ConfigHelper.GetConfiguration(this);
        }

        /// <summary>
        /// Converts the semi-colon separated list of bit lengths into an enumeration of 32 bit
        /// unsigned integers.
        /// </summary>
        /// <returns>
        /// An enumeration of card bit lengths.
        /// </returns>
        public IEnumerable<uint> GetCredentialBitLengthsExcludedFromOfflineSync()
        {
            var cardBitLengthList = new List<uint>();
            if (string.IsNullOrEmpty(this.OfflineSyncCredentialBitLengthExcludeList) == false)
            {
                foreach (string bitLengthStr in this.OfflineSyncCredentialBitLengthExcludeList.Split(';'))
                {
                    if (uint.TryParse(bitLengthStr, out var bitLength))
                    {
                        cardBitLengthList.Add(bitLength);
                    }
                }
            }
            return cardBitLengthList;
        }

        /// <summary>
        /// Converts the semi-colon separated list of GUIDs into an enumeration of GUIDs.
        /// </summary>
        /// <returns>
        /// An enumeration of card format GUIDs.
        /// </returns>
        public IEnumerable<Guid> GetCredentialCardFormatsExcludedFromOfflineSync()
        {
            var cardFormatList = new List<Guid>();
            if (string.IsNullOrEmpty(this.OfflineSyncCredentialCardFormatExcludeList) == false)
            {
                foreach (string cardFormatGuid in this.OfflineSyncCredentialCardFormatExcludeList.Split(';'))
                {
                    if (Guid.TryParse(cardFormatGuid, out var guid))
                    {
                        cardFormatList.Add(guid);
                    }
                }
            }
            return cardFormatList;
        }

        /// <summary>
        /// Conversion to string.
        /// Since this is config, it doesn't make sense to cache the result, since we generate it from our in-memory content.
        /// </summary>
        public string MakeFile()
        {
            StringBuilder file = new StringBuilder();
            System.Reflection.PropertyInfo[] properties = typeof(VertxConfig).GetProperties();
            SortedDictionary<string, object> dict = new SortedDictionary<string, object>();
            file.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                        "<configuration>\n" +
                        "\t<Vertx \n");
            // Only properties that carry ConfigurationProperty are written out. Public properties
            // without it, such as IsIOLinkerRestartBlackoutConfigured, are left out.
            foreach (System.Reflection.PropertyInfo propertyInfo in properties)
            {
                object[] attributes = propertyInfo.GetCustomAttributes(typeof(ConfigurationPropertyAttribute), false);
                if (attributes.Length > 0)
                {
                    var name = ConfigHelper.GetName(propertyInfo, attributes);
                    var value = ConfigHelper.GetValue(this, propertyInfo);
                    // The value is inserted unescaped, so a quote or an ampersand in a string
                    // setting ends up in the XML as is.
                    string text = $"\t\t{name}=\"{value}\"\n";
                    // Keys are sorted by configuration name, so the attribute order in the output
                    // does not depend on reflection order. Two properties with the same name would
                    // make Add throw.
                    dict.Add(name, text);
                }
            }

            foreach (KeyValuePair<string, object> entry in dict)
            {
                file.Append(entry.Value);
            }

            file.Append("\t\t/>\n" +
                "\t</configuration>");

            return file.ToString();
        }

        /// <summary>
        /// Get's the IP address to send syslog messages to.
        /// Based on the DisableSyslogForUnit property.
        /// </summary>
        /// <param name="targetIp">The unit's known IP address.</param>
        /// <param name="shortMac">The unit's info.ShortMacAddress.</param>
        /// <returns></returns>
        public IPAddress SysLogIsActiveFor(IPAddress targetIp, string shortMac)
        {
            // A null DisableSyslogForUnits or a null shortMac throws here. A null return means
            // syslog is turned off for this unit.
            var forUnits = DisableSyslogForUnits.ToUpperInvariant();
            if (forUnits == "ALL" || forUnits.Contains(shortMac.ToUpperInvariant()))
                return null;

            return targetIp;
        }
        #endregion Public members

        #region private members

        #region Literals

        private const string NULL_STRING = "{null}";

        private const int MaxPinLockoutTime = 300;

        private const uint DefaultPinAllowedAttemptsCount = 0;
        private const uint MaximumPinAllowedAttemptsCount = 10;
        /// <summary>
        /// Each Timeout is built from min, max and default. Example: connection recovery is held
        /// between 5 and 300 seconds, starting at 20.
        /// </summary>
        private readonly Timeout _connectionRecoveryTimeout = new Timeout(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(300), TimeSpan.FromSeconds(20));
        private readonly Timeout _hidUnitFirmwareUpgradeCommandTimeout = new Timeout(TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(10));
        private readonly Timeout _accessDbOperationDelay = new Timeout(TimeSpan.FromSeconds(3), TimeSpan.FromMinutes(2), TimeSpan.FromSeconds(3));
        private readonly Timeout _delayAfterReloadDbError = new Timeout(TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(2), TimeSpan.FromSeconds(30));

        private const int DefaultBuildDumpCardsLogLevel = 50;
        private int m_buildDumpCardsLogLevel = DefaultBuildDumpCardsLogLevel;

        #endregion Literals

        private const int DefaultMaximumPinLength = 5;

        private int m_maxPinLength = DefaultMaximumPinLength;

        private TimeSpan _pinLockoutTime = TimeSpan.FromSeconds(10);
        private uint m_discoverInterfaceAttemps;
        private TimeSpan m_hereIAm;

        private uint m_IOLinkerRestartBlackoutCheckMinute;

        private int m_networkInactivityTimeout;
        private uint m_pinLockoutRetryCount;

        /// <summary>
        /// Starts at the minimum of 20 seconds. The configured default is 300, applied when it
        /// loads.
        /// </summary>
        private int _messageResponseTimeout = MinimumMessageResponseTimeout;
        private const int MinimumMessageResponseTimeout = 20;
        private const int MaximumMessageResponseTimeout = 300;
        private string m_enableIoLinkerWarmRestartForUnits = String.Empty;

        private string m_vertxFolderRootPath = String.Empty;

        private const int DefaultDoorRexOpenTimeInSeconds = -1;
        private int m_DoorRexOpenTimeInSeconds = DefaultDoorRexOpenTimeInSeconds;
        private const int MaximumDoorRexOpenTimeInSeconds = 1620;

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(VertxConfig));

        [ConfigurationProperty(Name = "EnableOpinOverTLS", DefaultValue = true, IsRequired = false)]
        public bool EnableOpinOverTLS { get; set; }

        [ConfigurationProperty(Name = "OpinTlsCertificateMonths", DefaultValue = 600, IsRequired = false)]
        public int OpinTlsCertificateMonths { get; set; }

        [ConfigurationProperty(Name = "OpinTlsRsaKeyBits", DefaultValue = 2048, IsRequired = false)]
        public int OpinTlsRsaKeyBits { get; set; }

        [ConfigurationProperty(Name = "DisableSecureModeWarning", DefaultValue = false, IsRequired = false)]
        public bool DisableSecureModeWarning { get; set; }
        #endregion private members
        #region The HID AX Pro integration 

        /// <summary>
        /// Connection recovery timeout.
        /// </summary>
        [ConfigurationProperty(Name = "ConnectionRecoveryTimeout", DefaultValue = "00:00:20", IsRequired = false)]
        [PropertyDescription("Connection recovery timeout.")]
        public TimeSpan ConnectionRecoveryTimeout
        {
            get => _connectionRecoveryTimeout.Current;
            // Clamped by the Timeout to 5..300 seconds.
            set => _connectionRecoveryTimeout.Current = value;
        }

        /// <summary>
        /// HID unit firmware upgrade timeout.
        /// </summary>
        [ConfigurationProperty(Name = "HIDUnitFirmwareUpgradeCommandTimeout", DefaultValue = "00:10:00", IsRequired = false)]
        [PropertyDescription("HID Unit  Firmware upgrade timeout.")]
        public TimeSpan HIDUnitFirmwareUpgradeCommandTimeout
        {
            get => _hidUnitFirmwareUpgradeCommandTimeout.Current;
            // Clamped to 5..30 minutes.
            set => _hidUnitFirmwareUpgradeCommandTimeout.Current = value;
        }

        /// <summary>
        /// Access Db Operation Delay.
        /// </summary>
        [ConfigurationProperty(Name = "AccessDbOperationDelay", DefaultValue = "00:00:03", IsRequired = false)]
        [PropertyDescription("Access Db Operation Delay - applied before/after/between PreindexDb, ReloadDb, ChangeOverDB")]
        public TimeSpan AccessDbOperationDelay
        {
            get => _accessDbOperationDelay.Current;
            // Clamped to 3 seconds..2 minutes.
            set => _accessDbOperationDelay.Current = value;
        }

        /// <summary>
        /// Delay after ReloadDb error.
        /// </summary>
        [ConfigurationProperty(Name = "DelayAfterReloadDbError", DefaultValue = "00:00:30", IsRequired = false)]
        [PropertyDescription("Delay After ReloadDb Error")]
        public TimeSpan DelayAfterReloadDbError
        {
            get => _delayAfterReloadDbError.Current;
            // Clamped to 30 seconds..2 minutes.
            set => _delayAfterReloadDbError.Current = value;
        }

        /// <summary>
        /// Firmware upgrade file transfer timeout.
        /// </summary>
        [ConfigurationProperty(Name = "FirmwareFileTransferTimeout", DefaultValue = "03:00:00", IsRequired = false)]
        [PropertyDescription("Firmware upgrade file transfer timeout.")]
        public TimeSpan FirmwareFileTransferTimeout { get; set; }

        /// <summary>
        /// The default is given as the string "false", while the other boolean settings use the
        /// literal false.
        /// </summary>
        [ConfigurationProperty(Name = "EnableSimulator", DefaultValue = "false", IsRequired = false)]
        public bool EnableSimulator
        {
            get => _enableSimulator;
            set => _enableSimulator = value;
        }

        [ConfigurationProperty(Name = "SimulatedHidIpPrefix", DefaultValue = "", IsRequired = false)]
        public string SimulatedHidIpPrefix
        {
            get => _simulatedHidIpPrefix;
            set => _simulatedHidIpPrefix = value;
        }

        [ConfigurationProperty(Name = "SimulatedDiscoveryGatewayIp", DefaultValue = "", IsRequired = false)]
        public string SimulatedDiscoveryGatewayIp
        {
            get => _simulatedDiscoveryGatewayIp;
            set => _simulatedDiscoveryGatewayIp = value;
        }
        #endregion The HID AX Pro integration 

        /// <summary>
        /// A TimeSpan held between Min and Max. Any value assigned is clamped, including the
        /// initial one passed to the constructor.
        /// </summary>
        private class Timeout
        {
            protected TimeSpan _current;

            public Timeout(TimeSpan min, TimeSpan max, TimeSpan current)
            {
                Min = min;
                Max = max;
                Current = current;
            }

            public TimeSpan Min { get; private set; }
            public TimeSpan Max { get; private set; }

            public TimeSpan Current
            {
                get => _current;
                set
                {
                    // Values below Min become Min, and values above Max become Max. Example: for
                    // the firmware upgrade timeout, 45 minutes becomes 30.
                    if (value < Min) { _current = Min; return; }
                    if (value > Max) { _current = Max; return; }
                    _current = value;
                }
            }
        }

        private bool _enableSimulator;
        private string _simulatedHidIpPrefix = "";
        private string _simulatedDiscoveryGatewayIp = "";
    }
}
