/*
 * Shows an export's audit details in a WPF user control. Dependency properties hold the operator,
 * workstation, export time, encryption flag, description, metadata type and per-camera sequences,
 * so the XAML can bind to them. Initialize copies a metadata object into those properties; given
 * null, it only clears MetadataAvailable. Each source sequence becomes one SequenceInfo in a new
 * collection. A mouse-button handler copies the location of the SequenceInfo behind the clicked
 * element to the clipboard as "latitude,longitude" text.
 */
using Lantedor.Synergis.Common.Define;
using Lantedor.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Metadata
{
    /// <summary>
    /// Interaction logic for AuditMetadataView.xaml
    /// </summary>
    public partial class AuditMetadataView : UserControl
    {
        /// <summary>
        /// OperatorName
        /// </summary>
        public static readonly DependencyProperty OperatorNameProperty =
            DependencyProperty.Register("OperatorName", typeof(string), typeof(AuditMetadataView), new PropertyMetadata(null));

        /// <summary>
        /// WorkstationName
        /// </summary>
        public static readonly DependencyProperty WorkstationNameProperty =
            DependencyProperty.Register("WorkstationName", typeof(string), typeof(AuditMetadataView), new PropertyMetadata(null));

        /// <summary>
        /// Sequences
        /// </summary>
        public static readonly DependencyProperty SequencesProperty =
            DependencyProperty.Register("Sequences", typeof(ObservableCollection<SequenceInfo>), typeof(AuditMetadataView), new PropertyMetadata(null));

        /// <summary>
        /// Export time
        /// </summary>
        public static readonly DependencyProperty ExportTimeProperty =
            DependencyProperty.Register("ExportTime", typeof(string), typeof(AuditMetadataView), new PropertyMetadata(null));

        /// <summary>
        /// IsEncrypted
        /// </summary>
        public static readonly DependencyProperty IsEncryptedProperty =
            DependencyProperty.Register("IsEncrypted", typeof(bool), typeof(AuditMetadataView), new PropertyMetadata(false));

        /// <summary>
        /// Description
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(AuditMetadataView), new PropertyMetadata(null));

        /// <summary>
        /// MetadataType
        /// </summary>
        public static readonly DependencyProperty MetadataTypeProperty =
            DependencyProperty.Register("MetadataType", typeof(MetadataType), typeof(AuditMetadataView), new PropertyMetadata(MetadataType.None));

        /// <summary>
        /// MetadataAvailable
        /// </summary>
        public static readonly DependencyProperty MetadataAvailableProperty =
            DependencyProperty.Register("MetadataAvailable", typeof(bool), typeof(AuditMetadataView), new PropertyMetadata(false));

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// IsEncrypted
        /// </summary>
        public bool IsEncrypted
        {
            get { return (bool)GetValue(IsEncryptedProperty); }
            set { SetValue(IsEncryptedProperty, value); }
        }

        /// <summary>
        /// The exported time
        /// </summary>
        public string ExportTime
        {
            get { return (string)GetValue(ExportTimeProperty); }
            set { SetValue(ExportTimeProperty, value); }
        }

        /// <summary>
        /// List of sequence
        /// </summary>
        public ObservableCollection<SequenceInfo> Sequences
        {
            // Returns null until Initialize has run with non-null metadata, because the registered
            // default is null; code reading this before then must handle a missing collection.
            get { return (ObservableCollection<SequenceInfo>)GetValue(SequencesProperty); }
            set { SetValue(SequencesProperty, value); }
        }

        /// <summary>
        /// Operator name
        /// </summary>
        public string OperatorName
        {
            get { return (string)GetValue(OperatorNameProperty); }
            set { SetValue(OperatorNameProperty, value); }
        }

        /// <summary>
        /// Workstation name
        /// </summary>
        public string WorkstationName
        {
            get { return (string)GetValue(WorkstationNameProperty); }
            set { SetValue(WorkstationNameProperty, value); }
        }

        /// <summary>
        /// MetadataType
        /// </summary>
        public MetadataType MetadataType
        {
            get { return (MetadataType)GetValue(MetadataTypeProperty); }
            set { SetValue(MetadataTypeProperty, value); }
        }

        /// <summary>
        /// MetadataAvailable
        /// </summary>
        public bool MetadataAvailable
        {
            get { return (bool)GetValue(MetadataAvailableProperty); }
            set { SetValue(MetadataAvailableProperty, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AuditMetadataView()
        {
            // InitializeComponent builds the XAML-defined element tree. Every dependency property
            // starts at its registered default (null, false or MetadataType.None) until Initialize
            // assigns values.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the data
        /// </summary>
        /// <param name="metadata">The audit metadata.</param>
        public void Initialize(G64xAuditMetadata metadata)
        {
            // A null argument only sets MetadataAvailable to false. OperatorName, Sequences and
            // the other properties keep whatever an earlier call assigned, so MetadataAvailable is
            // what tells current data apart from leftover values.
            if (metadata == null)
            {
                MetadataAvailable = false;
                return;
            }
            // The flag is set to true before the other properties are copied. The rest of the
            // method assigns each value straight from the metadata object, with no conversion or
            // validation.
            MetadataAvailable = true;
            OperatorName = metadata.OperatorName;
            WorkstationName = metadata.WorkstationName;
            ExportTime = metadata.ExportTime;
            IsEncrypted = metadata.Encryption;
            Description = metadata.Description;
            MetadataType = metadata.MetadataType;
            // A new instance replaces any previous collection instead of clearing it. Assigning it
            // through the dependency property changes the property value, so bindings re-read
            // Sequences and get the new list.
            Sequences = new ObservableCollection<SequenceInfo>();
            foreach (var sequence in metadata.Sequences)
            {
                // Each source sequence adds one SequenceInfo, keeping the source order. For three
                // recorded sequences, the collection ends with three entries in the same
                // positions.
                Sequences.Add(new SequenceInfo(sequence.CameraName, sequence.StartTime, sequence.EndTime, sequence.CameraLocation));
            }
        }

        /// <summary>
        /// Does nothing unless the sender is a FrameworkElement whose DataContext is a
        /// SequenceInfo, so clicks from any other element or data context are ignored.
        /// </summary>
        private void OnCopyToClipboardClicked(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                if (element.DataContext is SequenceInfo sequenceInfo)
                {
                    // For latitude 45.5 and longitude -73.6, the text is "45.5,-73.6".
                    // Interpolation formats numeric values with the current culture, so where that
                    // culture's decimal separator is a comma, the separator between the two values
                    // can't be told apart from the decimal marks.
                    string data = $"{sequenceInfo.CameraLocation.Latitude},{sequenceInfo.CameraLocation.Longitude}";
                    try
                    {
                        // The true argument keeps the text on the clipboard after the application
                        // exits. If the clipboard can't be opened, a COMException is raised; it is
                        // caught below and the copy is dropped without notice.
                        Clipboard.SetDataObject(data, true);
                    }
                    catch (COMException)
                    {
                        // Eat the exception to avoid Sentinel crashing
                    }
                }
            }
        }
    }
}
