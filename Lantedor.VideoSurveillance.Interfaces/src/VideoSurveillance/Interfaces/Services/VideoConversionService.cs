using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Interfaces.Convert;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Declared beside the conversion service. IVideoExportService raises its conversion events
    /// with these delegates, while IVideoConversionService uses EventHandler&lt;T&gt; with the same
    /// argument types.
    /// </summary>
    public delegate void ConversionStartedEventHandler(object sender, ConversionStartedEventArgs e);
    /// <summary>
    /// Carries conversion progress notifications for the export service's conversion events.
    /// </summary>
    public delegate void ConversionStatisticsReceivedEventHandler(object sender, ConversionStatisticsReceivedEventArgs e);
    /// <summary>
    /// Raised once per converted file through the export service.
    /// </summary>
    public delegate void ConversionCompletedEventHandler(object sender, ConversionCompletedEventArgs e);

    /// <summary>
    /// Represents a service which converts video format.
    /// </summary>
    public interface IVideoConversionService : IService, IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Read-only view of the conversion queue. Change it through Convert, CancelConversions and
        /// ClearConversions.
        /// </summary>
        ReadOnlyObservableCollection<IVideoFileConversion> FileConversions { get; }

        /// <summary>
        /// The conversion process has started.
        /// </summary>
        event EventHandler ConversionsStarted;

        /// <summary>
        /// The conversion process has finished.
        /// </summary>
        event EventHandler ConversionsCompleted;

        /// <summary>
        /// A conversion has started.
        /// </summary>
        event EventHandler<ConversionStartedEventArgs> ConversionStarted;

        /// <summary>
        /// Some conversion statistics are available.
        /// </summary>
        event EventHandler<ConversionStatisticsReceivedEventArgs> ConversionStatisticsReceived;

        /// <summary>
        /// A conversion has completed.
        /// </summary>
        event EventHandler<ConversionCompletedEventArgs> ConversionCompleted;

        /// <summary>
        /// Indicates the state of one or more conversion has changed.
        /// </summary>
        event EventHandler<VideoFilesConversionStateChangedEventArgs> ConversionStateChanged;

        /// <summary>
        /// Indicates if there is an ongoing conversion.
        /// </summary>
        bool IsConverting { get; }

        /// <summary>
        /// Starts conversion process.
        /// </summary>
        void Convert(IList<IVideoFileConversion> fileConversions);

        /// <summary>
        /// Stops conversion process for the supplied file conversions
        /// </summary>
        void CancelConversions(IList<IVideoFileConversion> fileConversions);

        /// <summary>
        /// Stops conversion process for all file conversions
        /// </summary>
        void CancelAllConversions();

        /// <summary>
        /// Cancel only ongoing file conversion
        /// </summary>
        void CancelOngoingConversion();

        /// <summary>
        /// Clears all conversions from the model.
        /// </summary>
        void ClearConversions();
        
        /// <summary>
        /// Clears the supplied file conversions from the model
        /// </summary>
        void ClearConversions(IList<IVideoFileConversion> fileConversions);
    }
}
