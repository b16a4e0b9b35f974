using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Media.Common.Hardware;
using Lantedor.Platform.Common;
using Lantedor.Platform.Interfaces.Video;
using Lantedor.Sentinel.Common.Interfaces.Video;
using Lantedor.Sentinel.Common.Video;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.User;
using Lantedor.Synergis.Common.Interfaces.Video;
using Lantedor.VideoSurveillance.Interfaces.Controls;
using Lantedor.VideoSurveillance.Interfaces.Contents;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// The encryption events of IVideoService are declared with EventHandler&lt;T&gt;, not with
    /// these delegates, so a subscriber bound to either form must use the matching argument type.
    /// </summary>
    public delegate void EncryptionStartedEventHandler(object sender, EncryptionStartedEventArgs e);
    /// <summary>
    /// Decryption counterpart of EncryptionStartedEventHandler, declared with the same argument
    /// pattern.
    /// </summary>
    public delegate void DecryptionStartedEventHandler(object sender, DecryptionStartedEventArgs e);
    /// <summary>
    /// Matches the argument type of IVideoService.EncryptionCompleted. Check the status it reports
    /// before using the output file.
    /// </summary>
    public delegate void EncryptionCompletedEventHandler(object sender, EncryptionCompletedEventArgs e);
    /// <summary>
    /// Matches the argument type of IVideoService.DecryptionCompleted.
    /// </summary>
    public delegate void DecryptionCompletedEventHandler(object sender, DecryptionCompletedEventArgs e);

    /// <summary>
    /// Operations related to the general running of the media player
    /// </summary>
    public interface IVideoService : IService, IWorkspaceExtension
    {
        /// <summary>
        /// Controller of all analog monitors.
        /// </summary>
        IAnalogMonitorController AnalogMonitorController { get; }

        /// <summary>
        /// Indicates whether user sequences are supported.
        /// </summary>
        bool AreUserSequencesSupported { get; }

        /// <summary>
        /// Toggle AutoSeek when searching for motion. By default, AutoSeek is ON.
        /// </summary>
        bool AutoSeek { get; set; }

        /// <summary>
        /// Indicates whether statistics should be displayed.
        /// </summary>
        bool DisplayStatistics { get; set; }

        /// <summary>
        /// Indicates whether one-time benchmark testing must be done: If false, default to use quick sync setting
        /// </summary>
        bool IsBenchmarkTestRequired { get; }

        /// <summary>
        /// Indicates whether decryption is in progress
        /// </summary>
        bool IsDecrypting { get; }

        /// <summary>
        /// Indicates whether encryption is in progress
        /// </summary>
        bool IsEncrypting { get; }

        /// <summary>
        /// Shows whether the AllowUserToGrantOthersPermission is enabled.
        /// </summary>
        bool IsGrantingVideoPermissionAvailable { get; }

        /// <summary>
        /// Determine whether we are using hardware acceleration
        /// </summary>
        bool IsHardwareAccelerationEnabled { get; }

        /// <summary>
        /// Determine whether hardware acceleration is supported
        /// </summary>
        bool IsHardwareAccelerationSupported { get; }

        /// <summary>
        /// Check if NVDriver is outdated
        /// </summary>
        bool IsNvidiaDriverOutdated { get; }

        /// <summary>
        /// Check if QuickSync driver is outdated. If it's not using quick sync, false is return
        /// </summary>
        bool IsQuickSyncDriverOutdated { get; }

        /// <summary>
        /// Indicates whether the service supports video cache. Except for Linux, cache is always available
        /// </summary>
        bool? IsVideoCacheAvailable { get; }

        /// <summary>
        /// Returns whether live caching is enabled on the client.
        /// </summary>
        bool LiveCachingEnabled { get; }

        /// <summary>
        /// Blocks a video file.
        /// </summary>
		void BlockVideo(List<Guid> cameras, DateTime startTime, DateTime endTime, TimeSpan duration);

        /// <summary>
        /// Blocks a video file.
        /// </summary>
        void BlockVideo(List<Guid> cameras, DateTime startTime, DateTime endTime, TimeSpan duration, int blockingLevel);

        /// <summary>
        /// Creates a granting sequence item for the specified content.
        /// </summary>
        IVideoContentSequence BuildGrantingSequenceItem(IContent content, BitmapSource thumbnail);

        /// <summary>
        /// Creates a user sequence view
        /// </summary>
        IUserSequencesView BuildUserSequencesView();

        /// <summary>
        /// Creates a video infos control.
        /// </summary>
        /// <returns>A new video infos control.</returns>
        IVideoInfosCtl BuildVideoInfosControl();

        /// <summary>
        /// Creates a video viewer.
        /// </summary>
        /// <returns></returns>
        IVideoViewer BuildVideoViewer();

        /// <summary>
        /// Cancels a set of decryptions.
        /// </summary>
        /// <param name="indexes">Decryption indexes.</param>
        void CancelDecryptions(IList<int> indexes);

        /// <summary>
        /// Cancels a set of encryptions.
        /// </summary>
        /// <param name="indexes">Encryption indexes.</param>
        void CancelEncryptions(IList<int> indexes);

        /// <summary>
        /// Converts a watermarking origin to a string.
        /// </summary>
        string ConvertWatermarkingOriginToString(List<(Guid, byte[])> watermarkingOrigin);

        /// <summary>
        /// Instantiates a IVideoMotion to raise the video motion search dialog box.
        /// </summary>
        /// <returns>A new video motion instance.</returns>
        IVideoMotion CreateVideoMotionInstance();

        /// <summary>
        /// Decrypts a set of files. User will be asked for the password
        /// </summary>
        void Decrypt(IList<string> filePaths);

        /// <summary>
        /// Decrypts a set of files.
        /// </summary>
        void Decrypt(IList<string> filePaths, string encryptionKey);

        /// <summary>
        /// Encrypts a set of files.
        /// </summary>
        void Encrypt(IList<string> filePaths);

        /// <summary>
        /// Encrypts a set of file.
        /// </summary>
        void Encrypt(IList<string> filePaths, string encryptionKey);

        /// <summary>
        /// Produce error messages for encryption and decryption.
        /// </summary>
        string GetErrorString(VideoEncryptionStatus status);

        /// <summary>
        /// Get a list of registered IP camera guid.
        /// </summary>
        /// <returns>A list of IP camera guid.</returns>
        List<Guid> GetRegistredCameraList();

        /// <summary>
        /// Get user blocking security level
        /// </summary>
        byte GetUserBlockingSecurityLevel(Guid camera);

        /// <summary>
        /// Gets a video preview control.
        /// </summary>
        IEntityPreviewControl GetPreviewControl();

        /// <summary>
        /// Indicate if one-time benchmark testing results are available
        /// </summary>
        bool IsBenchmarkDataAvailable();

        /// <summary>
        /// Indicates whether the given file is encrypted.
        /// </summary>
        /// <param name="filePath">Path of the file.</param>
        /// <returns>True if file is encrypted; otherwise, false.</returns>
        bool IsEncrypted(string filePath);

        /// <summary>
        /// Registers a camera.
        /// </summary>
        /// <param name="cameraGuid">Camera ID.</param>
        void RegisterCamera(Guid cameraGuid);

        /// <summary>
        /// Saves the current user's IUserSequence object into the database.
        /// </summary>
        /// <param name="userSequences">The list of user sequences</param>
        /// <param name="append">Defines whether this is a new user sequence, with new data, or whether
        /// simply appending extra user sequences to existing ones.</param>
        void SaveUserSequences(IEnumerable<KeyValuePair<string, IEnumerable<ISequenceChild>>> userSequences, bool append);
        
        /// <summary>
        /// Shows the UI for realtime video processing benchmark testing
        /// </summary>
        void ShowBenchmarkTestPopup();

        /// <summary>
        /// Shows the "Grant video permissions" dialog box
        /// </summary>
        void ShowGrantVideoPermissionDlg();

        /// <summary>
        /// Shows the "Grant video permissions" dialog box
        /// </summary>
        void ShowGrantVideoPermissionDlg(IList<IVideoContentSequence> sequences);

        /// <summary>
        /// Shows the "RetrieveCloudArchives" dialog box
        /// </summary>
        void ShowRetrieveCloudArchivesDlg(Guid camera, List<KeyValuePair<DateTime, DateTime>> longTermStoredTimes);

        /// <summary>
        /// Shows the specified camera live.
        /// </summary>
        void ShowLiveCamera(Guid cameraGuid);

        /// <summary>
        /// Shows the specified camera live and return the windows
        /// </summary>
        Window ShowLiveCameraAndReturnWindow(Guid cameraGuid);

        /// <summary>
        /// Shows the decryption dialog.
        /// </summary>
        void ShowVault();

        /// <summary>
        /// Shows a decryption dialog with the specified file.
        /// </summary>
        /// <param name="filename">File to decrypt.</param>
        void ShowVault(string filename);

        /// <summary>
        /// Runs the benchmark test
        /// </summary>
        Task<BenchmarkResultInfo> RunBenchmarkTest();

        /// <summary>
        /// Unblocks a video file.
        /// </summary>
		void UnblockVideo(List<Guid> cameras, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Removes a camera that was registered previously.
        /// </summary>
        /// <param name="cameraGuid">Camera ID.</param>
        void UnregisterCamera(Guid cameraGuid);

        /// <summary>
        /// Clear out all videos in video cache.
        /// </summary>
        void ClearVideoCache();

        /// <summary>
        /// Updates hardware acceleration setup.
        /// </summary>
        void UpdateHardwareAccelerationSupport();

        /// <summary>
        /// Prompt user to input password. The method returns null if the user cancels the password.
        /// </summary>
        SecureString GetPassword(IList<string> filePaths);

        /// <summary>
        /// Provides an event when the benchamrk test in order to print the progress percentage.
        /// </summary>
        event EventHandler<int> BenchmarkTestProgressChanged;
        
        /// <summary>
        /// Invoked when a video file was decrypted.
        /// </summary>
        event EventHandler<DecryptionCompletedEventArgs> DecryptionCompleted;
        
        /// <summary>
        /// Invoked when a decryption progress notification is received.
        /// </summary>
        event EventHandler<DecryptionStartedEventArgs> DecryptionStarted;

        /// <summary>
        /// Invoked when a decryption statistic is received
        /// </summary>
        event EventHandler<DecryptionStatisticsReceivedEventArgs> DecryptionStatisticsReceived;

        /// <summary>
        /// Invoked when a video file was encrypted.
        /// </summary>
        event EventHandler<EncryptionCompletedEventArgs> EncryptionCompleted;
        
        /// <summary>
        /// Invoked when a encryption progress notification is received.
        /// </summary>
        event EventHandler<EncryptionStartedEventArgs> EncryptionStarted;

        /// <summary>
        /// Invoked when a encryption statistic is received
        /// </summary>
        event EventHandler<EncryptionStatisticsReceivedEventArgs> EncryptionStatisticsReceived;
    }
}
