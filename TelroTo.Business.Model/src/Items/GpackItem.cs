/*
 * Base model for one installable entry of a gpack: its identity, version data, install state, and
 * a running record of what happened while it was installed. Two StringBuilders collect text
 * through AddDetail, AddInstallationResultDetail and AddInstallationStep, and are read back
 * through InstallationResultDetail and InstallationSteps; AddDetail also gathers distinct error
 * codes. Subclasses override ProductDisplayNameFormat so ProductDisplayName can build a name from
 * the major and minor version. The full constructor derives Order from Type and ItemPath from the
 * gpack path and Id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TelroTo.Common;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Items
{
    public class GpackItem
    {
        /// <summary>
        /// Receives user-friendly messages only, through AddDetail and AddInstallationResultDetail.
        /// </summary>
        private readonly StringBuilder _installationResultDetailBuilder;
        /// <summary>
        /// Receives both user-friendly and detailed messages, so it holds the fuller record of what
        /// happened.
        /// </summary>
        private readonly StringBuilder _installationStepsBuilder;
        /// <summary>
        /// Single backing value shared by InstalledVersion and InstalledVersionString.
        /// </summary>
        private Version _installedVersion;

        /// <summary>
        ///     Creates new GpackItem.
        /// </summary>
        /// <remarks>
        ///     This constructor is needed to support object initialization syntax:
        ///     new GpackItem { a = "" , b = "", c = ""}
        /// </remarks>
        public GpackItem()
        {
            _installationResultDetailBuilder = new StringBuilder();
            _installationStepsBuilder = new StringBuilder();
            Warnings = new List<string>();
            ErrorCodes = new List<GusErrorCode>();
            // Type still has its default value here, so Order gets whatever DefaultOrder returns
            // for the default GpackItemType; IsInstallable also stays false, unlike with the full
            // constructor.
            Order = DefaultOrder;
        }

        public GpackItem(
            int id,
            Guid productId,
            GpackItemType type,
            string name,
            string gpackPath)
        {
            _installationResultDetailBuilder = new StringBuilder();
            _installationStepsBuilder = new StringBuilder();
            Warnings = new List<string>();
            ErrorCodes = new List<GusErrorCode>();
            Name = name;
            Id = id;
            ProductId = productId;
            Type = type;
            // Set after Type, which DefaultOrder reads.
            Order = DefaultOrder;
            GpackLocation = gpackPath;
            // Example: gpackPath "C:\g" and id 12 give "C:\g\12"; a null gpackPath makes
            // Path.Combine throw.
            ItemPath = Path.Combine(GpackLocation, Id.ToString());
            // Only this constructor marks the item installable.
            IsInstallable = true;
        }

        /// <summary>
        ///     Get the default Order information.
        /// </summary>
        public int DefaultOrder
        {
            get
            {
                // Example: SecurityCenterSdk gives 2, and any type not named in these checks falls
                // through to -1.
                if (Type == GpackItemType.Os || Type == GpackItemType.UpdaterService)
                {
                    return 0;
                }

                if (Type == GpackItemType.SecurityCenterSr)
                {
                    return 1;
                }

                if (Type == GpackItemType.SecurityCenterSdk || Type == GpackItemType.SecurityCenterCu || Type == GpackItemType.StreamvaultControlPanel)
                {
                    return 2;
                }

                return -1;
            }
        }

        public Guid ProductId { get; set; }

        public string Description { get; set; }

        public string DownloadUrl { get; set; }

        public long FileSize { get; set; }

        public string GpackLocation { get; set; }

        public string Hash { get; set; }

        public int Id { get; set; }

        public bool InstallationNeedsReboot { get; set; }

        public InstallationProgress InstallationState { get; set; }

        public Version InstalledVersion
        {
            get => _installedVersion;
            set => _installedVersion = value;
        }

        public string InstalledVersionString
        {
            // Returns an empty string when no installed version is known.
            get => _installedVersion == null ? string.Empty : _installedVersion.ToString();
            set {
                // Blank values are ignored and keep the previous version; text that is not in
                // Version format, such as "abc", throws from the Version constructor.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _installedVersion = new Version(value);
                }
            }
        }

        public bool IsInstallable { get; set; }

        public bool IsInstalled { get; set; }

        public bool IsPrerequisite { get; set; }

        /// <summary>
        /// Verifies if the item represents a major upgrade, meaning that it is a newer release of an already installed product. 
        /// </summary>
        public virtual bool IsMajorUpgrade
        {
            get
            {
                // Returns false when either version is unknown.
                if (Version == null || InstalledVersion == null)
                {
                    return false;
                }

                // Build and revision are dropped: installed 5.9.1 against item 5.10.0 compares 5.9
                // with 5.10 and returns true, while installed 5.10.2 against item 5.10.4 returns
                // false.
                var shortItemVersion = new Version(Version.Major, Version.Minor);
                var shortInstalledVersion = new Version(InstalledVersion.Major, InstalledVersion.Minor);
                return shortInstalledVersion < shortItemVersion;
            }
        }
        public string ItemPath { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }

        public bool PreparationFailed { get; set; }

        public string PrerequisiteHash { get; set; }

        public string PrerequisiteName { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string ProductDisplayName
        {
            get
            {
                // The base class returns a null format, so reading this property on a type that
                // does not override it always throws.
                if (Version == null || ProductDisplayNameFormat == null)
                {
                    throw new Exception(CommonResources.STE_MISSING_VERSION_AND_PRODUCT_NAME_FORMAT_EXCEPTION);
                }

                var shortVersion = $"{Version.Major}.{Version.Minor}";

                // Example: the format "Lantedor Patroller {0}" with Version 6.1.2 gives "Lantedor
                // Patroller 6.1".
                var productDisplayName = string.Format(ProductDisplayNameFormat, shortVersion);
                
                return productDisplayName;
            }
        }

        public virtual string ProductDisplayNameFormat
        {
            // Null means there is no display-name pattern; subclasses override this to supply one.
            get { return null; }
        }

        public string ShortVersionString
        {
            get
            {
                return Version == null ? string.Empty : $"{Version.Major}.{Version.Minor}";
            }
        }

        public GpackItemType Type { get; set; }

        public InstallationValidations Validations { get; set; }

        public Version Version { get; set; }

        public string VersionString
        {
            get => Version == null ? string.Empty : Version.ToString();
            set {
                // Blank values are ignored and invalid text throws, the same as in
                // InstalledVersionString.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    Version = new Version(value);
                }
            }
        }

        public List<string> Warnings { get; set; }

        /// <summary>
        ///     Gets or sets the number of reboot that the item required.
        /// </summary>
        public int NumberOfRebootsDuringInstallation { get; set; }

        /// <summary>
        /// Gets the detailed results of the installation of the item.
        /// </summary>
        /// <devdoc>
        /// As the installation result may be a combination of the installation results of multiple components, we use a StringBuilder to create the details while installing.
        /// </devdoc>
        public string InstallationResultDetail => _installationResultDetailBuilder?.ToString() ?? "";

        /// <summary>
        /// Gets the steps of the installation of the item.
        /// </summary>
        public string InstallationSteps => _installationStepsBuilder?.ToString() ?? "";

        /// <summary>
        /// Get or Set the error codes of the install.
        /// </summary>
        public List<GusErrorCode> ErrorCodes { get; set; }

        /// <summary>
        ///     Add details about the installation results of this item.
        /// </summary>
        public void AddDetail(string userFriendlyMessage = null, string detailedMessage = null, GusErrorCode? errorCode = null)
        {
            // A user-friendly message goes into both builders, so it appears in the result details
            // and in the steps.
            if (!string.IsNullOrWhiteSpace(userFriendlyMessage))
            {
                _installationResultDetailBuilder?.AppendLine(userFriendlyMessage);
                _installationStepsBuilder?.AppendLine(userFriendlyMessage);
            }

            if (!string.IsNullOrWhiteSpace(detailedMessage))
            {
                // Detailed messages go only into the steps.
                _installationStepsBuilder?.AppendLine(detailedMessage);
            }

            // Error codes are de-duplicated, so passing the same code twice stores it once;
            // nothing is recorded if ErrorCodes has been set to null.
            if (errorCode.HasValue && ErrorCodes != null && !ErrorCodes.Contains(errorCode.Value))
            {
                ErrorCodes?.Add(errorCode.Value);
            }
        }

        public void AddInstallationResultDetail(string installationResultDetail, bool appendLine = true)
        {
            // Null or whitespace text is ignored, so no blank lines are added.
            if (string.IsNullOrWhiteSpace(installationResultDetail))
            {
                return;
            }

            // Passing false appends without a newline, so a caller can build one line from several
            // calls.
            if (appendLine)
            {
                _installationResultDetailBuilder?.AppendLine(installationResultDetail);
            }
            else
            {
                _installationResultDetailBuilder?.Append(installationResultDetail);
            }
        }

        public void AddInstallationStep(string installationStep, bool appendLine = true)
        {
            // Null or whitespace text is ignored.
            if (string.IsNullOrWhiteSpace(installationStep))
            {
                return;
            }

            // Passing false appends without a newline, as in AddInstallationResultDetail.
            if (appendLine)
            {
                _installationStepsBuilder?.AppendLine(installationStep);
            }
            else
            {
                _installationStepsBuilder?.Append(installationStep);
            }
        }
    }
}
