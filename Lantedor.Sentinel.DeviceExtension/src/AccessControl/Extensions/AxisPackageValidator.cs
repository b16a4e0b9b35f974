/*
 * Inspects Axis upgrade packages, which are gzip-compressed tar archives, by scanning their
 * entries in order and stopping at the first whose name contains a given text. The info.json entry
 * is deserialized into AxisUpgradeVersion: a non-empty TalrorixVersion marks a firmware upgrade,
 * otherwise Release marks a platform upgrade. ValidatePackage combines that with a product-number
 * prefix check and a strictly-newer version check against the unit's current versions, and it
 * reports problems as a result object rather than throwing. GetTalrorixUpgradeFile and
 * IsPlatformUpgrade work on a caller's stream and turn any failure into an
 * InvalidOperationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Lantedor.AccessControl.Interfaces.Services;
using Lantedor.Sentinel.Resources;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions
{
    /// <summary>
    /// Shape of info.json as read by Newtonsoft.Json; property names match case-insensitively by
    /// default, and fields absent from the JSON stay null.
    /// </summary>
    class AxisUpgradeVersion
    {
        public List<AxisProduct> Products { get; set; }
        public string Release { get; set; }
        public string TalrorixVersion { get; set; }
    }

    /// <summary>
    /// One supported product; ProdNbr is matched as a prefix of the unit's product type.
    /// </summary>
    class AxisProduct
    {
        public string ProdNbr { get; set; }
    }

    public static class AxisPackageValidator
    {
        #region Static Methods

        /// <summary>
        /// Returns a new MemoryStream holding the content of the first tar entry whose name
        /// contains ".eap", rewound to position 0; the caller owns it. The package stream is read
        /// forward and not rewound here.
        /// </summary>
        public static Stream GetTalrorixUpgradeFile(Stream package)
        {
            try
            {
                GZipInputStream orgStream = new GZipInputStream(package);
                TarInputStream stream = new TarInputStream(orgStream, Encoding.Default);
                MemoryStream swStream = new MemoryStream();
                TarEntry entry = stream.GetNextEntry();
                while (entry != null)
                {
                    if (entry.Name.Contains(".eap"))
                    {
                        byte[] buffer = new byte[4096];
                        // Reading the tar stream after GetNextEntry yields only the current
                        // entry's data, so this copies just the .eap file.
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(stream, swStream, buffer);
                        break;
                    }
                    entry = stream.GetNextEntry();
                }

                // An .eap entry of zero bytes is treated the same as no entry at all.
                if (swStream.Length == 0)
                {
                    throw new InvalidOperationException($"{nameof(AxisPackageValidator)} - Cannot find the Talrorix upgrade file in the package");
                }

                swStream.Position = 0;
                return swStream;
            }
            catch (Exception)
            {
                // Any error here should be treated as Talrorix file could not be extracted from the package
                throw new InvalidOperationException($"{nameof(AxisPackageValidator)} - Cannot find the Talrorix upgrade file in the package");
            }
        }

        /// <summary>
        /// Reads info.json from the package and returns true when it has no TalrorixVersion. The
        /// package stream must be seekable, because it is rewound for the next reader.
        /// </summary>
        public static bool IsPlatformUpgrade(Stream package)
        {
            try
            {
                // Stays empty when there is no info.json entry; deserializing an empty string
                // gives null, which leads to the exception below.
                var result = string.Empty;
                GZipInputStream orgStream = new GZipInputStream(package);
                TarInputStream stream = new TarInputStream(orgStream, Encoding.Default);
                TarEntry entry = stream.GetNextEntry();
                while (entry != null)
                {
                    if (entry.Name.Contains("info.json"))
                    {
                        // The reader and archive streams are left undisposed, which keeps the
                        // caller's package stream open for the rewind below.
                        result = new StreamReader(stream).ReadToEnd();
                        break;
                    }
                    entry = stream.GetNextEntry();
                }

                AxisUpgradeVersion info = JsonConvert.DeserializeObject<AxisUpgradeVersion>(result);
                if (info == null)
                {
                    throw new InvalidOperationException($"{nameof(AxisPackageValidator)} - Cannot find if it's a firmware or platform upgrade");
                }

                package.Position = 0;
                // An empty or missing TalrorixVersion means a platform upgrade; otherwise it is a
                // firmware upgrade.
                return string.IsNullOrEmpty(info.TalrorixVersion);
            }
            catch (Exception)
            {
                // Any error here should be treated as it cannot find upgrade type
                throw new InvalidOperationException($"{nameof(AxisPackageValidator)} - Cannot find if it's a firmware or platform upgrade");
            }
        }

        /// <summary>
        /// Opens the package from disk and disposes all streams before parsing. Result is true only
        /// when the product type matches and the package version is strictly newer than the
        /// matching current version. A missing info.json, an unmatched product, a package with no
        /// version field and any exception all yield resource 17605; a platform version that is not
        /// newer yields 17603, and a firmware version that is not newer yields 17604.
        /// IsFirmwareUpgrade is set whenever TalrorixVersion is present, even on failure.
        /// </summary>
        public static AxisUpgradePackageValidationResult ValidatePackage(string filePath, string productType, string firmwareVersion, string platformVersion)
        {
            try
            {
                var result = string.Empty;
                using (FileStream orgStream = File.OpenRead(filePath))
                using (GZipInputStream ios = new GZipInputStream(orgStream))
                using (TarInputStream stream = new TarInputStream(ios, Encoding.Default))
                {
                    TarEntry entry = stream.GetNextEntry();
                    while (entry != null)
                    {
                        if (entry.Name.Contains("info.json"))
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                result = reader.ReadToEnd();
                                break;
                            }
                        }

                        entry = stream.GetNextEntry();
                    }
                }

                AxisUpgradeVersion info = JsonConvert.DeserializeObject<AxisUpgradeVersion>(result);
                // ValidateUnitType throws when Products is null, and the catch below turns that
                // into the 17605 result.
                if (info == null || !ValidateUnitType(info, productType))
                {
                    return new AxisUpgradePackageValidationResult
                        { Result = false, ErrorText = TLanguage.GetString(17605) };
                }

                // With neither version field set, the package cannot be classified as a platform
                // or a firmware upgrade.
                if (string.IsNullOrEmpty(info.TalrorixVersion) && string.IsNullOrEmpty(info.Release))
                {
                    return new AxisUpgradePackageValidationResult
                        { Result = false, ErrorText = TLanguage.GetString(17605) };
                }

                // Same rule as IsPlatformUpgrade: no TalrorixVersion means a platform upgrade
                // checked against Release.
                if (string.IsNullOrEmpty(info.TalrorixVersion))
                {
                    // Example: current platform "2.3" and Release "2.10" passes, because Version
                    // compares each component numerically (10 > 3); an equal release fails.
                    return ValidatePlatformVersion(platformVersion, info.Release)
                        ? new AxisUpgradePackageValidationResult { Result = true }
                        : new AxisUpgradePackageValidationResult
                            { Result = false, ErrorText = TLanguage.GetString(17603) };
                }

                // Firmware Upgrade
                return ValidateTalrorixVersion(firmwareVersion, info.TalrorixVersion)
                    ? new AxisUpgradePackageValidationResult { Result = true, IsFirmwareUpgrade = true }
                    : new AxisUpgradePackageValidationResult
                    {
                        IsFirmwareUpgrade = true,
                        Result = false,
                        ErrorText = TLanguage.GetString(17604)
                    };
            }
            catch (Exception)
            {
                return new AxisUpgradePackageValidationResult
                { Result = false, ErrorText = TLanguage.GetString(17605) };
            }
        }

        /// <summary>
        /// True when any listed ProdNbr is a prefix of productType; for example, "P12" matches
        /// "P1234". An empty Products list gives false, an empty ProdNbr matches every type, and
        /// StartsWith here uses the current culture.
        /// </summary>
        private static bool ValidateUnitType(AxisUpgradeVersion upgradeVersion, string productType)
        {
            var supported = upgradeVersion.Products.Any(v => productType.StartsWith(v.ProdNbr));

            return supported;
        }

        private static bool ValidatePlatformVersion(string currentPlatformVersion, string platformVersion)
        {
            if (string.IsNullOrEmpty(currentPlatformVersion) || string.IsNullOrEmpty(platformVersion))
                return false;

            // Version requires at least major.minor, so a value like "5" or one containing letters
            // throws; ValidatePackage's catch turns that into the 17605 result.
            var current = new Version(currentPlatformVersion);
            var target = new Version(platformVersion);

            return target > current;
        }

        /// <summary>
        /// Applies the same strictly-newer rule as ValidatePlatformVersion to firmware versions; a
        /// null or empty value on either side gives false.
        /// </summary>
        private static bool ValidateTalrorixVersion(string currentSwVersion, string newVersion)
        {
            if (string.IsNullOrEmpty(currentSwVersion) || string.IsNullOrEmpty(newVersion))
                return false;

            var current = new Version(currentSwVersion);
            var target = new Version(newVersion);

            return target > current;
        }

        #endregion
    }
}
