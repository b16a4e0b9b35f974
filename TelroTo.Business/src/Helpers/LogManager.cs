/*
 * Static helpers for log configuration and installer logs. SetSettings and GetLogSettings write
 * and read the settings of the second configured log target, taken from the LogTargets section,
 * which is cached on first use. RenameDebugFiles gives files that start with Debug the configured
 * prefix and a time. The other methods read logs backwards with ReverseFileReaderEnumerable to
 * pull out the lines around installer failures and the tail of the newest log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Lantedor.Configuration;
using Lantedor.Configuration.Core;
using Lantedor.Diagnostics.Logging.Targets.Core;
using TelroTo.Business.Model;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using MiscUtil.IO;

namespace TelroTo.Business.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class LogManager
    {
        private const int SetLogSettingsWaitTime = 1000;
        private const string DefaultPrefix = "Debug";
        private const string ExitCode1603Regex = ".*[Rr]eturn value 3.*";
        private const string ExitCodeMissingDiskSpaceRegex = ".*1: {0}.*";
        private const int InstallationLogsMaxLines = 12;
        private const int LorleTroLogsMaxLines = 300;
        /// <summary>
        /// Filled on first use of LogTargetConfigs and then reused for every later read and write.
        /// </summary>
        static SectionContainer<LogTargetConfigs> LogSectionContainer;

        private static SectionContainer<LogTargetConfigs> LogTargetConfigs
        {
            get
            {
                if (LogSectionContainer != null)
                {
                    return LogSectionContainer;
                }
                LogSectionContainer = GlobalConfigurationManager.Instance.GetSectionContainer<LogTargetConfigs>("LogTargets");
                return LogSectionContainer;
            }
        }

        /// <summary>
        /// Sets logFolder, deleteOlderThanNDays and prefix, adds a logFolder entry when none
        /// exists, and saves the section. It then waits one second and ignores every error.
        /// </summary>
        public static void SetSettings(LogSettings logSettings)
        {
            try
            {
                var logsSection = LogTargetConfigs;                

                // Index 1 selects the second log target, the same one GetSettings reads.
                var settings = logsSection.Section.LogTargets[1].Settings;

                var logFolderFound = false;

                foreach (var setting in settings)
                {
                    if (setting.Key.Equals("logFolder"))
                    {
                        setting.Value = logSettings.LogPath;
                        logFolderFound = true;
                    }
                    else if (setting.Key.Equals("deleteOlderThanNDays"))
                    {
                        setting.Value = logSettings.RetentionPeriod.ToString();
                    }
                    else if (setting.Key.Equals("prefix"))
                    {
                        setting.Value = logSettings.Prefix;
                    }
                }

                if (!logFolderFound)
                {
                    settings.Add(GlobalConstants.GetLogTargetSettingLogPath(logSettings.LogPath));
                }

                GlobalConfigurationManager.Instance.SetConfigurationSection("LogTargets", logsSection.Section);
                Thread.Sleep(SetLogSettingsWaitTime);
            }
            catch
            {
                // ignored, should the SetLogSettings is not called, we'll get the default settings.
            }
        }

        /// <summary>
        /// Loads the second target's settings into a new LogSettings. A given overwriteLogSettings
        /// replaces OverwriteSettings. Any failure becomes a CustomException carrying the
        /// STE_FAILURE_GET_LOG_SETTINGS message.
        /// </summary>
        public static LogSettings GetLogSettings(bool? overwriteLogSettings = null)
        {
            try
            {
                var logSettings = new LogSettings();
                logSettings.Load(GetSettings());

                if (overwriteLogSettings != null)
                {
                    logSettings.OverwriteSettings = (bool)overwriteLogSettings;
                }

                return logSettings;
            }
            catch (Exception)
            {                                
                throw new CustomException(CommonResources.STE_FAILURE_GET_LOG_SETTINGS, new CustomFault(CommonResources.STE_FAILURE_GET_LOG_SETTINGS));
            }
        }

        /// <summary>
        /// Renames files in logPath whose names start with Debug, swapping in the prefix and adding
        /// a time when the name holds only a date. A missing folder does nothing, and a file that
        /// fails to move keeps its name.
        /// </summary>
        public static void RenameDebugFiles(string logPath, string prefix)
        {
            if (!Directory.Exists(logPath))
            {
                return;
            }

            // Starts at -1 and drops by one for each renamed file. Names that need a time
            // therefore get Now minus 1, 2, 3 seconds and so on, and do not collide.
            var count = -1;
            foreach (var file in Directory.GetFiles(logPath))
            {
                if (!string.IsNullOrEmpty(file))
                {
                    try
                    {
                        var fileName = Path.GetFileNameWithoutExtension(file);
                        if (fileName.StartsWith(DefaultPrefix))
                        {
                            fileName = GetFileNameWithoutDebug(fileName, prefix);
                            var newName = GetNewFileName(fileName, count--);
                            File.Move(file, Path.Combine(logPath, newName));
                        }
                    }
                    catch
                    {
                        // ignored, should the Debug files can't be set with the new file name
                    }
                }
            }
        }

        /// <summary>
        /// A name whose last underscore part has more than three dash parts already holds a time
        /// and only gets .log. Otherwise Now plus offset seconds is appended without padding.
        /// Example: at 9:05:03 with offset -1, name_a-b-c becomes name_a-b-c-9-5-2.log.
        /// </summary>
        public static string GetNewFileName(string file, int offset = 0)
        {
            //check if the file name have a time range or just a date
            if (ContainsTimeInFileName(file))
            {
                return String.Concat(file, ".log");
            }

            //if only contains a date, add a time range to set a new file name
            var timeRange = DateTime.Now.AddSeconds(offset);
            var hour = string.Format("{0}-{1}-{2}", timeRange.Hour, timeRange.Minute, timeRange.Second);
            return String.Concat(file, "-", hour, ".log");
        }

        /// <summary>
        /// For a file, returns the lines around each failure marker in it. For a folder, does the
        /// same for each file inside. Otherwise returns a fixed failure message.
        /// </summary>
        public static string GetExitCode1603InstallationLogs(string logFilePath)
        {
            if (File.Exists(logFilePath))
            {
                return GetFileInstallationLog(logFilePath);
            }

            if (Directory.Exists(logFilePath))
            {
                return GetDirectoryInstallationLog(logFilePath);
            }

            return CommonResources.STE_LOG_FAILED_TO_RETRIEVE_INSTALLER_EXIT_CODE_DETAILS;
        }

        /// <summary>
        /// True when the text holds 1: followed by one of the listed codes; for 1307 the pattern is
        /// .*1: 1307.*. Null or blank text gives false.
        /// </summary>
        public static bool IsExitCode1603MissingDiskSpace(string installationLogs)
        {
            if (string.IsNullOrWhiteSpace(installationLogs))
            {
                return false;
            }

            var reservedCodesMissingDiskSpace = new[]{1307, 1601, 1605};
            foreach (var code in reservedCodesMissingDiskSpace)
            {
                var regexCodeToLookFor = string.Format(ExitCodeMissingDiskSpaceRegex, code);
                if (Regex.IsMatch(installationLogs, regexCodeToLookFor)) return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the file from its end. A line matching the Return value 3 pattern opens a window
        /// of 12 lines: that line plus the 11 above it in the file. After the window closes, the
        /// search for the next match resumes. Windows are joined in file order with CRLF, and any
        /// read error returns the fixed failure message.
        /// </summary>
        private static string GetFileInstallationLog(string logFilePath)
        {
            var installationLogs = new List<string>();
            var foundError = false;
            var testFailed = 0;

            try
            {
                foreach (var line in new ReverseFileReaderEnumerable(logFilePath))
                {
                    if(testFailed >= InstallationLogsMaxLines)
                    {
                        foundError = false;
                        testFailed = 0;
                    }

                    if (!foundError && Regex.IsMatch(line, ExitCode1603Regex))
                    {
                        foundError = true;
                    }

                    if (foundError)
                    {
                        installationLogs.Add(line);
                        testFailed++;
                    }
                }

                installationLogs.Reverse();
                return String.Join("\r\n", installationLogs);
            }
            catch
            {
                return CommonResources.STE_LOG_FAILED_TO_RETRIEVE_INSTALLER_EXIT_CODE_DETAILS;
            }
        }

        /// <summary>
        /// Covers only top-level files, each one preceded by a header line that names it. An error
        /// while listing returns the fixed failure message.
        /// </summary>
        private static string GetDirectoryInstallationLog(string logFilePath)
        {
            try
            {
                var installationLogs = new List<string>();

                foreach (var file in Directory.GetFiles(logFilePath))
                {
                    installationLogs.Add(CommonResources.STE_LOG_MSI_LOGS_RETRIEVED_FROM + ": " + GetFileName(file));
                    installationLogs.Add(GetFileInstallationLog(file));
                }

                return String.Join("\r\n", installationLogs);
            }
            catch
            {
                return CommonResources.STE_LOG_FAILED_TO_RETRIEVE_INSTALLER_EXIT_CODE_DETAILS;
            }
        }

        private static string GetFileName(string path)
        {
            try
            {
                return Path.GetFileName(path);
            }
            catch
            {
                return "Failed to retrieve file name.";
            }
        }

        private static List<LogTargetSetting> GetSettings()
        {
            var logsSection = LogTargetConfigs;

            return logsSection.Section.LogTargets[1].Settings;
        }

        /// <summary>
        /// Returns the text after the last underscore, or the whole name when there is no
        /// underscore.
        /// </summary>
        private static string GetTimeRangeFromLogFileName(string fileName)
        {
            var logFileNamePart = fileName.Split('_');
            return logFileNamePart[logFileNamePart.Length - 1]; //return the last part which is time range
        }


        private static bool ContainsTimeInFileName(string fileName)
        {            
            var timeRange = GetTimeRangeFromLogFileName(fileName);
            var timeRangePart = timeRange.Split('-');
            // Example: x_a-b-c splits into three parts and counts as date only, while
            // x_a-b-c-d-e-f splits into six and counts as having a time.
            return timeRangePart.Length > 3; //if the file name contains a date it's splitted into 3 for years,month,day
        }

        /// <summary>
        /// With prefix P, Debug__x becomes P_x, keeping one underscore, while Debugx becomes Px.
        /// Replace acts on every occurrence in the name.
        /// </summary>
        private static string GetFileNameWithoutDebug(string fileName, string newPrefix)
        {
            return fileName.Contains("Debug__")
                ? fileName.Replace("Debug_", newPrefix)
                : fileName.Replace(DefaultPrefix, newPrefix);
        }

        /// <summary>
        /// Returns the newest log's tail back to the last line matching the downloading gpack
        /// message, or at most 300 lines, in file order. If no log file is found, the list is
        /// empty.
        /// </summary>
        public static IEnumerable<string> GetLatestInstallationLogs()
        {
            var logFile = GetLastestLogFile();
            return ReadLastLogLines(logFile, CommonResources.STE_LOG_DOWNLOADING_GPACK);
        }

        /// <summary>
        /// regexToStop is treated as a regular expression, so any pattern characters in it take
        /// effect. The matching line is kept before stopping.
        /// </summary>
        private static IEnumerable<string> ReadLastLogLines(string logFilePath, string regexToStop)
        {
            var logs = new List<string>();
            if(!String.IsNullOrEmpty(logFilePath) && File.Exists(logFilePath))
            {
                foreach (var line in new ReverseFileReaderEnumerable(logFilePath))
                {
                    logs.Add(line);
                    if (Regex.IsMatch(line, regexToStop))
                    {
                        break;
                    }

                    if (logs.Count >= LorleTroLogsMaxLines)
                    {
                        break;
                    }
                }
                logs.Reverse();
            }
            return logs;
        }

        /// <summary>
        /// Picks the file with the latest write time in the configured log folder. A missing
        /// folder, an empty folder or any error gives an empty string.
        /// </summary>
        private static string GetLastestLogFile()
        {
            try
            {
                var logSettings = GetLogSettings(null);
                if (Directory.Exists(logSettings.LogPath))
                {
                    var dirInfo = new DirectoryInfo(logSettings.LogPath);
                    var file = dirInfo.GetFiles()
                            .OrderByDescending(x => x.LastWriteTime)
                            .FirstOrDefault();

                    return file != null ? file.FullName : string.Empty;
                }
            }
            catch (Exception)
            {
                // eat up the exception
            }

            return string.Empty;            
        }
    }
}
