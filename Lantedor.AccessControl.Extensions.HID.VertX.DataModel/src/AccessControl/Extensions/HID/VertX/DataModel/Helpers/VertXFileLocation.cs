using System;
using System.IO;
using System.Reflection;

using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    /// <summary>
    /// Provides location of folder to be used by the DE for different purpose
    /// It will create the folder if they do not exist and provide location to them
    /// </summary>
    public static class VertXFileLocation
    {
        /// <summary>
        /// The name of the folder to store temporary files
        /// </summary>
        public const string FolderNameVertXTempFiles = "VertXTempFiles";

        /// <summary>
        /// The name of the folder to store cache files
        /// </summary>
        public const string FolderNameVertXFileCache = "VertXFileCache";

        /// <summary>
        /// The name of the folder to store EEPROM cache
        /// </summary>
        public const string FolderNameVertXEepromCache = "VertXEEPROMCache";

        /// <summary>
        /// The name of the folder where to get the log folder, the log file and the configuration file
        /// </summary>
        public const string FolderNameVertXConfigAndLogs = "VertXConfigAndLogs";

        
        internal static string RootPath
        {
            get
            {
                // By default, folders live next to the executing assembly.
                string assemblyLocationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string overridingRootPath = VertXConfiguration.Config.VertXFolderRootPath;
                
                // The override is compared without regard to case. An override equal to the
                // install folder is not created here, because it already holds the assembly.
                if (string.IsNullOrEmpty(overridingRootPath) == false  && !overridingRootPath.Equals(assemblyLocationPath, StringComparison.OrdinalIgnoreCase)) 
                {
                    // Our extension may be configured to save on a disk. If the path is different than the executing assembly, we'll use that.
                    // Otherwise, we default to the installation folder.
                    assemblyLocationPath = overridingRootPath;
					
                    // Runs on every read of RootPath while an override is set.
                    CreateFolderIfNecessary(assemblyLocationPath);              
                }
                
				return assemblyLocationPath;
            }
        }

        /// <summary>
        /// If the folder specified as a parameter does not exists, one will be created.
        /// The method returns true if the folder was just created, false if it already existed.
        /// 
        /// If the folder could not be created, an exception will be thrown.
        /// 
        /// If the method returns without throwing an exception, the folder is guarenteed to exist.
        /// 
        /// </summary>
        /// <param name="folderPath">The path of the folder to create</param>
        public static bool CreateFolderIfNecessary(string folderPath)
        {
            var folderJustCreated = false;
            if (Directory.Exists(folderPath) == false)
            {
                // CreateDirectory returns a DirectoryInfo that can still report that the folder
                // does not exist, so a failed creation is surfaced as an IOException.
                if (Directory.CreateDirectory(folderPath).Exists == false)
                {
                    throw new IOException(string.Format("Could not create the '{0}' folder", folderPath));
                }

                folderJustCreated = true;  // If a new folder was created, some of the content (e.g. the configuration file) needs to be revalidated.
            }

            return folderJustCreated;
        }

        /// <summary>
        /// This folder is used to store temporary file being work on before posting the everything to the unit
        /// </summary>
        /// <param name="createFolderIfNecessary">indicates whether to create the VertXTempFiles folder if it doesn't exist.</param>
        /// <returns>If the folder creation fails, an exception will be thrown</returns>
        public static string GetVertXTempFilePath(bool createFolderIfNecessary)
        {
            // Each of these paths evaluates RootPath again, so a change to the configured root
            // takes effect on the next call.
            string folderPath = Path.Combine(RootPath, FolderNameVertXTempFiles);

            if (createFolderIfNecessary)
            {
                CreateFolderIfNecessary(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// Returns the path of the file/firmware cache.  All files cached should be here, to
        ///  prevent the bloating of storage space.
        /// </summary>
        /// <param name="createFolderIfNecessary">indicates whether to create the VertXFileCache folder if it doesn't exist.</param>
        /// <returns>If the folder creation fails, an exception will be thrown</returns>
        public static string GetVertXFileCachePath(bool createFolderIfNecessary)
        {
            string folderPath = Path.Combine(RootPath, FolderNameVertXFileCache);

            if (createFolderIfNecessary)
            {
                CreateFolderIfNecessary(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// Returns the path of the memory (EEPROM) cache.  All eeprom memory read should be cached here, in order
        /// to prevent the need to poll the information back from a unit, that could possibly be offline.
        /// </summary>
        /// <param name="createFolderIfNecessary">indicates whether to create the VertXEEPROMCache folder if it doesn't exist.</param>
        /// <returns>If the folder creation fails, an exception will be thrown</returns>
        public static string GetVertXEepromCachePath(bool createFolderIfNecessary)
        {
            string folderPath = Path.Combine(RootPath, FolderNameVertXEepromCache);

            if (createFolderIfNecessary)
            {
                CreateFolderIfNecessary(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// This folder is where to find the configuration file and where the log file is stored
        /// </summary>
        /// <param name="createFolderIfNecessary">indicates whether to create the VertXConfigAndLogs folder if it doesn't exist.</param>
        /// <returns>If the folder creation fails, an exception will be thrown</returns>
        public static string GetVertXConfigAndLogPath(bool createFolderIfNecessary)
        {
            string folderPath = Path.Combine(RootPath, FolderNameVertXConfigAndLogs);

            if (createFolderIfNecessary)
            {
                CreateFolderIfNecessary(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// Removes the colons from the MAC address (MacAddress in VertX are using colons, which
        /// are not valid in a path).
        /// </summary>
        /// <param name="macAddress">The MAC address to convert</param>
        public static string ConvertMacAddressToValidPathFormat(string macAddress)
        {
            if (macAddress == null)
            {
                return null;
            }

            // For example, "00:06:8E:01:02:03" becomes "00068E010203". A null MAC address is
            // returned as null.
            return macAddress.Replace(":", string.Empty);
        }
    }
}
