/*
 * Builds the rows of the Omnicast tab on the license options page. The constructor sets the tab's
 * icon, its title and the Omnicast custom-license category. After the base presenter's
 * ExtractLicenseInfo clears LicenseList, it calls SetLicenseOptions, which maps camera counts and
 * video feature values from ITLicenseInfo into rows. Two of those rows are conditional. The rows
 * are collected locally, sorted by name and copied into LicenseList. The base class then appends
 * Omnicast custom entries whose identifiers are not already present.
 */
using System.Linq;
using System.Reflection;

using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Presenter of the "Omnicast" license panel
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicenseOmnicastPagePresenter : OptionsLicensePagePresenter
    {
        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOmnicastPagePresenter"/> class.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public LicenseOmnicastPagePresenter()
        {
            // The icon and title exist before the page's InitializeComponent runs, because the
            // page builds its presenter first.
            Icon = ImageProvider.GetImageSource(BrandImage.Omnicast);
            Name = TLanguage.GetString(TAC_LM.Platform_Plugin_Omnicast_Tab);
            // The base class appends matching custom entries after these rows and skips any whose
            // Id already has a row. For example, a custom entry carrying the Cameras item is
            // dropped because the Cameras row below already exists.
            CustomLicenseCategory = Guids.LicenseCategory_Omnicast;
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Sets up the license items
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        //--------------------------------------------------------------------------------------------
        protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            // Rows are gathered locally first so that LicenseList only ever receives them in
            // sorted order.
            var licenseList = new LicenseOptionList();

            // The camera count row is added even when the count is zero.
            licenseList.AddLicenseInfo(LicenseItem.Cameras, TLanguage.GetString(TAC_LM.Platform_Option_Camera),
                licenseInfo.iNumOfCameras, ImageProvider.GetImageSource(SmallImage.VideoCamera));

            // Promotion, restricted, edge analytics and panoramic cameras are separate license
            // items. Each gets its own usage and maximum lookup in UpdateLicenseUsage, and each is
            // listed regardless of its value.
            licenseList.AddLicenseInfo(
                LicenseItem.PromotionCameras,
                TLanguage.GetString(TAC_LM.Platform_Option_PromotionCameras),
                licenseInfo.NumberOfPromotionCameras,
                ImageProvider.GetImageSource(SmallImage.VideoCamera));

            licenseList.AddLicenseInfo(LicenseItem.RestrictedCameraCount,
                TLanguage.GetString(TAC_LM.Platform_Option_RestrictedCameras),
                licenseInfo.RestrictedCamerasCount,
                ImageProvider.GetImageSource(SmallImage.VideoCamera));

            licenseList.AddLicenseInfo(LicenseItem.EdgeAnalyticsCameras,
                TLanguage.GetString(TAC_LM.Platform_Option_EdgeAnalytics),
                licenseInfo.EdgeAnalyticsCameras,
                ImageProvider.GetImageSource(SmallImage.Analytics));

            licenseList.AddLicenseInfo(LicenseItem.PanoramicCameras,
                TLanguage.GetString(TAC_LM.Platform_Option_PanoramicCameras),
                licenseInfo.PanoramicCameras,
                ImageProvider.GetImageSource(SmallImage.VideoCamera));

            // DVR inputs are listed only when non-zero, so a license without DVR inputs shows no
            // such row.
            if (licenseInfo.DVRInputs != 0)
            {
                licenseList.AddLicenseInfo(LicenseItem.DVRInputs, TLanguage.GetString(TAC_LM.Platform_Option_DVRInputs), licenseInfo.DVRInputs,
                    ImageProvider.GetImageSource(SmallImage.VideoCamera));
            }

            licenseList.AddLicenseInfo(LicenseItem.AuxiliaryArchivers, TLanguage.GetString(TAC_LM.Platform_Option_AuxiliaryArchiver), licenseInfo.AuxiliaryArchivers,
                ImageProvider.GetImageSource(SmallImage.RecorderExtension));

            licenseList.AddLicenseInfo(LicenseItem.CCTVKeyboards, TLanguage.GetString(TAC_LM.Platform_Option_CCTVKeyboards), licenseInfo.CCTVKeyboards,
                ImageProvider.GetImageSource(SmallImage.Keyboard));

            licenseList.AddLicenseInfo(LicenseItem.FailoverArchivers, TLanguage.GetString(TAC_LM.Platform_Option_FailoverArchiver), licenseInfo.FailoverArchivers,
                ImageProvider.GetImageSource(SmallImage.ArchiverFailover));

            // KiwiModule is text. The row appears only when the text is non-empty and is not the
            // literal "{null}", which is treated like a missing value.
            if (!string.IsNullOrEmpty(licenseInfo.KiwiModule) && licenseInfo.KiwiModule != "{null}")
            {
                // The row is added as a fixed true value, so the module text itself is never
                // displayed.
                licenseList.AddLicenseInfo(LicenseItem.KiwiModule, TLanguage.GetString(TAC_LM.Platform_Option_KiwiModule), true,
                    ImageProvider.GetImageSource(SmallImage.MediaRouter));
            }

            // From here on every feature row is added unconditionally, carrying whatever value the
            // license holds.
            licenseList.AddLicenseInfo(LicenseItem.CameraAudio, TLanguage.GetString(TAC_LM.Platform_Option_CameraAudio), licenseInfo.CameraAudio,
                ImageProvider.GetImageSource(SmallImage.AudioDetection));

            licenseList.AddLicenseInfo(LicenseItem.ForensicSearch, TLanguage.GetString(TAC_LM.Platform_Option_ForensicSearch), licenseInfo.ForensicSearch,
                ImageProvider.GetImageSource(SmallImage.VideoSearch));

            licenseList.AddLicenseInfo(LicenseItem.EdgeRecording, TLanguage.GetString(TAC_LM.Platform_Option_EdgeRecording), licenseInfo.EdgeRecording,
                ImageProvider.GetImageSource(SmallImage.RecorderEdgeRecording));

            licenseList.AddLicenseInfo(LicenseItem.CameraBlocking, TLanguage.GetString(TAC_LM.Platform_Option_CameraBlocking), licenseInfo.CameraBlocking,
                ImageProvider.GetImageSource(SmallImage.CameraBlocked));

            licenseList.AddLicenseInfo(LicenseItem.HardwareAcceleration, string.Format(TLanguage.GetString(TAC_LM.Platform_Option_HardwareDecoderUsage)),
                licenseInfo.HardwareAcceleration, ImageProvider.GetImageSource(SmallImage.HardwareDecoder));

            licenseList.AddLicenseInfo(LicenseItem.RtspStreams, TLanguage.GetString(TAC_LM.Platform_Option_RtspStreams), licenseInfo.RtspStreams,
                ImageProvider.GetImageSource(SmallImage.VideoCamera));
            
            licenseList.AddLicenseInfo(LicenseItem.ArchiverEncryption, TLanguage.GetString(TAC_LM.Platform_Option_ArchiverEncryption), licenseInfo.ArchiverEncryption,
                ImageProvider.GetImageSource(SmallImage.Warning));

            licenseList.AddLicenseInfo(LicenseItem.NumberOfCameraIntegrityMonitors, TLanguage.GetString(TAC_LM.Platform_Option_NumberOfCameraIntegrityMonitors), licenseInfo.NumberOfCameraIntegrityMonitors,
                ImageProvider.GetImageSource(SmallImage.VideoDefect));

            licenseList.AddLicenseInfo(LicenseItem.NumberOfPrivacyProtectionStreams, TLanguage.GetString(TAC_LM.Platform_Option_PrivacyProtectionAndRedactionStreams),
                licenseInfo.NumberOfPrivacyProtectionStreams, ImageProvider.GetImageSource(SmallImage.MaskingMoving));


            // Rows are ordered by each option's Name. OrderBy is stable, so options with equal
            // names keep their insertion order. Custom entries added later by the base class come
            // after these rows.
            foreach (var licenseOption in licenseList.OrderBy(i => i.Name))
            {
                // Each Add triggers the base CollectionChanged handler. It recomputes whether any
                // option is supported and raises LicenseListChanged once per row.
                LicenseList.Add(licenseOption);
            }
        }
    }
}
