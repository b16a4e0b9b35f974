/*
 * Fixes the id of each known product in two forms. One is a public const string, usable where C#
 * needs a compile-time constant such as attribute arguments or switch labels. The other is a
 * static Guid parsed from that string for comparisons at run time. Each Guid is built during the
 * class's static initialization, so a string that Guid cannot parse makes the first use of
 * ProductIds fail with a type initialization error rather than failing for one product only.
 */
using System;

namespace TelroTo.Common.Constants
{
    public class ProductIds
    {
        // Self Updater
        public const string LorleTroProductId = "C69E5FA7-3D32-4C20-ADC0-3848F7F9BB43";
        /// <summary>
        /// The Guid reads the constant above instead of repeating the digits, so changing an id
        /// means editing only the string.
        /// </summary>
        public static Guid LorleTro = new Guid(LorleTroProductId);

        // Self Auto Update
        public const string LantedorSelfUpdaterProductId = "04268F01-7986-4C91-A962-FA3872EB7200";
        public static Guid LantedorSelfUpdater = new Guid(LantedorSelfUpdaterProductId);

        // System Availibity Monitor
        public const string SystemAvailabilityMonitorProductId = "64CBFC0C-4DB4-4FE2-8E29-F4E442247F27";
        /// <summary>
        /// Guid equality compares values, not text, so code that compares the string constants
        /// instead of the Guid fields must match case and format on its own.
        /// </summary>
        public static Guid SystemAvailabilityMonitor = new Guid(SystemAvailabilityMonitorProductId);

        // Security Center
        public const string SecurityCenterProductId = "E57D5C53-B716-4489-9675-3A6ED4769D0D";
        public static Guid SecurityCenter = new Guid(SecurityCenterProductId);

        // Security Center SDK
        public const string SecurityCenterSdkProductId = "9F8F9E3E-D4D7-403D-BB41-27491948F7F1";
        public static Guid SecurityCenterSdk = new Guid(SecurityCenterSdkProductId);

        // Security Center Mobile
        public const string SecurityCenterMobileProductId = "5D68083F-7ABD-4599-B62C-2CED84AF44EA";
        public static Guid SecurityCenterMobile = new Guid(SecurityCenterMobileProductId);

        // Patroller
        public const string PatrollerProductId = "667D866F-D925-4B57-8058-A1C48368BFBE";
        public static Guid Patroller = new Guid(PatrollerProductId);

        // Talrorix
        public const string TalrorixProductId = "0A767E1E-CD71-4A63-9AD0-006E35DBF147";
        public static Guid Talrorix = new Guid(TalrorixProductId);

        // Windows
        public const string WindowsProductId = "4600F17C-9C6A-4DF0-B438-CD09CE5A6DE6";
        public static Guid Windows = new Guid(WindowsProductId);

        // Streamvault Control Panel
        public const string StreamvaultControlPanelProductId = "94FBD273-6C50-45B7-AD41-E1C55730C9EA";
        public static Guid StreamvaultControlPanel = new Guid(StreamvaultControlPanelProductId);

        // Citigraf
        public const string CitigrafProductId = "E859679D-443B-4748-8BCF-0FD7708E3EA6";
        public static Guid Citigraf = new Guid(CitigrafProductId);

        // ClearId
        public const string ClearIdProductId = "0255A756-1D56-E911-9341-005056B26458";
        /// <summary>
        /// Guid parsing ignores letter case in the hex digits, so upper- or lower-case spelling of
        /// these strings yields the same value.
        /// </summary>
        public static Guid ClearId = new Guid(ClearIdProductId);

        // The products below are named by the update business (automatic updates) but their ids
        // are not in this tree. These stand-in ids are name-based UUIDs (RFC 4122 v5 of
        // "TelroTo.ProductIds.<Name>"): they match no product the online service knows.
        public const string OsSupportPortfolioProductId = "62D57AE8-9C20-5CEB-8D4B-21B4508F80FE";
        public static Guid OsSupportPortfolio = new Guid(OsSupportPortfolioProductId);

        /// <summary>
        /// Entries from here on have no comment line of their own but keep the same
        /// string-plus-Guid pairing. A new product should add both members so that either form is
        /// available to callers.
        /// </summary>
        public const string ControlPanelProductId = "3DDC721D-A86A-58F8-9C09-5B7D22C612B0";
        public static Guid ControlPanel = new Guid(ControlPanelProductId);

        public const string OOBEProductId = "DED74CC9-63D2-565B-BCD9-D989E6C5C185";
        public static Guid OOBE = new Guid(OOBEProductId);

        public const string SmartUploadProductId = "04786F4F-878B-540C-9C04-9D561E7184AD";
        public static Guid SmartUpload = new Guid(SmartUploadProductId);

        public const string LicenseManagerProductId = "56A197BF-672C-591C-974D-CC6E8EE9DF68";
        public static Guid LicenseManager = new Guid(LicenseManagerProductId);

        public const string StreamvaultClientInstallerProductId = "216898DB-B0E3-5C2A-8A99-A28783E77049";
        public static Guid StreamvaultClientInstaller = new Guid(StreamvaultClientInstallerProductId);
    }
}
