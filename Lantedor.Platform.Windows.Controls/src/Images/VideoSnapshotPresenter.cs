namespace Lantedor.Platform.Windows.Controls.Images
{
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Presents a video source from which the user takes a still snapshot: the view binds to the source, its browser
    /// and the snapshot state; a subclass supplies the source and fills <see cref="Snapshot"/>.
    /// </summary>
    public class VideoSnapshotPresenter : INotifyPropertyChanged, IDisposable
    {
        /// <summary>The view of the presenter; its DataContext is the presenter.</summary>
        protected readonly UserControl m_view;

        private object m_videoSourceBrowser;
        private Control m_videoSource;
        private bool m_isTakeSnapshotSupported;
        private bool m_canTakeSnapshot;
        private BitmapSource m_snapshot;

        public VideoSnapshotPresenter()
        {
            m_view = new UserControl { DataContext = this };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised by <see cref="OnTakeSnapshot"/> once <see cref="Snapshot"/> holds the new frame.</summary>
        public event EventHandler SnapshotTaken;

        public UserControl View
        {
            get { return m_view; }
        }

        /// <summary>The element that lets the user choose the video source (or names it).</summary>
        public object VideoSourceBrowser
        {
            get { return m_videoSourceBrowser; }
            set { m_videoSourceBrowser = value; OnPropertyChanged(nameof(VideoSourceBrowser)); }
        }

        /// <summary>The control that shows the live video.</summary>
        public Control VideoSource
        {
            get { return m_videoSource; }
            set { m_videoSource = value; OnPropertyChanged(nameof(VideoSource)); }
        }

        public bool IsTakeSnapshotSupported
        {
            get { return m_isTakeSnapshotSupported; }
            set { m_isTakeSnapshotSupported = value; OnPropertyChanged(nameof(IsTakeSnapshotSupported)); }
        }

        /// <summary>True when the source is ready to give a frame.</summary>
        public bool CanTakeSnapshot
        {
            get { return m_canTakeSnapshot; }
            set { m_canTakeSnapshot = value; OnPropertyChanged(nameof(CanTakeSnapshot)); }
        }

        /// <summary>The last frame taken, or null.</summary>
        public BitmapSource Snapshot
        {
            get { return m_snapshot; }
            set { m_snapshot = value; OnPropertyChanged(nameof(Snapshot)); }
        }

        /// <summary>Tells the listeners that <see cref="Snapshot"/> was taken.</summary>
        public virtual void OnTakeSnapshot()
        {
            SnapshotTaken?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
            VideoSource = null;
            m_view.DataContext = null;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
