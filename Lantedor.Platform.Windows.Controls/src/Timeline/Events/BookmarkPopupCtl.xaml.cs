/*
 * A popup control that shows a bookmark's note with its event time as short local time. The
 * constructor sets up the visuals. Either Initialize overload converts the time and fills three
 * bound string properties: the note with the time in parentheses, the note alone, and the time
 * alone.
 */
namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using Lantedor.TimeZone;
    using Lantedor.Utils;
    using Lantedor.Workspace;
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    /// <summary>
    /// Interaction logic for BookmarkPopupCtl.xaml
    /// </summary>
    public partial class BookmarkPopupCtl
    {
        /// <summary>
        /// The three string dependency properties carry the popup's display text, so the XAML can
        /// bind to them.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(string), typeof(BookmarkPopupCtl));
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(BookmarkPopupCtl));
        public static readonly DependencyProperty TimestampProperty = DependencyProperty.Register(nameof(Timestamp), typeof(string), typeof(BookmarkPopupCtl));
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string Message { get => (string)GetValue(MessageProperty); set => SetValue(MessageProperty, value); }
        public string Timestamp { get => (string)GetValue(TimestampProperty); set => SetValue(TimestampProperty, value); }
        public BookmarkPopupCtl()
        {
            InitializeComponent();
            // In compact mode the image is hidden and the shape shown instead.
            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                m_image.Visibility = Visibility.Collapsed;
                m_shape.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Passes a null time zone, so conversion relies on the bookmark's camera when a time zone
        /// service exists.
        /// </summary>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, BookmarkEvent playbackEvent)
        {
            Initialize(workspace, playbackEvent.EventTime, playbackEvent.Notes, playbackEvent.Camera, null);
        }

        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, DateTime eventTime, string text, Guid cameraId, System.TimeZoneInfo timeZone)
        {
            // Starts as the raw event time. It stays unchanged when the service exists but there
            // is neither a time zone nor a camera id.
            DateTime localTime = eventTime;
            if ((object)workspace != null)
            {
                // The workspace is cast to the Lantedor.Workspace interface to reach its services;
                // if no time zone service is registered, the time stays as passed in.
                var timeZoneServices = ((Lantedor.Workspace.IWorkspace)workspace).Services.Get<ITimeZoneService>();
                if ((object)timeZoneServices != null)
                {
                    // An explicit time zone is used first; the camera id is used only when no zone
                    // is given.
                    if (timeZone is null)
                    {
                        //Only convert the time if we supply a camera GUID
                        if (cameraId != Guid.Empty)
                        {
                            localTime = timeZoneServices.ConvertTimeToLocal(eventTime, cameraId);
                        }
                    }
                    else
                    {
                        localTime = timeZoneServices.ConvertTimeToLocal(eventTime, timeZone);
                    }
                }
            }
            else
            {
                // With no workspace, the util converts using the given zone, which may be null.
                localTime = TimeZoneUtil.ToLocalTime(eventTime, timeZone);
            }

            var stringTime = DateTimeHelper.ToShortTimeStringEx(localTime, System.Globalization.CultureInfo.CurrentCulture);

            // For example, note "Door" and time "3:05 PM" give "Door (3:05 PM)".
            Value = text + " (" + stringTime + ")";
            Message = text;
            // Falls back to an empty string if the formatter returns null.
            Timestamp = stringTime ?? "";
        }
    }
}
