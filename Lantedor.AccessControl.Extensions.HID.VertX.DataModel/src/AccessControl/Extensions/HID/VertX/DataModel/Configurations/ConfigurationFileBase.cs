namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

    using CfgFileLocation = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.CfgFile.FileLocation;

    public abstract class ConfigurationFileBase : IDisposable
    {
        #region Fields

        private readonly Version m_newFirmware = new Version("2.3.1.0");

        private readonly ConfigurationManagerBase m_oConfigurationManager;

        /// <summary>
        /// Dispose puts the null logger back here, so trace calls made after disposal still have a
        /// target.
        /// </summary>
        protected Lantedor.Diagnostics.Logging.ILogger m_logger = EtwLog.LogManager.NullLogger;

        /// <summary>
        /// Raw lines from the last retrieval. It is null until a retrieve call obtains a path, and
        /// an empty array if the file then cannot be read.
        /// </summary>
        protected string[] m_arrOriginalLines;

        protected bool m_fDirty;

        /// <summary>
        /// Tri-state cache where null means not yet decided, so the getter tries again on the next
        /// call.
        /// </summary>
        private bool? m_newFirmware231Detected;

        private bool m_fDisposed;

        #endregion

        #region Abstract Properties

        public abstract ConfigurationFile ConfigurationFileType { get; }

        public abstract bool IsValid { get; }

        #endregion

        #region Abstract Methods

        public abstract bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted);

        /// <summary>
        /// Derived classes parse the lines into their own model here; neither RetrieveConfig nor
        /// RetrieveConfigAsync looks at the returned flag.
        /// </summary>
        protected abstract bool Analyze(string[] aStrings);

        #endregion

        #region Public Properties

        public bool NewFirmware231Detected
        {
            get
            {
                // Once decided, the answer is never recomputed, even if the manager's firmware
                // version changes later.
                if (this.m_newFirmware231Detected.HasValue)
                {
                    return this.m_newFirmware231Detected.Value;
                }

                // Without a manager or a version string the result is false but nothing is cached,
                // so a version supplied later is still picked up.
                if (this.m_oConfigurationManager == null
                    || string.IsNullOrEmpty(this.m_oConfigurationManager.FirmwareVersion))
                {
                    return false;
                }

                if (Version.TryParse(this.m_oConfigurationManager.FirmwareVersion, out var version))
                {
                    if (version >= this.m_newFirmware)
                    {
                        this.m_newFirmware231Detected = true;
                    }
                    else
                    {
                        this.m_newFirmware231Detected = false;
                    }
                }
                else if (this.m_oConfigurationManager.FirmwareVersion == "2.2.7.49.1")
                {
                    // This exact string fails Version.TryParse, which accepts at most four numeric
                    // parts, so it is matched literally and cached as false; any other unparseable
                    // string leaves the cache empty and returns false on every call.
                    this.m_newFirmware231Detected = false;
                }

                return this.m_newFirmware231Detected.HasValue && this.m_newFirmware231Detected.Value;
            }
        }

        #endregion

        ///<summary>
        ///	Gets the VertX API of the VertXManager
        ///</summary>
        protected Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api.VertXApiBase VertXManager
        {
            get
            {
                return this.m_oConfigurationManager.VertXManager;
            }
        }

        ///<summary>
        ///	Gets the config file manager.
        ///</summary>
        protected ConfigurationManagerBase ConfigManager
        {
            get
            {
                return this.m_oConfigurationManager;
            }
        }

        ///<summary>
        ///	Gets the original lines of the configuration.
        ///</summary>
        protected string[] OriginalLines
        {
            get
            {
                return this.m_arrOriginalLines;
            }
        }

        ///<summary>
        ///	Gets a value indicating whether this instance is dirty.
        ///</summary>
        public virtual bool IsDirty
        {
            get
            {
                return this.m_fDirty;
            }

            protected set
            {
                this.m_fDirty = value;
            }
        }

        ///<summary>
        /// Gets the remote folder of the file.
        ///</summary>
        public virtual string RemoteFolder
        {
            get
            {
                // A missing or invalid location entry for this file type yields an empty folder
                // rather than an exception.
                var fileLocation = this.ConfigManager.FileLocationManager[this.ConfigurationFileType];
                if (fileLocation == null || !fileLocation.IsValid)
                {
                    return string.Empty;
                }

                return fileLocation.Folder;
            }
        }

        ///<summary>
        /// Gets the file name of the file.
        ///</summary>
        public virtual string Filename
        {
            get
            {
                // Uses the same lookup as RemoteFolder, so both return empty strings together when
                // the location entry is missing or invalid.
                var fileLocation = this.ConfigManager.FileLocationManager[this.ConfigurationFileType];
                if (fileLocation == null || !fileLocation.IsValid)
                {
                    return string.Empty;
                }

                return fileLocation.FileName;
            }
        }

        /// <summary>
        ///     Gets a value indicating if the download of this config file must be skipped
        /// </summary>
        public virtual bool Skip => false;

        #region Constructor

        protected ConfigurationFileBase(ConfigurationManagerBase oConfigurationManager)
        {
            this.m_logger = EtwLog.LogManager.CreateInstanceLogger<VertXLogger>(
                this,
                VertXLogger.Log,
                oConfigurationManager.VertXManager);
            if (oConfigurationManager == null)
            {
                this.m_logger.TraceInformation("Error: No configuration manager?");
            }

            this.m_oConfigurationManager = oConfigurationManager;
        }

        #endregion

        #region only we as base can do

        #region public methods
        public virtual bool RetrieveConfig()
        {
            // Unlike the async variant, which calls GetFileBypassingCacheAsync, this uses GetFile;
            // an empty path means nothing was fetched and the stored lines are left as they were.
            string szFilepath = this.ConfigManager.GetFile(this.RemoteFolder, this.Filename);

            if (string.IsNullOrEmpty(szFilepath))
            {
                return false;
            }

            // ReadFile never returns null, so Analyze always gets an array; an unreadable file
            // becomes an empty array and retrieval still returns true.
            this.m_arrOriginalLines = this.ReadFile(szFilepath);
            this.Analyze(this.m_arrOriginalLines);

            return true;
        }

        public virtual async Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            // Only IOException is turned into a false result and a debug trace; any other
            // exception from the fetch or from Analyze reaches the caller.
            try
            {
                string szFilepath = await this.ConfigManager
                                          .GetFileBypassingCacheAsync(
                                              this.RemoteFolder,
                                              this.Filename,
                                              token,
                                              false);

                if (string.IsNullOrEmpty(szFilepath))
                {
                    return false;
                }

                this.m_arrOriginalLines = this.ReadFile(szFilepath);
                this.Analyze(this.m_arrOriginalLines);
            }
            catch (System.IO.IOException ioEx)
            {
                this.m_logger.TraceDebug(
                    $"Failed to retrieve {this.Filename} configuration. {ioEx}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The default does nothing; derived classes override it to adjust their parsed data.
        /// </summary>
        public virtual void Normalize()
        {
        }

        /// <summary>
        /// The dirty flag is cleared only when SetFile succeeds, and the result is the flag
        /// afterwards, so an instance that was already clean reports true even when SetFile fails.
        /// Because IsDirty is virtual, a derived override decides what clearing means.
        /// </summary>
        protected bool SaveConfigBase(out bool uploadedToVertX)
        {
            if (this.ConfigManager.SetFile(this.RemoteFolder, this.Filename, this.ToString(), out uploadedToVertX))
            {
                this.IsDirty = false;
            }

            return !this.IsDirty;
        }

        /// <summary>
        /// Same contract as SaveConfigBase: Item1 of the returned tuple is whether the instance is
        /// clean afterwards, and Item2 is SetFileAsync's second value passed through unchanged.
        /// </summary>
        protected async Task<Tuple<bool, bool>> SaveConfigBaseAsync(CancellationToken token)
        {
            var tupleResult = await this.ConfigManager.SetFileAsync(
                                  this.RemoteFolder,
                                  this.Filename,
                                  this.ToString(),
                                  token);

            if (tupleResult.Item1)
            {
                this.IsDirty = false;
            }

            return new Tuple<bool, bool>(!this.IsDirty, tupleResult.Item2);
        }

        /// <summary>
        /// Adds each new task to the caller's collection; whether duplicates collapse depends on
        /// that collection, such as the ISet passed to SaveConfig.
        /// </summary>
        protected void AddToListOfTaskToBeRestarted(ICollection<GatewayTask> tasksToBeRestarted, IEnumerable<GatewayTask> newTasks)
        {
            foreach (var task in newTasks)
            {
                tasksToBeRestarted.Add(task);
            }
        }

        #endregion

        #region protected methods

        ///<summary>
        /// Logs a trace message.
        ///</summary>
        ///<param name="sMessage">The message.</param>
        protected void OnTrace(string sMessage)
        {
            this.m_logger.TraceDebug(sMessage);
        }

        ///<summary>
        ///	Returns the various lines available in a file.
        ///</summary>
        ///<param name="szFilePath">the File</param>
        ///<returns>the lines of the configuration.</returns>
        protected string[] ReadFile(string szFilePath)
        {
            // Starts as an empty array so every failure path, whether a missing file or an
            // exception, returns empty lines instead of null.
            string[] originalLines = new string[0];
            try
            {
                if (System.IO.File.Exists(szFilePath))
                {
                    originalLines = System.IO.File.ReadAllLines(szFilePath);
                }
                else
                {
                    this.m_logger.TraceInformation(
                        $"Error: Failed to read file [{szFilePath}]. File does not exist.");
                }
            }
            catch (Exception e)
            {
                this.m_logger.TraceInformation($"Error: Failed to read file [{szFilePath}]. {e}");
            }

            return originalLines;
        }

        #endregion

        #region lifetime management

        #region IDisposable Members

        ///<summary>
        ///	<b>Dispose</b> is called to clean-up the instance.
        ///</summary>
        public void Dispose()
        {
            // The flag check makes repeated Dispose calls return immediately without suppressing
            // finalization again.
            if (!this.m_fDisposed)
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// 	<b>Dispose</b> is called to clean-up the instance.
        /// </summary>
        /// <param name="fDisposing"><b>true</b> if it comes from <see cref = "System.IDisposable.Dispose">Dispose</see>.</param>
        protected virtual void Dispose(bool fDisposing)
        {
            // The flag is set before any cleanup, which keeps a re-entrant or second call from
            // running the cleanup again.
            if (!this.m_fDisposed)
            {
                // do not dispose twice
                this.m_fDisposed = true; // and do not come here twice

                if (fDisposing)
                {
                    // and finally, clean-up all references
                    // but only if not in finalizer
                    var logger = this.m_logger;
                    // The field is reset to the null logger before the old logger is disposed, so
                    // anything that logs after disposal writes to the null logger instead of a
                    // disposed one.
                    this.m_logger = EtwLog.LogManager.NullLogger;
                    ((IDisposable)logger)?.Dispose();
                }
            }
        }

        #endregion
        #endregion

        #endregion
    }
}
