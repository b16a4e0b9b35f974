/*
 * Code-behind for a WPF dialog that edits a Mercury interface's configuration. Each public
 * property reads and writes straight through to the embedded m_interfaceConfigurationCtl control,
 * so the dialog keeps no configuration values of its own. Values set before the dialog is shown
 * seed the form, and the same properties return the edited values afterwards. OK runs the
 * control's checks in a fixed order and closes with DialogResult true only if none rejects; Cancel
 * closes with DialogResult false and no checks.
 */
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config.Enumerations;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;

namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
{
    /// <summary>
    /// Interaction logic for InterfaceConfigurationDlg.xaml
    /// </summary>
    public partial class InterfaceConfigurationDlg : Windows.Controls.CustomWindow.CustomWindow
    {
        /// <summary>
        /// Read-only: the set of child interfaces comes from the control and cannot be replaced
        /// through the dialog.
        /// </summary>
        public IEnumerable<MercuryInterfaceCtl.InterfaceItem> AllChildInterfaces
        {
            get
            {
                return m_interfaceConfigurationCtl.AllInterfaces;
            }
        }

        public int DoorLockCount
        {
            get
            {
                return m_interfaceConfigurationCtl.DoorLockCount;
            }

            set
            {
                m_interfaceConfigurationCtl.DoorLockCount = value;
            }
        }

        public int DoorNumberLowRange
        {
            get
            {
                return m_interfaceConfigurationCtl.DoorNumberLowRange;
            }

            set
            {
                m_interfaceConfigurationCtl.DoorNumberLowRange = value;
            }
        }

        public int DoorLockNumber
        {
            get
            {
                return m_interfaceConfigurationCtl.DoorLockNumber;
            }

            set
            {
                m_interfaceConfigurationCtl.DoorLockNumber = value;
            }
        }

        public int Router
        {
            get
            {
                return m_interfaceConfigurationCtl.Router;
            }

            set
            {
                m_interfaceConfigurationCtl.Router = value;
            }
        }

        public int Address
        {
            get
            {
                return m_interfaceConfigurationCtl.Address;
            }

            set
            {
                m_interfaceConfigurationCtl.Address = value;
            }
        }

        public IPAddress IPAddress
        {
            get
            {
                return m_interfaceConfigurationCtl.IPAddress;
            }

            set
            {
                m_interfaceConfigurationCtl.IPAddress = value;
            }
        }

        public string InterfaceName
        {
            get
            {
                return m_interfaceConfigurationCtl.InterfaceName;
            }

            set
            {
                m_interfaceConfigurationCtl.InterfaceName = value;
            }
        }

        public bool IsCreationMode
        {
            get
            {
                return m_interfaceConfigurationCtl.IsCreationMode;
            }

            set
            {
                m_interfaceConfigurationCtl.IsCreationMode = value;
            }
        }

        /// <summary>
        /// Seeded once by the constructor, but it can still be changed through this setter
        /// afterwards.
        /// </summary>
        public bool IsModifiedThroughBusWindow
        {
            get
            {
                return m_interfaceConfigurationCtl.IsModifiedThroughBusWindow;
            }

            set
            {
                m_interfaceConfigurationCtl.IsModifiedThroughBusWindow = value;
            }
        }

        public AccessControlInterfaceType ParentInterfaceType
        {
            get
            {
                return m_interfaceConfigurationCtl.ParentInterfaceType;
            }

            set
            {
                m_interfaceConfigurationCtl.ParentInterfaceType = value;
            }
        }

        public MercuryPort SelectedPort
        {
            get
            {
                return m_interfaceConfigurationCtl.SelectedPort;
            }

            set
            {
                m_interfaceConfigurationCtl.SelectedPort = value;
            }
        }

        public AccessControlInterfaceType SelectedModel
        {
            get
            {
                return m_interfaceConfigurationCtl.SelectedModel;
            }

            set
            {
                m_interfaceConfigurationCtl.SelectedModel = value;
            }
        }

        public PowerInputMeaning PowerInputMeaning
        {
            get
            {
                return m_interfaceConfigurationCtl.PowerInputMeaning;
            }

            set
            {
                m_interfaceConfigurationCtl.PowerInputMeaning = value;
            }
        }

        public bool HasPowerInput
        {
            get
            {
                return m_interfaceConfigurationCtl.HasPowerInput;
            }
            set
            {
                m_interfaceConfigurationCtl.HasPowerInput = value;
            }
        }

        public Guid AccessControlUnitGuid
        {
            get
            {
                return m_interfaceConfigurationCtl.AccessControlUnitGuid;
            }
            set
            {
                m_interfaceConfigurationCtl.AccessControlUnitGuid = value;
            }
        }

        /// <summary>
        /// Also seeded by the constructor; any later set replaces the workspace the control uses.
        /// </summary>
        public IWorkspace Workspace
        {
            get
            {
                return m_interfaceConfigurationCtl.Workspace;
            }

            set
            {
                m_interfaceConfigurationCtl.Workspace = value;
            }
        }

        public InterfaceConfigurationDlg(IWorkspace workspace, bool isModifiedThroughBusWindow)
        {
            // InitializeComponent has to run first, because the property sets that follow all
            // write through m_interfaceConfigurationCtl.
            InitializeComponent();
            IsModifiedThroughBusWindow = isModifiedThroughBusWindow;
            // The application's main window becomes the owner, so the dialog stays in front of it.
            Owner = Application.Current.MainWindow;
            Workspace = workspace;
        }

        /// <summary>
        /// Cancel skips validation entirely; DialogResult false tells the code that opened the
        /// dialog that nothing was accepted.
        /// </summary>
        void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // If any check rejects, the dialog stays open with its current values so the user can
            // correct them.
            if (Validate())
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Runs the control's three checks in order and stops at the first rejection, so a later
        /// check runs only after the earlier ones pass. The door-number check rejects when it
        /// returns true, while the address/port check and the door-lock uniqueness check reject
        /// when they return false.
        /// </summary>
        bool Validate()
        {
            if (m_interfaceConfigurationCtl.ValidateDoorNumber170IsInRange())
            {
                return false;
            }
            if (!m_interfaceConfigurationCtl.ValidateInterfaceAddressPortIfAlreadyExists())
            {
                return false;
            }
            if (!m_interfaceConfigurationCtl.ValidateDoorLockNumberIsUnique())
            {
                return false;
            }

            return true;
        }
    }
}
