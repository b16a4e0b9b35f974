/*
 * Provides the shared install flow for one package item. Subclasses supply the product regex,
 * installer path, arguments and log name. This base runs the installer, turns its exit code into
 * an InstallationProgress or an exception, and polls the registry for the expected version.
 * Disk-space checks, archive extraction helpers, per-run log folders named
 * product_version_timestamp, cleanup of older log folders, XML persistence of installation
 * information and an msiexec uninstall share the same state. Outcomes are recorded on Item through
 * AddDetail and Validations. InstallItem runs its checks in a fixed order before starting the
 * process, and the log folder path is fixed on first access for the life of the instance.
 */
namespace TelroTo.Business.Installers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Lantedor.Diagnostics.Logging;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.InstallerValidators;
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.AsyncResults;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Installation;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Exceptions;
    using TelroTo.Common.Exceptions.Faults;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;

    /// <summary>
    /// Defines the <see cref="GpackItemInstaller" />.
    /// </summary>
    public abstract class GpackItemInstaller : IComparable<GpackItemInstaller>
    {
        /// <summary>
        /// 3010 and 1641 are the Windows Installer success codes that ask for a restart.
        /// ManageInstallerExitCode maps both to PendingReboot instead of failing.
        /// </summary>
        protected const int ERROR_SUCCESS_REBOOT_REQUIRED_3010 = 3010;
        protected const int ERROR_SUCCESS_REBOOT_REQUIRED_1641 = 1641;
        /// <summary>
        /// 1618 is the Windows Installer code for another installation already in progress, 1603 is
        /// its generic fatal error, and 112 is the Windows disk-full error. Each of these gets its
        /// own branch and GusErrorCode in ManageInstallerExitCode.
        /// </summary>
        protected const int ERROR_ONGOING_INSTALLATION_DETECTED = 1618;
        protected const int ERROR_FATAL_1603 = 1603;
        protected const int ERROR_MISSING_DISK_SPACE = 112;
        /// <summary>
        /// ManageInstallerExitCode reads -1 from StartProcess as a timeout and throws with
        /// TimeOutOccurredWhileInstalling.
        /// </summary>
        protected const int ERROR_INSTALLATION_TIMED_OUT = -1;
        /// <summary>
        /// These are Windows Installer property switches for subclasses to put into
        /// InstallerArguments. REBOOT=R suppresses the installer's own restart, ADDLOCAL=All
        /// selects every feature, and the last one accepts the license.
        /// </summary>
        protected const string REBOOT_OPTION = "REBOOT=R";
        protected const string ADD_LOCAL_ALL = "ADDLOCAL=All";
        protected const string AGREE_TO_LICENSE = "AGREETOLICENSE=Yes";
        /// <summary>
        /// The serializer writes and reads the XML files behind Persist/Get
        /// InstallationInformation. The package manager does zip extraction, extractability checks
        /// and uncompressed-size lookups.
        /// </summary>
        private readonly IInstallationInformationSerializer _installationInformationSerializer;
        private readonly IGpackManager _gpackManager;

        /// <summary>
        /// Defines the _installationLogFolderPath.
        /// </summary>
        private string _installationLogFolderPath;

        /// <summary>
        /// Gets the Item.
        /// </summary>
        public GpackItem Item { get; }

        /// <summary>
        /// Gets the ProductNameRegex.
        /// </summary>
        protected abstract string ProductNameRegex { get; }

        /// <summary>
        /// Gets the ShortComponentName.
        /// </summary>
        protected abstract string ShortComponentName { get; }

        /// <summary>
        /// Gets the InstallerArguments.
        /// </summary>
        protected abstract string InstallerArguments { get; }

        /// <summary>
        /// Gets the LogProductName.
        /// </summary>
        protected abstract string LogProductName { get; }

        /// <summary>
        /// Gets or sets a value indicating whether Critical.
        /// </summary>
        public bool Critical { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ContinueInstallation.
        /// </summary>
        public bool ContinueInstallation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether InvokeInstallationResult.
        /// </summary>
        public bool InvokeInstallationResult { get; set; }

        /// <summary>
        /// Gets the LogHelperFactory.
        /// </summary>
        protected ILogHelperFactory LogHelperFactory { get; }

        /// <summary>
        /// Gets the Logger.
        /// </summary>
        protected IInstanceLogger Logger { get; }

        /// <summary>
        /// Gets the ServiceManager.
        /// </summary>
        protected IServiceManager ServiceManager { get; }

        /// <summary>
        /// Gets the ProcessManager.
        /// </summary>
        protected IProcessManager ProcessManager { get; }

        /// <summary>
        /// Gets the RegistryManager.
        /// </summary>
        protected IRegistryManager RegistryManager { get; }

        /// <summary>
        /// Gets the XmlManager.
        /// </summary>
        protected IXmlManager XmlManager { get; }

        /// <summary>
        /// Gets or sets the Order.
        /// </summary>
        protected int Order { get; set; }

        /// <summary>
        /// Gets the ProgramsToCloseBeforeInstallation.
        /// </summary>
        protected virtual List<string> ProgramsToCloseBeforeInstallation
        {
            // The default is an empty list, so StopProcesses has nothing to close unless a
            // subclass overrides this.
            get { return new List<string>(); }
        }

        /// <summary>
        /// Gets the TimeToWait.
        /// </summary>
        protected virtual int TimeToWait
        {
            // This value is passed as the wait time to StartProcess in InstallItem; subclasses
            // override it to bound the installer run.
            get { return 0; }
        }

        /// <summary>
        /// Gets the Validator.
        /// </summary>
        protected virtual InstallerValidator Validator
        {
            // When this is null, ValidateInstallation returns an empty InstallationValidations, so
            // post-install validation adds nothing.
            get { return null; }
        }

        /// <summary>
        /// Gets the InstallDirectoryArgument.
        /// </summary>
        protected virtual string InstallDirectoryArgument
        {
            // This is a format string whose placeholder takes the directory. The escaped quotes
            // produce a literal backslash-quote pair around the value, so the argument can sit
            // inside an already-quoted command line.
            get { return "INSTALLDIR=\\\"{0}\\\""; }
        }

        /// <summary>
        /// Gets the InstallerPath.
        /// </summary>
        protected virtual string InstallerPath
        {
            // A null default makes ValidateInstallerFileExistence throw FileNotFoundException,
            // because File.Exists(null) is false. Installing subclasses must override it.
            get { return null; }
        }

        /// <summary>
        /// Gets the InstallationDirectoryName.
        /// </summary>
        protected virtual string InstallationDirectoryName
        {
            // GetInstallationPathFromDisplayName appends this name to a path two levels above the
            // registry location. A blank value makes it return the registry location unchanged.
            get { return this.Item.ProductDisplayName; }
        }

        /// <summary>
        /// Gets the InstallationPath.
        /// </summary>
        protected virtual string InstallationPath
        {
            get
            {
                // Each read repeats the registry query. When nothing matches ProductNameRegex,
                // FirstOrDefault yields null and that null is handed on as the display name.
                var installedPrograms = this.RegistryManager.GetProductNamesByProductNameRegex(ProductNameRegex);
                var displayName = installedPrograms.FirstOrDefault();
                return GetInstallationPathFromDisplayName(displayName);
            }
        }

        /// <summary>
        /// Gets the InstallationLogFileName.
        /// </summary>
        protected virtual string InstallationLogFileName
        {
            get { return "InstallationLog.log"; }
        }

        /// <summary>
        /// Gets the DebugLogFileName.
        /// </summary>
        protected virtual string DebugLogFileName
        {
            get { return "Debug.log"; }
        }

        /// <summary>
        /// Gets the InstallationLogFolderPath.
        /// </summary>
        protected string InstallationLogFolderPath
        {
            get
            {
                // Whitespace or null counts as not yet computed, so the first read builds and
                // stores the path. Later reads, for example from CreateInstallationLogFolder and
                // ManageInstallerExitCode, reuse the same timestamped folder.
                if (!string.IsNullOrWhiteSpace(this._installationLogFolderPath))
                {
                    return this._installationLogFolderPath;
                }

                var version = this.Item?.Version ?? new Version(0, 0, 0, 0);

                this._installationLogFolderPath = this.GetInstallationLogFolderPath(this.LogProductName, version);
                return this._installationLogFolderPath;
            }
        }

        /// <summary>
        /// Gets the InstallationLogFilePath.
        /// </summary>
        protected string InstallationLogFilePath
        {
            // InstallationLogFileName and DebugLogFileName are overridable, but both files always
            // live in the one cached InstallationLogFolderPath.
            get { return Path.Combine(this.InstallationLogFolderPath, this.InstallationLogFileName); }
        }

        /// <summary>
        /// Gets the DebugLogFilePath.
        /// </summary>
        protected string DebugLogFilePath
        {
            get { return Path.Combine(this.InstallationLogFolderPath, this.DebugLogFileName); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpackItemInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem">The <see cref="GpackItem"/>.</param>
        /// <param name="processManager">The <see cref="IProcessManager"/>.</param>
        /// <param name="gpackManager">The <see cref="IGpackManager"/>.</param>
        /// <param name="registryManager">The <see cref="IRegistryManager"/>.</param>
        /// <param name="logHelperFactory">The <see cref="ILogHelperFactory"/>.</param>
        /// <param name="installationInformationSerializer">The <see cref="IInstallationInformationSerializer"/>.</param>
        [ExcludeFromCodeCoverage]
        protected GpackItemInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer)
        {
            this.Item = gpackItem;

            this.ProcessManager = processManager;
            this.RegistryManager = registryManager;
            this._gpackManager = gpackManager;
            this.LogHelperFactory = logHelperFactory;
            this._installationInformationSerializer = installationInformationSerializer;

            // When the factory returns null, NullLogger is used instead, so the rest of the class
            // calls Logger without checking it.
            this.Logger = GlobalLogManager.CreateInstanceLogger(this, this.GetType().Name) ?? GlobalLogManager.NullLogger;

            // ServiceManager and XmlManager are built here rather than injected; only
            // ServiceManager receives the log helper factory.
            this.ServiceManager = new ServiceManager(this.LogHelperFactory);

            this.XmlManager = new XmlManager();

            // These are the defaults callers can change: installation continues, a failure is not
            // critical, and the result is reported.
            this.ContinueInstallation = true;
            this.Critical = false;
            this.InvokeInstallationResult = true;
            // Order is copied once from the item, so later changes to gpackItem.Order do not
            // affect CompareTo. A null gpackItem throws here.
            this.Order = gpackItem.Order;
        }

        /// <summary>
        /// The CompareTo.
        /// </summary>
        /// <param name="other">The other<see cref="GpackItemInstaller"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        [ExcludeFromCodeCoverage]
        public int CompareTo(GpackItemInstaller other)
        {
            // Installers sort ascending by Order; equal values compare as 0. A null other throws
            // NullReferenceException.
            return this.Order.CompareTo(other.Order);
        }

        /// <summary>
        /// The InstallItem.
        /// </summary>
        /// <returns>The <see cref="InstallationProgress"/>.</returns>
        public virtual InstallationProgress InstallItem()
        {
            // The order matters. The installer file must exist, the Windows Installer service must
            // be free, and blocking programs must be stopped before the log folder is created. The
            // folder has to exist before launch because InstallationLogFilePath is read back on
            // exit code 1603.
            this.ValidateInstallerFileExistence();
            this.CheckForOngoingInstallations();
            this.CloseProgramsBeforeInstallation();
            this.CreateInstallationLogFolder();

            // Only the logged copy of the arguments goes through the masking helper. The raw
            // InstallerArguments are still what StartProcess receives.
            this.Logger.TraceInformation(CommonResources.STE_LOG_STATING_INSTALLATION_WITH_ARGS, HideSensitiveDataInInstallationArguments(this.InstallerArguments));

            // Any exit code other than 0, 3010 and 1641 ends in an exception from
            // ManageInstallerExitCode rather than a returned value.
            var exitCode = this.ProcessManager.StartProcess(this.InstallerPath, this.InstallerArguments, this.TimeToWait, true);
            return this.ManageInstallerExitCode(exitCode);
        }

        /// <summary>
        /// The GetInstallationValidations.
        /// </summary>
        /// <param name="installationResult">The installationResult<see cref="InstallationProgress"/>.</param>
        /// <param name="itemValidations">The itemValidations<see cref="InstallationValidations"/>.</param>
        /// <returns>The <see cref="InstallationValidations"/>.</returns>
        public InstallationValidations GetInstallationValidations(InstallationProgress installationResult, InstallationValidations itemValidations)
        {
            try
            {
                // A null container or a null Validations list is replaced by a fresh object.
                // Otherwise the caller's object is mutated and returned.
                var finalValidations = itemValidations?.Validations == null ? new InstallationValidations() : itemValidations;

                // Validator checks run only after a Succeeded install. PendingReboot and other
                // states keep just the validations passed in.
                if (installationResult == InstallationProgress.Succeeded)
                {
                    finalValidations.Validations.AddRange(this.ValidateInstallation().Validations);
                }

                if (finalValidations.HasErrors)
                {
                    this.Logger.TraceInformation(String.Format(CommonResources.STE_LOG_VALIDATION_FOR_ITEM, this.Item.Name));
                    // The generic failure detail is added once whenever any entry reports an
                    // error, including errors that came from itemValidations rather than from this
                    // validation run.
                    this.Item.AddDetail(null, "Installation:Validation of installation failed.", GusErrorCode.InstallationValidationFailed);
                }

                if (finalValidations.Validations.Any())
                {
                    // Any entry at all, error or not, is flattened to text and attached to the
                    // item.
                    this.Item.AddDetail(finalValidations.ToString());
                }

                return finalValidations;
            }
            catch (Exception ex)
            {
                this.Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_VALIDATE_INSTALLATION);
                // On any exception the caller's original object, which may be null, is returned
                // untouched, and items added before the failure remain in it.
                return itemValidations;
            }
        }

        /// <summary>
        /// The IsInstallationCompleted.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        public virtual bool IsInstallationCompleted()
        {
            // Without an expected version there is nothing to compare, so an error validation is
            // recorded on the item and the check fails without touching the registry.
            if (this.Item.Version == null)
            {
                if (this.Item.Validations == null)
                {
                    this.Item.Validations = new InstallationValidations();
                }

                this.Item.Validations.Validations.Add(new InstallationValidationResult(CommonResources.STE_FAILURE_INSTALLATION_FAILED_UNABLE_TO_RETRIEVE_NEW_VERSION, 0, InstallationValidationResult.MessageType.Error));
                return false;
            }

            Version updaterVersion = null;
            // Each attempt waits 1000 ms after a mismatch, so a version that never appears holds
            // the caller for about 120 seconds. A match breaks out on the attempt where it is
            // first seen.
            const int maximumAvailabilityAttempts = 120;

            for (var attempt = 0; attempt < maximumAvailabilityAttempts; attempt++)
            {
                updaterVersion = this.RegistryManager.GetProductVersionByProductNameRegex(this.ProductNameRegex);
                this.Logger.TraceInformation($"Validating installed version... (Attempt={attempt + 1})");

                // Version.Equals(null) returns false, so a product that is missing from the
                // registry keeps the loop going instead of throwing.
                if (this.Item.Version.Equals(updaterVersion))
                {
                    break;
                }

                var message = $"Invalid version waiting {1000} ms... (InstalledVersion={updaterVersion})";
                this.Logger.TraceError(message);
                Thread.Sleep(1000);
            }

            // Only a missing registry version gets a validation entry. A version that is present
            // but different just returns false at the end.
            if (updaterVersion == null)
            {
                if (this.Item.Validations == null)
                {
                    this.Item.Validations = new InstallationValidations();
                }

                this.Item.Validations.Validations.Add(new InstallationValidationResult(CommonResources.STE_FAILURE_INSTALLATION_FAILED_UNABLE_TO_RETRIEVE_NEW_VERSION, 0, InstallationValidationResult.MessageType.Error));
                return false;
            }

            return updaterVersion.Equals(this.Item.Version);
        }

        /// <summary>
        /// The PerformPreInstallationTasks.
        /// </summary>
        public virtual void PerformPreInstallationTasks()
        {
            // The pre-install step reads InstallationLogFolderPath, which fixes this run's
            // timestamped folder name before InstallItem creates it.
            this.CleanupPreviousInstallationLogs();
        }

        /// <summary>
        /// The PerformPostInstallationTasks.
        /// </summary>
        /// <param name="installationState">The installationState<see cref="InstallationProgress"/>.</param>
        public virtual void PerformPostInstallationTasks(InstallationProgress installationState)
        {
        }

        /// <summary>
        /// The RequiresAdditionalInformation.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        [ExcludeFromCodeCoverage]
        public virtual bool RequiresAdditionalInformation()
        {
            return false;
        }

        /// <summary>
        /// The Uninstall.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void Uninstall()
        {
            // The installed-apps list comes from InstallOperations, and the first entry whose
            // DisplayName matches ProductNameRegex is taken.
            IInstallOperations _lco = new InstallOperations(LogHelperFactory);

            var AppsInstalled = _lco.GetRegisteredAppInfo();
            var InstalledApp = FindInstalledApplication(AppsInstalled, ProductNameRegex);

            // Without a match or an uninstall GUID the method only logs a warning and returns. No
            // exception reaches the caller.
            if (InstalledApp == null || string.IsNullOrEmpty(InstalledApp.UninstallGuid))
            {
                this.Logger.TraceWarning(CommonResources.STE_LOG_MISSING_INFO_UNINSTALL);
                return;
            }

            RunUninstaller(_lco, InstalledApp.UninstallGuid, ShortComponentName);
        }

        /// <summary>
        /// The ValidateInstallation.
        /// </summary>
        /// <returns>The <see cref="InstallationValidations"/>.</returns>
        [ExcludeFromCodeCoverage]
        public virtual InstallationValidations ValidateInstallation()
        {
            return this.Validator == null ? new InstallationValidations() : this.Validator.Validate(this.Item.ProductDisplayName);
        }

        /// <summary>
        /// The HasAvailableDiskSpace.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        internal virtual bool HasAvailableDiskSpace()
        {
            try
            {
                // An empty InstallationPath means the product was not found in the registry. The
                // exception thrown here is caught by this method's own catch, so the caller gets
                // false with DiskSpaceNotChecked.
                if (string.IsNullOrEmpty(this.InstallationPath))
                {
                    var message = string.Format(CommonResources.STE_GPACK_ROOT_INSTALL_PATH_ERROR, this.Item.Name);
                    throw new CustomException(message, new CustomFault(message));
                }

                // 262144000 bytes is 250 MiB and 1073741824 bytes is 1 GiB. The margin added on
                // top of the item size is 1 GiB for items larger than 1 GiB and 250 MiB otherwise.
                const int extraBytesError = 262144000;
                const long extraBytesExtract = 1073741824;

                // Free space is read from the root drive of the target install path, not from the
                // drive that holds Item.ItemPath.
                var driveInfo = new DriveInfo(Path.GetPathRoot(this.InstallationPath));
                var availableSpaceInBytes = driveInfo.TotalFreeSpace;

                var requiresFurtherExtraction = this.RequireFurtherExtraction();

                double sizeRequired;
                if (requiresFurtherExtraction)
                {
                    // When every file is extractable, the need is 110% of the combined
                    // uncompressed size with no fixed margin. An empty ItemPath also takes this
                    // branch, since All over no files is true.
                    sizeRequired = this.GetDirectoryUncompressedSize(this.Item.ItemPath) * 1.1f;
                }
                else
                {
                    var directorySize = this.GetDirectorySize();
                    if (directorySize > extraBytesExtract)
                    {
                        // Example: 2147483648 bytes on disk needs 2147483648 * 1.1 + 1073741824 =
                        // 3435973836.8 bytes. 100000000 bytes falls to the else branch and needs
                        // 110000000 + 262144000 = 372144000.
                        sizeRequired = (directorySize * 1.1) + extraBytesExtract;
                    }
                    else
                    {
                        sizeRequired = (directorySize * 1.1) + extraBytesError;
                    }
                }

                // Free space equal to the requirement passes. The extraction and installation
                // cases get different messages and GusErrorCodes.
                var hasAvailableDiskSpace = availableSpaceInBytes >= sizeRequired;
                if (!hasAvailableDiskSpace)
                {
                    var errorMessage = requiresFurtherExtraction
                                           ? string.Format(CommonResources.STE_FAILURE_CANNOT_EXTRACT_GPACK_OUT_OF_SPACE, this.Item.ProductDisplayName)
                                           : CommonResources.STE_ERROR_DISK_SPACE_INSTALLATION;
                    var gusErrorCode = requiresFurtherExtraction ? GusErrorCode.OutOfSpaceToExtractItem : GusErrorCode.OutOfSpaceToInstallItem;
                    this.Item.AddDetail(
                        errorMessage,
                        $"Installation:Missing disk space, available space: {availableSpaceInBytes}, needed space: {sizeRequired}",
                        gusErrorCode);

                    this.Logger.TraceWarning(errorMessage);
                }

                return hasAvailableDiskSpace;
            }
            catch (Exception ex)
            {
                // Every failure ends here, including a missing ItemPath from GetDirectorySize and
                // the empty-path exception above. Each one is reported as the check not having
                // run, and the method returns false.
                this.Logger.TraceError(ex, CommonResources.STE_LOG_ERROR_VALIDATION_DISK_SPACE);

                this.Item.AddDetail(
                    CommonResources.STE_LOG_FAILURE_GET_AVAILABLE_EXTRACT_SPACE,
                    "Installation:Checking disk space failed.",
                    GusErrorCode.DiskSpaceNotChecked);
                return false;
            }
        }

        /// <summary>
        /// The PersistInstallationInformation.
        /// </summary>
        /// <param name="installationInformation">The installationInformation<see cref="InstallationInformation"/>.</param>
        internal void PersistInstallationInformation(InstallationInformation installationInformation)
        {
            if (installationInformation != null)
            {
                // The file is named after the object's runtime type, so GetInstallationInformation
                // must be given that same type to find it again. A null argument writes nothing.
                this._installationInformationSerializer.Serialize(installationInformation, this.GetInstallationInformationFilePath(installationInformation.GetType()));
            }
        }

        /// <summary>
        /// The GetInstallationInformation.
        /// </summary>
        /// <param name="installationInformationType">The installationInformationType<see cref="Type"/>.</param>
        /// <returns>The <see cref="InstallationInformation"/>.</returns>
        internal InstallationInformation GetInstallationInformation(Type installationInformationType)
        {
            if (installationInformationType != null)
            {
                var filePath = this.GetInstallationInformationFilePath(installationInformationType);

                // A missing file and a null type both lead to the not-found log line and a null
                // result.
                if (File.Exists(filePath))
                {
                    return this._installationInformationSerializer.Deserialize(filePath);
                }
            }

            this.Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FILE_NOT_FOUND);
            return null;
        }

        /// <summary>
        /// The DeleteInstallationInformation.
        /// </summary>
        /// <param name="installationInformationType">The installationInformationType<see cref="Type"/>.</param>
        internal void DeleteInstallationInformation(Type installationInformationType)
        {
            try
            {
                // Delete failures are logged and swallowed, and a null type or an absent file does
                // nothing.
                if (installationInformationType != null)
                {
                    this.Logger.TraceInformation(CommonResources.STE_LOG_ATTEMPTING_TO_DELETE_INSTALLATION_INFORMATION);
                    var filePath = this.GetInstallationInformationFilePath(installationInformationType);

                    if (File.Exists(filePath))
                    {
                        this.Logger.TraceInformation(CommonResources.STE_LOG_DELETING_INSTALLATION_INFORMATION);
                        File.Delete(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_DELETE_INSTALLATION_INFORMATION);
            }
        }

        /// <summary>
        /// The GetInstallationInformationFilePath.
        /// </summary>
        /// <param name="installationInformationType">The installationInformationType<see cref="Type"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal string GetInstallationInformationFilePath(Type installationInformationType)
        {
            // Files sit in the updater service's ProgramData folder as TypeName.xml. A null type
            // maps to InstallationInformation.xml.
            var fileName = (installationInformationType?.Name ?? "InstallationInformation") + ".xml";
            return Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), fileName);
        }

        /// <summary>
        /// The CheckForOngoingInstallations.
        /// </summary>
        protected void CheckForOngoingInstallations()
        {
            // The wait for the Windows Installer service is capped at five minutes. If it is still
            // busy, the install is aborted before any program is closed or any process started.
            if (!this.ProcessManager.WaitForInstallerServiceToBeFree(new TimeSpan(0, 5, 0)))
            {
                var message = string.Format(CommonResources.STE_INSTALLATION_CURRENTLY_RUNNING, this.Item.Name);
                throw new CustomException(message, new CustomFault(message));
            }
        }

        /// <summary>
        /// The DeleteArchiveFolderLayer.
        /// </summary>
        /// <param name="destinationPath">The destinationPath<see cref="string"/>.</param>
        protected void DeleteArchiveFolderLayer(string destinationPath)
        {
            // This assumes the extractor wrapped everything in one top folder, and only the first
            // subdirectory returned is lifted. With no subdirectory the null reaches
            // MoveDirectoryContent, and Directory.GetDirectories throws ArgumentNullException.
            var firstSubDirectory = Directory.GetDirectories(destinationPath).FirstOrDefault();

            MoveDirectoryContent(firstSubDirectory, destinationPath);
            this.TryDeleteFolders(firstSubDirectory);
        }

        private void TryDeleteFolders(string zipArchivePath)
        {
            var maximumAttempts = 60;
            // Up to 59 tries catch only UnauthorizedAccessException and wait 500 ms between tries.
            // A successful delete returns at once, and any other exception propagates immediately.
            for (var attempts = 0; attempts < maximumAttempts - 1; attempts++)
            {
                try
                {
                    this.Logger.TraceInformation($"Trying to delete directory {zipArchivePath}... (Attempt={attempts + 1}/{maximumAttempts})");
                    Directory.Delete(zipArchivePath, true);
                    this.Logger.TraceInformation($"Deleted directory {zipArchivePath}");
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(TimeSpan.FromMilliseconds(500));
                    continue;
                }

                return;
            }

            // The final try runs outside any catch, so a folder that stays locked surfaces its
            // exception to the caller.
            Directory.Delete(zipArchivePath, true);
        }

        /// <summary>
        /// The EmptyDirectory.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        protected void EmptyDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            var directory = new DirectoryInfo(path);
            foreach (var file in directory.GetFiles())
            {
                // Clearing attributes first lets read-only files be deleted, since File.Delete on
                // a read-only file throws. Subdirectories are deleted recursively without this
                // reset.
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }

            foreach (var subDirectory in directory.GetDirectories())
            {
                subDirectory.Delete(true);
            }
        }

        /// <summary>
        /// The ExecuteSelfExtraction.
        /// </summary>
        /// <param name="zipPath">The zipPath<see cref="string"/>.</param>
        /// <param name="extractLocation">The extractLocation<see cref="string"/>.</param>
        protected void ExecuteSelfExtraction(string zipPath, string extractLocation)
        {
            // The exe runs with /auto and the quoted target folder. Any non-zero exit, including
            // -1, throws with the code in the message.
            var result = this.ProcessManager.StartProcess(zipPath, string.Format("/auto \"{0}\"", extractLocation), -1, true);

            if (result != 0)
            {
                var message = string.Format(CommonResources.STE_FAILURE_EXTRACTION_PROCESS, result);
                throw new CustomException(message, new CustomFault(message));
            }
        }

        /// <summary>
        /// The SelfExtract.
        /// </summary>
        /// <param name="extractFolderPath">The extractFolderPath<see cref="string"/>.</param>
        protected void SelfExtract(string extractFolderPath)
        {
            // Only the top level of ItemPath is searched for an .exe. When none exists, zipPath is
            // null, File.Exists(null) is false, and the invalid-package exception is thrown.
            var zipPath = Directory.GetFiles(this.Item.ItemPath, "*.exe").FirstOrDefault();

            if (!File.Exists(zipPath))
            {
                throw new CustomException(CommonResources.STE_FAILURE_INVALID_GPACK, new CustomFault(CommonResources.STE_FAILURE_INVALID_GPACK));
            }

            // The target is emptied before extraction so files left from an earlier run are not
            // mixed into the flattened result.
            this.EmptyDirectory(extractFolderPath);

            this.ExecuteSelfExtraction(zipPath, extractFolderPath);

            // Delete the first layer of folders from the uncompressed zip file.
            this.DeleteArchiveFolderLayer(extractFolderPath);

            // Delete the self-extracting installer file to keep only what's useful.
            if (zipPath != null)
            {
                File.Delete(zipPath);
            }
        }

        /// <summary>
        /// The Unzip.
        /// </summary>
        /// <param name="zipFile">The zipFile<see cref="string"/>.</param>
        /// <param name="unzipPath">The unzipPath<see cref="string"/>.</param>
        protected void Unzip(string zipFile, string unzipPath)
        {
            // The target is emptied first. Any extraction exception is replaced by a
            // CustomException carrying only the resource message, and the original exception is
            // not attached.
            this.EmptyDirectory(unzipPath);

            try
            {
                this._gpackManager.ExtractZipToLocation(zipFile, unzipPath);
            }
            catch (Exception)
            {
                var message = CommonResources.STE_FAILURE_SECURITY_CENTER_ITEM_EXTRACTION_PROCESS;
                throw new CustomException(message, new CustomFault(message));
            }
        }

        /// <summary>
        /// The GetInstallationPathFromDisplayName.
        /// </summary>
        /// <param name="displayName">The displayName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        protected string GetInstallationPathFromDisplayName(string displayName)
        {
            // A missing location adds a "not installed" detail to the item and returns an empty
            // string. HasAvailableDiskSpace treats that empty string as a failure.
            var path = this.RegistryManager.GetProductInstalledLocationByProductName(displayName);
            if (string.IsNullOrEmpty(path))
            {
                this.Item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                this.Logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, this.Item.Name);

                return string.Empty;
            }

            if (string.IsNullOrWhiteSpace(this.InstallationDirectoryName))
            {
                return path;
            }

            // Example: a location of C:\A\B\C gives parents C:\A\B and then C:\A, and the result
            // is C:\A\ plus InstallationDirectoryName. A trailing backslash on the location makes
            // GetParent return the location itself, which shifts the result one level lower.
            return Path.Combine(Directory.GetParent(Directory.GetParent(path).FullName).FullName, this.InstallationDirectoryName);
        }

        /// <summary>
        /// The GetRootInstallationPathFromDisplayName.
        /// </summary>
        /// <param name="displayName">The displayName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        protected string GetRootInstallationPathFromDisplayName(string displayName)
        {
            var path = this.RegistryManager.GetProductInstalledLocationByProductName(displayName);
            if (string.IsNullOrEmpty(path))
            {
                this.Item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return string.Empty;
            }

            // Same two-level climb as above, but no directory name is appended and no warning is
            // logged.
            return Directory.GetParent(Directory.GetParent(path).FullName).FullName;
        }

        /// <summary>
        /// The ManageInstallerExitCode.
        /// </summary>
        /// <param name="exitCode">The exitCode<see cref="int"/>.</param>
        /// <returns>The <see cref="InstallationProgress"/>.</returns>
        internal protected virtual InstallationProgress ManageInstallerExitCode(int exitCode)
        {
            var installationResult = InstallationProgress.Succeeded;
            this.Item.AddDetail(null, $"Installation:Completed with exit code: {exitCode}");

            // Content and asset types skip the registry version check, so exit code 0 for them
            // always yields Succeeded.
            var isContentOrAssetItem = this.Item.Type == GpackItemType.Pdf ||
                                       this.Item.Type == GpackItemType.License ||
                                       this.Item.Type == GpackItemType.Executable ||
                                       this.Item.Type == GpackItemType.BinaryFile ||
                                       this.Item.Type == GpackItemType.Script ||
                                       this.Item.Type == GpackItemType.Zip;

            // Exit 0 is checked first. For installable types a version that does not show up after
            // the polling is treated as needing a restart, not as a failure, and
            // IsInstallationCompleted runs only in this case because of short-circuiting.
            if (exitCode == 0 && !isContentOrAssetItem && !this.IsInstallationCompleted())
            {
                this.Item.InstallationNeedsReboot = true;
                installationResult = InstallationProgress.PendingReboot;
            }
            else if (exitCode == ERROR_SUCCESS_REBOOT_REQUIRED_3010 || exitCode == ERROR_SUCCESS_REBOOT_REQUIRED_1641)
            {
                this.Item.InstallationNeedsReboot = true;
                installationResult = InstallationProgress.PendingReboot;
            }
            else if (exitCode == ERROR_INSTALLATION_TIMED_OUT)
            {
                this.Item.AddDetail(
                    null,
                    CommonResources.STE_INSTALLATION_FAILED_TIME_OUT,
                    GusErrorCode.TimeOutOccurredWhileInstalling);
                throw new CustomException(CommonResources.STE_INSTALLATION_FAILED_TIME_OUT, new CustomFault(CommonResources.STE_INSTALLATION_FAILED_TIME_OUT));
            }
            else if (exitCode == ERROR_ONGOING_INSTALLATION_DETECTED)
            {
                var message = string.Format(CommonResources.STE_INSTALLATION_CURRENTLY_RUNNING, this.Item.Name);
                this.Item.AddDetail(null, message, GusErrorCode.InstallationAlreadyRunning);
                throw new CustomException(message, new CustomFault(message));
            }
            else if (exitCode == ERROR_MISSING_DISK_SPACE)
            {
                this.Item.AddDetail(
                    null,
                    CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION,
                    GusErrorCode.MissingDiskSpaceToInstallItem);
                throw new CustomException(CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION, new CustomFault(CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION));
            }
            else if (exitCode != 0)
            {
                // For 1603 the MSI log written to InstallationLogFilePath is read back and logged.
                // If it points to disk space, the missing-space error is thrown instead of the
                // generic one.
                if (exitCode == ERROR_FATAL_1603 && this.Logger != null)
                {
                    var exitCode1603InstallationLogs = LogManager.GetExitCode1603InstallationLogs(this.InstallationLogFilePath);
                    var logs = CommonResources.STE_LOG_MSI_LOGS_START + "\n" + exitCode1603InstallationLogs + "\n" + CommonResources.STE_LOG_MSI_LOGS_END;
                    this.Logger.TraceError(logs);

                    var missingDiskSpace = LogManager.IsExitCode1603MissingDiskSpace(exitCode1603InstallationLogs);
                    this.Logger.TraceInformation(CommonResources.STE_LOG_MISSING_DISK_SPACE_DETECTED, missingDiskSpace);

                    if (missingDiskSpace)
                    {
                        this.Item.AddDetail(
                            null,
                            CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION,
                            GusErrorCode.MissingDiskSpaceToInstallItem);
                        throw new CustomException(CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION, new CustomFault(CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION));
                    }

                    var errorMessage = $"{CommonResources.STE_LOG_INSTALLATION_FAILED_1603_DUE_TO_FOLLOWING_ERRORS}:\n{logs}";
                    // The extracted log text goes into both the user and the technical detail.
                    // Execution then falls through to the generic exit-code detail and exception
                    // below.
                    this.Item.AddDetail(errorMessage, errorMessage, GusErrorCode.Exit1603InstallerError);
                }

                var message = string.Format(CommonResources.STE_INSTALL_FAILED_WITH_EXIT_CODE, exitCode);
                this.Item.AddDetail(null, message, this.GetInstallerExitCodeGusError(exitCode));
                throw new CustomException(message, new CustomFault(message));
            }

            return installationResult;
        }

        /// <summary>
        /// The ValidateInstallerFileExistence.
        /// </summary>
        protected void ValidateInstallerFileExistence()
        {
            if (!File.Exists(this.InstallerPath))
            {
                throw new FileNotFoundException(CommonResources.STE_INSTALLER_FILE_NOT_FOUND, this.InstallerPath);
            }
        }

        /// <summary>
        /// The CloseProgramsBeforeInstallation.
        /// </summary>
        protected void CloseProgramsBeforeInstallation()
        {
            if (!this.ProcessManager.StopProcesses(this.ProgramsToCloseBeforeInstallation))
            {
                var message = string.Format(CommonResources.STE_FAILURE_ITEM_UPDATE_CLOSE_APPLICATIONS, this.Item.ProductDisplayName);
                throw new CustomException(message, new CustomFault(message));
            }
        }

        /// <summary>
        /// The CreateInstallationLogFolder.
        /// </summary>
        protected void CreateInstallationLogFolder()
        {
            // CreateDirectory does nothing if the folder exists. This call fixes
            // InstallationLogFolderPath if nothing has read it yet.
            Directory.CreateDirectory(this.InstallationLogFolderPath);
        }

        /// <summary>
        /// The CleanupPreviousInstallationLogs.
        /// </summary>
        internal protected void CleanupPreviousInstallationLogs()
        {
            try
            {
                // The product name is recovered from this run's own log folder path, and an empty
                // result skips the cleanup.
                var productName = GetProductNameFromLogFolderPath(this.InstallationLogFolderPath);

                if (string.IsNullOrEmpty(productName))
                {
                    return;
                }

                // The wildcard matches every folder starting with the product name, including
                // folders of other products whose names begin with the same text.
                var oldProductNameFolder = productName + "*";

                var installationLogsFolder = new DirectoryInfo(GlobalConstants.InstallerLogPath);

                if (!installationLogsFolder.Exists)
                {
                    return;
                }

                // The list is ordered newest-created first, so the folder that survives is the
                // most recent one for the installing version.
                var products = installationLogsFolder.GetDirectories(oldProductNameFolder).OrderByDescending(folder => folder.CreationTime).ToList();

                var keptLastVersion = 0;
                // A null Version here makes Equals throw for every folder, the inner catch
                // swallows it, and nothing is deleted.
                var currentInstallingVersion = this.Item != null ? this.Item.Version : new Version(0, 0, 0, 0);

                foreach (var product in products)
                {
                    try
                    {
                        var currentVersion = GetVersionFromLogFolder(product.Name);
                        currentVersion = string.IsNullOrEmpty(currentVersion) ? "0.0.0.0" : currentVersion;

                        var deletionConditions = true;

                        // At most one folder is kept: the first, newest, whose version equals the
                        // installing version. Every other match is deleted recursively, and a
                        // folder name that does not parse as a Version throws inside the try, so
                        // that folder is kept.
                        if (currentInstallingVersion.Equals(new Version(currentVersion)) && keptLastVersion < 1)
                        {
                            deletionConditions = false;
                            keptLastVersion++;
                        }

                        if (deletionConditions)
                        {
                            product.Delete(true);
                        }
                    }
                    catch
                    {
                        // Avoid crash
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger.TraceError(ex, CommonResources.STE_LOG_ERROR_DELETING_PREVIOUS_INSTALLATION_LOGS);
            }
        }

        /// <summary>
        /// The GetVersionFromLogFolder.
        /// </summary>
        /// <param name="logFolder">The logFolder<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal static string GetVersionFromLogFolder(string logFolder)
        {
            var logFolderSplit = logFolder.Split('_');
            if (logFolderSplit.Length >= 2)
            {
                return logFolderSplit[1];
            }

            return string.Empty;
        }

        /// <summary>
        /// The GetProductNameFromLogFolderPath.
        /// </summary>
        /// <param name="logFolder">The logFolder<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal static string GetProductNameFromLogFolderPath(string logFolder)
        {
            var logFolderSplit = logFolder.Split('_');
            if (logFolderSplit.Length >= 1)
            {
                var logPaths = logFolderSplit[0].Split('\\');
                return logPaths[logPaths.Length - 1];
            }

            return string.Empty;
        }

        /// <summary>
        /// The GetInstallationLogFolderPath.
        /// </summary>
        /// <param name="productName">The productName<see cref="string"/>.</param>
        /// <param name="installingVersion">The installingVersion<see cref="Version"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        protected string GetInstallationLogFolderPath(string productName, Version installingVersion)
        {
            var today = DateTime.UtcNow;
            // The UTC timestamp has no underscores, so splitting the folder name on '_' yields
            // product, version and time in that order.
            var todayDate = today.ToString("yyyy-MM-dd-HH-mm-ss");

            var folderName = $"{productName}_{installingVersion}_{todayDate}";
            return Path.Combine(GlobalConstants.InstallerLogPath, folderName);
        }

        internal protected static string HideSensitiveDataInInstallationArguments(string args)
        {
            // These are the argument keys treated as sensitive in the logged command line.
            var sensitiveData = new List<string>
            {
                "SERVICEUSERNAME=",
                "GUS_SERVICEUSERNAME=",
                "SERVICEPASSWORD=",
                "GUS_SERVICEPASSWORD=",
                "SERVERADMIN_PASSWORD="
            };

            return DataObfuscator.ObfuscateDataAfterFirstOccurence(args, sensitiveData);
        }

        /// <summary>
        /// Moves the files and subdirectories contained in the source directory to the target.
        /// </summary>
        /// <param name="sourcePath">The source directory path.</param>
        /// <param name="targetPath">The destination directory path.</param>
        private static void MoveDirectoryContent(string sourcePath, string targetPath)
        {
            // Directories are recreated first so every file copy has its target folder.
            // string.Replace swaps every occurrence of sourcePath in each path.
            foreach (var dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
            }

            foreach (var filePath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
            {
                // Each file is copied with overwrite and then deleted. The emptied source folders
                // are left for TryDeleteFolders to remove.
                File.Copy(filePath, filePath.Replace(sourcePath, targetPath), true);
                File.Delete(filePath);
            }
        }

        private RegisteredApp FindInstalledApplication(IEnumerable<RegisteredApp> installedApps, string regex)
        {
            foreach (var app in installedApps)
            {
                // The match is case-insensitive and the first match wins. An app with a null
                // DisplayName makes Regex.IsMatch throw ArgumentNullException.
                if (Regex.IsMatch(app.DisplayName, regex, RegexOptions.IgnoreCase))
                {
                    return app;
                }
            }

            return null;
        }

        [ExcludeFromCodeCoverage]
        private void RunUninstaller(IInstallOperations ops, string appGuidToUninstall, string appShortName)
        {
            // The doubled braces emit literal braces around the GUID. /X uninstalls, /qn runs with
            // no UI, and /L*V+! appends a verbose log with flushing to uninstall.log on the system
            // drive.
            var args = $"/X{{{appGuidToUninstall}}} /qn /L*V+! \"{Path.Combine(ops.SystemDrive, "uninstall.log")}\"";

            this.Logger?.TraceInformation(string.Format(CommonResources.STE_LOG_UN_INSTALLING_MSIEXEC, appShortName, args));
            var exitCode = ops.MsiExec(args, false);

            // A non-zero msiexec exit is only logged; Uninstall never reports failure to its
            // caller.
            if (exitCode != 0)
            {
                this.Logger?.TraceInformation(string.Format(CommonResources.STE_LOG_UNINSTALL_FAILED_WITH_CODE, appShortName, exitCode));
            }
        }

        private long GetDirectorySize()
        {
            if (!Directory.Exists(this.Item.ItemPath))
            {
                throw new DirectoryNotFoundException();
            }

            // All files under ItemPath are summed recursively. This is the compressed or on-disk
            // size used when no further extraction is needed.
            return Directory.GetFiles(this.Item.ItemPath, "*.*", SearchOption.AllDirectories).Select(name => new FileInfo(name)).Select(info => info.Length).Sum();
        }

        private long GetDirectoryUncompressedSize(string directoryPath)
        {
            // Each extractable .zip or .exe contributes the uncompressed size reported by the
            // package manager.
            return this.GetExtractableFiles(directoryPath).Sum(filePath => this._gpackManager.GetUncompressedSize(filePath));
        }

        private IEnumerable<string> GetExtractableFiles(string directoryPath)
        {
            var zipFiles = Directory.GetFiles(directoryPath, "*.zip", SearchOption.AllDirectories);
            var selfExtractableFiles = Directory.GetFiles(directoryPath, "*.exe", SearchOption.AllDirectories);
            // Union drops duplicate paths, so no file is counted twice.
            var extractableFiles = zipFiles.Union(selfExtractableFiles);

            return extractableFiles.Where(this._gpackManager.IsExtractable);
        }

        private bool RequireFurtherExtraction()
        {
            var result = Directory.GetFiles(this.Item.ItemPath, "*.*", SearchOption.AllDirectories).Select(this._gpackManager.IsExtractable);
            // True only when every file is extractable, and also for an empty folder. One plain
            // file switches the disk check to the on-disk-size branch.
            return result.All(x => x);
        }

        private GusErrorCode GetInstallerExitCodeGusError(int exitCode)
        {
            // Only 1603 has its own error code; every other failing exit code maps to the generic
            // unhandled-installation code.
            if (exitCode == ERROR_FATAL_1603)
            {
                return GusErrorCode.Exit1603InstallerError;
            }

            return GusErrorCode.UnhandledExceptionOccurredWhileInstalling;
        }
    }
}
