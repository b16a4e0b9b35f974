/*
 * Provides a settings window for a single device, plus a base window that edits either one device
 * or a batch of them. Assigning Device or Devices calls RefreshData, which copies values into
 * dependency properties while IsLoading is set. Later edits to Description, DeviceName or
 * LogicalId go through OnPropertyValueChanged and OnValueChanged and raise HasChanges. SaveData
 * writes the edited values back: name, description and logical id for a single Device, which wins
 * when both are set, or only a changed shared description for Devices. The OK handler only sets
 * DialogResult, so the caller decides when to call SaveData.
 */
using System;
using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceSettingsDlg.xaml
    /// </summary>
    public partial class DeviceSettingsDlg : DeviceWorkspaceWindow
    {
        public DeviceSettingsDlg(IWorkspace workspace)
            : base(workspace)
        {
            InitializeComponent();
            // Queued at Input priority, which is below Loaded and Render. Focus and selection are
            // therefore applied after the window has been laid out, rather than in the constructor
            // where the text box is not yet shown.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
            {
                txtName.Focus();
                txtName.SelectAll();
            }));
        }
    }

    /// <summary>
    /// Base window that edits either one device through Device or several through Devices.
    /// </summary>
    public class DeviceWorkspaceWindow : WorkspaceWindow
    {
        private IBODevice m_device;
        private IBODevice[] m_devices;

        /// <summary>
        /// Shared description of Devices as loaded, or empty when they differ. SaveData writes
        /// Description to the batch only when it no longer matches this value.
        /// </summary>
        private string m_originalDescription;

        /// <summary>
        /// True while RefreshData fills the properties, so those writes don't count as user
        /// changes.
        /// </summary>
        protected bool IsLoading { get; set; }

        #region Dependency properties
        /// <summary>
        /// Description, DeviceName and LogicalId share OnPropertyValueChanged, which marks
        /// HasChanges.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(DeviceWorkspaceWindow), new PropertyMetadata(string.Empty, OnPropertyValueChanged));
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register(nameof(DeviceName), typeof(string), typeof(DeviceWorkspaceWindow), new PropertyMetadata(string.Empty, OnPropertyValueChanged));
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public static readonly DependencyProperty ObfuscateEntityNamesProperty =
            DependencyProperty.Register(nameof(ObfuscateEntityNames), typeof(bool), typeof(DeviceWorkspaceWindow));
        public bool ObfuscateEntityNames
        {
            get { return (bool)GetValue(ObfuscateEntityNamesProperty); }
            set { SetValue(ObfuscateEntityNamesProperty, value); }
        }

        public static readonly DependencyProperty DevicesSelectedCountProperty =
            DependencyProperty.Register(nameof(DevicesSelectedCount), typeof(int), typeof(DeviceWorkspaceWindow), new PropertyMetadata(0));
        public int DevicesSelectedCount
        {
            get { return (int)GetValue(DevicesSelectedCountProperty); }
            set { SetValue(DevicesSelectedCountProperty, value); }
        }

        public static readonly DependencyProperty HasChangesProperty =
            DependencyProperty.Register(nameof(HasChanges), typeof(bool), typeof(DeviceWorkspaceWindow), new PropertyMetadata(false));
        public bool HasChanges
        {
            get { return (bool)GetValue(HasChangesProperty); }
            set { SetValue(HasChangesProperty, value); }
        }

        public static readonly DependencyProperty IsFederatedProperty =
            DependencyProperty.Register(nameof(IsFederated), typeof(bool), typeof(DeviceWorkspaceWindow), new PropertyMetadata(false));
        public bool IsFederated
        {
            get { return (bool)GetValue(IsFederatedProperty); }
            set { SetValue(IsFederatedProperty, value); }
        }

        /// <summary>
        /// Defaults to 1. RefreshData sets it to null when several devices are edited, since they
        /// share no single logical id.
        /// </summary>
        public static readonly DependencyProperty LogicalIdProperty =
            DependencyProperty.Register(nameof(LogicalId), typeof(int?), typeof(DeviceWorkspaceWindow), new PropertyMetadata((int?)1, OnPropertyValueChanged));
        public int? LogicalId
        {
            get { return (int?)GetValue(LogicalIdProperty); }
            set { SetValue(LogicalIdProperty, value); }
        }
        #endregion

        /// <summary>
        /// Setting the device reloads every property from it.
        /// </summary>
        public virtual IBODevice Device
        {
            get { return m_device; }
            set
            {
                m_device = value;
                RefreshData();
            }
        }

        /// <summary>
        /// Setting the list reloads the properties. It must hold at least one device, because
        /// RefreshData calls First on it.
        /// </summary>
        public virtual IBODevice[] Devices
        {
            get { return m_devices; }
            set
            {
                m_devices = value;
                RefreshData();
            }
        }

        public DeviceWorkspaceWindow()
        {
        }

        public DeviceWorkspaceWindow(IWorkspace workspace)
        {
            Initialize(workspace);
        }

        public virtual void SaveData()
        {
            if (Device != null)
            {
                try
                {
                    // Assigning the logical id can throw DirectoryProxyException. The catch looks
                    // up the entity whose Guid the error carries and puts its name and the
                    // requested id in the message; an unknown entity leaves the name empty.
                    Device.LogicalID = LogicalId;
                }
                catch (DirectoryProxyException dpe)
                {
                    var cameraName = "";
                    var logicalIdOwner = Proxy.EntityManager.GetEntity<IBOEntity>(dpe.Error.GuidParam);
                    if (logicalIdOwner != null)
                    {
                        cameraName = logicalIdOwner.Name;
                    }

                    var msg = string.Format(TLanguage.GetString(6769), LogicalId, cameraName);
                    EmoMessageBox.Show(msg, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
                }

                // Description and name are still written after a logical-id failure, so only the
                // id stays unchanged.
                Device.Description = Description;
                Device.Name = DeviceName;

                return;
            }

            // For a batch only the description is applied, and only when it differs from the
            // loaded common value. For example, loaded descriptions "A" and "B" give an empty
            // original, so typing "C" writes "C" to every device, while leaving the field empty
            // writes nothing.
            if (Devices != null && Description != m_originalDescription)
                Array.ForEach(Devices, device => device.Description = Description);
        }


        /// <summary>
        /// Forwards to the instance's virtual OnValueChanged so derived windows can react to edits.
        /// </summary>
        protected static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DeviceWorkspaceWindow dnd)
                dnd.OnValueChanged();
        }

        protected virtual void OnValueChanged()
        {
            // Changes made during RefreshData are ignored; nothing here ever resets HasChanges to
            // false.
            if (!IsLoading)
                HasChanges = true;
        }


        protected void OnButtonCloseClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }


        protected void OnButtonOkClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        protected virtual void RefreshData()
        {
            // Saves the earlier flag and restores it at the end, so a caller that is already
            // loading stays in loading mode after a nested refresh.
            var isLoading = IsLoading;
            IsLoading = true;

            // Reads Proxy before any other step, so Proxy must be available even when neither
            // Device nor Devices is set.
            ObfuscateEntityNames = Proxy.ObfuscateEntityNames;
            if (Device != null)
            {
                LogicalId = Device.LogicalID;
                DeviceName = Device.Name;
                Description = Device.Description;
                IsFederated = Device.IsFederated;
                DevicesSelectedCount = 1;
            }
            else if (Devices != null)
            {
                // Several devices share no logical id or name, so both are cleared.
                LogicalId = null;
                DeviceName = string.Empty;

                var description = Devices.First().Description;
                // Keeps the first description only if every other device has the same one. For
                // example, "Lobby","Lobby" gives "Lobby", and "Lobby","Door" gives an empty
                // string.
                Description = Devices.Skip(1).Any(device => device.Description != description) ? string.Empty : description;
                m_originalDescription = Description;

                var areFederated = Devices.Take(1).First().IsFederated;
                // True only when all devices are federated. For example, true,true,false fails the
                // All check, and false,false passes it but is ANDed with false.
                IsFederated = Devices.Skip(1).All(device => device.IsFederated == areFederated) && areFederated;
                // Records the batch size; a single Device sets 1 above.
                DevicesSelectedCount = Devices.Count();
            }

            IsLoading = isLoading;
        }
    }
}
