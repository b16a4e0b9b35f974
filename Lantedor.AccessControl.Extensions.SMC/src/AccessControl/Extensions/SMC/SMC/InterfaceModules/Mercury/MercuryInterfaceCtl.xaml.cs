/*
 * Backs a WPF editor for one Mercury bus interface module and the child modules listed under it.
 * The constructor loads the unit, keeps the bus models the unit's firmware supports, picks the
 * first one and then calls LoadConfig, which fills the bus fields, baud rate rows and child items
 * from a stored entity. The add, edit and remove commands change the child list through
 * InterfaceConfigurationDlg, and removed children that were saved move to a separate deleted list.
 * Validate runs a fixed chain of checks that each show a warning and stop at the first failure.
 * Configuration turns the current state, deleted children included, into an
 * InterfaceModuleConfiguration tree, and because changing SelectedModel clears the child list, the
 * model must be settled before children are loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.AccessControl.Interfaces.UnitDiscovery;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule;
using Lantedor.Synergis.Common.XmlBusinessObjects.Unit;
using Lantedor.Windows.Controls;
using Lantedor.Platform.Common.Core.Converters;

using EmoMessageBox = Lantedor.Windows.Controls.EmoMessageBox;
using EmoMessageBoxImage = Lantedor.Windows.Controls.EmoMessageBoxImage;


namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
{
    /// <summary>
    /// Interaction logic for MercuryInterfaceCtl.xaml
    /// </summary>
    public partial class MercuryInterfaceCtl
    {
        /// <summary>
        /// Supplies the entity manager, the privilege checks and the proxy that every entity lookup
        /// in this control goes through.
        /// </summary>
        private readonly IWorkspace m_workspace;
        /// <summary>
        /// Set only by GetUnitVersion. The constructor calls that before filtering models, so the
        /// filter sees the version or null.
        /// </summary>
        private Version m_unitVersion;
        /// <summary>
        /// Starts as the GUID passed to the constructor, and LoadConfig may replace it. Privilege
        /// checks, channel lookups and the unit GUID given to new live child items all read this
        /// field.
        /// </summary>
        private Guid m_accessControlUnitGuid;
        /// <summary>
        /// Loaded once in the constructor from the GUID passed in. Only CreateFriendlyName reads
        /// it, for the IP address in MR51e names.
        /// </summary>
        private IBOAccessControlUnit m_boUnit;

        /// <summary>
        /// OnSelectedModelChanged sets this to whether the selected model has any ports. It
        /// defaults to false until a model is chosen.
        /// </summary>
        public static readonly DependencyProperty AllowChildInterfacesProperty =
            DependencyProperty.Register("AllowChildInterfaces", typeof(bool), typeof(MercuryInterfaceCtl));

        /// <summary>
        /// The bus channel ID. LoadConfig first sets it to the smallest free channel, a stored bus
        /// then overwrites it, and ValidateChannelIfAlreadyExists compares it with the other buses
        /// on the unit.
        /// </summary>
        public static readonly DependencyProperty ChannelProperty =
            DependencyProperty.Register("Channel", typeof(int), typeof(MercuryInterfaceCtl));

        /// <summary>
        /// Defaults to IPAddress.Any. Configuration saves it with Port through SetIPAddress, and
        /// the bus IP check compares it with Equals, which compares address values rather than
        /// references.
        /// </summary>
        public static readonly DependencyProperty IpAddressProperty =
            DependencyProperty.Register("IpAddress", typeof(IPAddress), typeof(MercuryInterfaceCtl),
                new PropertyMetadata(IPAddress.Any));

        //----------------------------------------------------------------------------------
        public static readonly DependencyProperty IsCreationModeProperty =
            DependencyProperty.Register("IsCreationMode", typeof(bool), typeof(MercuryInterfaceCtl),
                new PropertyMetadata(true));

        /// <summary>
        /// The name of the bus itself. LoadConfig loads it from the entity, and Configuration
        /// copies it to the top-level configuration.
        /// </summary>
        public static readonly DependencyProperty InterfaceNameProperty =
            DependencyProperty.Register("InterfaceName", typeof(string), typeof(MercuryInterfaceCtl),
                new PropertyMetadata(string.Empty));
        /// <summary>
        /// The editable child items shown in the list. OnSelectedModelChanged clears it, and every
        /// validator reads only this list, never the deleted one.
        /// </summary>
        private readonly ObservableCollection<InterfaceItem> m_interfaces = new ObservableCollection<InterfaceItem>();
        /// <summary>
        /// Holds saved children that the user removed or that storage already flags as ToBeDeleted.
        /// They are kept only so Configuration can send them with their flag.
        /// </summary>
        private readonly ObservableCollection<InterfaceItem> m_deletedInterfaces = new ObservableCollection<InterfaceItem>();
        /// <summary>
        /// Defaults to Mercury. LoadConfig replaces it with the type of the topmost loadable
        /// ancestor, and it is used only to turn stored child port numbers back into MercuryPort
        /// values.
        /// </summary>
        private AccessControlInterfaceType m_upstreamInterfaceType = AccessControlInterfaceType.Mercury;

        /// <summary>
        /// Deleted items come after the live ones, so that Configuration still sends them with
        /// their ToBeDeleted flag.
        /// </summary>
        private IEnumerable<InterfaceItem> allInterfaces
        {
            get
            {
                // A new list is built on every read, so Configuration enumerates a snapshot rather
                // than the two observable collections themselves.
                var allInterfaces = new List<InterfaceItem>(m_interfaces);
                foreach (var deletedInterface in m_deletedInterfaces)
                {
                    allInterfaces.Add(deletedInterface);
                }

                return allInterfaces;
            }
        }
        /// <summary>
        /// The bus models the unit supports, filled once in the constructor and exposed read-only
        /// through Models.
        /// </summary>
        private readonly ObservableCollection<AccessControlInterfaceType> m_models = new ObservableCollection<AccessControlInterfaceType>();
        /// <summary>
        /// These are the only two DIP switch bases. The MSAC_S addresses and the ordering check
        /// both derive from them.
        /// </summary>
        private readonly List<int> m_dipSwitches = new List<int> { 0, 4 };
        /// <summary>
        /// Defaults to 3001. Together with IpAddress it forms the bus IP and port pair that is
        /// saved and checked for uniqueness.
        /// </summary>
        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register("Port", typeof(int), typeof(MercuryInterfaceCtl),
                new PropertyMetadata(3001));

        /// <summary>
        /// No default is given, so the value starts at the enum's zero value. WPF calls the
        /// registered callback only when the value really changes, so assigning the model that is
        /// already selected leaves the child list and the baud rows as they are.
        /// </summary>
        public static readonly DependencyProperty SelectedModelProperty =
            DependencyProperty.Register("SelectedModel", typeof(AccessControlInterfaceType), typeof(MercuryInterfaceCtl),
                new PropertyMetadata(OnSelectedModelPropertyChanged));
        /// <summary>
        /// The base for MSAC_S addresses. FindAddress and ValidateMSACSAdressesAreOrdered read it,
        /// and for MSAC_S buses it is saved as DipSwitch and restored by LoadConfig.
        /// </summary>
        public static readonly DependencyProperty SelectedPossibleDipSwitchProperty =
             DependencyProperty.Register("SelectedPossibleDipSwitch", typeof(int), typeof(MercuryInterfaceCtl),
                 new PropertyMetadata(0));
        public static readonly DependencyProperty EncryptionEnabledProperty =
            DependencyProperty.Register("EncryptionEnabled", typeof(bool), typeof(MercuryInterfaceCtl));

        /// <summary>
        /// Holds the power input meaning, the sixteen signal level flags and the per-port baud rate
        /// rows. OnSelectedModelChanged rebuilds the rows, LoadConfig fills them, and Configuration
        /// reads them back. The advanced dialog edits a copy, and this reference is swapped only
        /// when the dialog returns OK.
        /// </summary>
        private MercuryAdvancedSettings m_advancedSettings = new MercuryAdvancedSettings();

        public MercuryInterfaceCtl(IWorkspace workspace, IBOInterfaceModule interfaceModule,
            Guid accessControlUnit)
        {
            InitializeComponent();
            m_workspace = workspace;
            m_accessControlUnitGuid = accessControlUnit;
            // The unit loaded here supplies the IP address shown in MR51e friendly names.
            m_boUnit = m_workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_accessControlUnitGuid);
            // This must run before the loop so that the firmware version is known when the models
            // are filtered.
            GetUnitVersion();
            // The helper's order is kept, so the first supported bus type in that order becomes
            // the default selection.
            foreach (var model in AccessControlInterfaceTypeHelper.MercuryBusInterfaceTypes)
            {
                if (MercuryInterfaceHelper.InterfaceIsSupportedForUnitVersion(model, m_unitVersion))
                {
                    m_models.Add(model);
                }
            }
            // With no supported model, FirstOrDefault yields the enum's zero value. Setting the
            // model here also builds the baud rows for it through the change callback.
            this.SelectedModel = m_models.FirstOrDefault();
            // Picks base 0, the first entry of the DIP switch list.
            SelectedPossibleDipSwitch = m_dipSwitches.FirstOrDefault();
            // LoadConfig runs last because it may override the model, channel and DIP base set
            // above, and then it adds the children, which a later model change would clear.
            LoadConfig(interfaceModule);
        }
        //----------------------------------------------------------------------------------

        private static AccessControlInterfaceType GetUpstreamInterfaceType(IBOInterfaceModule interfaceModule, IDatastoreProxy proxy)
        {
            // This walks up through parent modules to the topmost one whose entity can be loaded
            // and returns its type. That type decides how stored port numbers are mapped back at
            // the child-loading step.
            var parentGuid = interfaceModule.ParentInterfaceModule;
            // Recursion stops at a module with no parent, a null proxy or a parent that cannot be
            // loaded, and the current module's type is returned. For a child whose parent is a bus
            // without a parent, two calls are made and the bus's type comes back.
            if (parentGuid != Guid.Empty && proxy != null)
            {
                var parentModule = proxy.EntityManager.GetEntity<IBOInterfaceModule>(parentGuid);
                if (parentModule != null)
                {
                    return GetUpstreamInterfaceType(parentModule, proxy);
                }
            }

            return interfaceModule.InterfaceType;
        }

        //----------------------------------------------------------------------------------
        private string CreateFriendlyName(InterfaceItem interfaceItem)
        {
            string friendlyName;
            // The result is the type's description, then " - ", then one identifying value. For
            // example, a default-case item at Address 5 gets a name ending in " - 5", and a lock
            // type with DoorLockNumber 2 gets one ending in " - 2".
            switch (interfaceItem.InterfaceType)
            {
                case AccessControlInterfaceType.MR51e:
                    // MR51e names use the unit's IP address. Lock types use DoorLockNumber, and
                    // all other types use Address.
                    friendlyName = interfaceItem.InterfaceType.GetDescription() + " - " + m_boUnit.IPAddress;
                    break;
                case AccessControlInterfaceType.Nde:
                case AccessControlInterfaceType.Le:
                case AccessControlInterfaceType.ControlLock:
                case AccessControlInterfaceType.Rm:
                case AccessControlInterfaceType.Ru:
                    friendlyName = $"{interfaceItem.InterfaceType.GetDescription()} - {interfaceItem.DoorLockNumber}";
                    break;
                default:
                    friendlyName = $"{interfaceItem.InterfaceType.GetDescription()} - {interfaceItem.Address}";
                    break;
            }

            return friendlyName;
        }

        //----------------------------------------------------------------------------------
        private void OnAdvancedSettingsClick(object sender, RoutedEventArgs e)
        {
            using (var dlg = new MercuryAdvancedSettingsDlg())
            {
                // The dialog gets a new settings object built from the current settings, the proxy
                // and the unit. Cancel therefore leaves m_advancedSettings untouched.
                dlg.Settings = new MercuryAdvancedSettings(m_advancedSettings, m_workspace.Proxy, m_accessControlUnitGuid);
                var result = dlg.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // acceptance. A null or false result discards the edited copy.
                if (result == true)
                {
                    m_advancedSettings = dlg.Settings;
                }
            }
        }

        //----------------------------------------------------------------------------------
        private void OnCommandAddCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adding a module requires the privilege to add access-control units on this unit.
            var hasPrivileges = m_workspace.Privileges.HasPrivilege(m_accessControlUnitGuid, Privilege.AddAccessControlUnits);
            // CanExecute is queried again by the command system, so the button follows the
            // privilege as it stands on each query.
            e.CanExecute = hasPrivileges;
        }

        //----------------------------------------------------------------------------------
        private int FindAddress()
        {
            // Any MSAC_S already in the list makes the next one the second of the pair. A third
            // MSAC_S gets the same address as the second, and Validate then rejects it.
            if (m_interfaces.Any(x => x.InterfaceType == AccessControlInterfaceType.MSAC_S))
            {
                // The second MSAC_S sits 2 above the DIP switch base. With base 0 the pair is 0
                // and 2; with base 4 it is 4 and 6. This is the pairing that
                // ValidateMSACSAdressesAreOrdered accepts.
                return SelectedPossibleDipSwitch + 2;
            }

            return SelectedPossibleDipSwitch;
        }

        //----------------------------------------------------------------------------------
        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog is disposed when the block ends, whatever its result. Nothing is added
            // unless the dialog returns true.
            using (var dlg = new InterfaceConfigurationDlg(m_workspace, true))
            {
                dlg.IsCreationMode = true;
                dlg.AccessControlUnitGuid = m_accessControlUnitGuid;
                dlg.ParentInterfaceType = this.SelectedModel;
                var result = dlg.ShowDialog();
                if (result == true)
                {
                    // MSAC_S and MR51e keep the child list built in the dialog. Other models get
                    // one child per door, generated from the door range.
                    if (dlg.SelectedModel == AccessControlInterfaceType.MSAC_S ||
                        dlg.SelectedModel == AccessControlInterfaceType.MR51e)
                    {
                        // FindAddress ignores the dialog's address. It is also used for MR51e, so
                        // an MR51e added while any MSAC_S is listed gets the base plus 2 as well.
                        var address = FindAddress();
                        // MR51e names combine the description, the port text and the IP, while
                        // MSAC_S keeps the name typed in the dialog. The dialog's child items are
                        // copied into a new list, but the items themselves are shared.
                        var newItem = new InterfaceItem
                        {
                            Address = address,
                            DoorLockCount = dlg.DoorLockCount,
                            DoorNumberLowRange = dlg.DoorNumberLowRange,
                            IPAddress = dlg.IPAddress.ToString(),
                            EntityGuid = Guid.Empty,
                            InterfaceType = dlg.SelectedModel,
                            InterfaceName = dlg.SelectedModel == AccessControlInterfaceType.MR51e ?
                                $"{dlg.SelectedModel.GetDescription()} ({dlg.SelectedPort.ConvertEnumToText()} - {dlg.IPAddress})" : dlg.InterfaceName,
                            Port = dlg.SelectedPort,
                            PowerInputMeaning = dlg.PowerInputMeaning,
                            Router = dlg.Router,
                            ChildItemsIfChanged = PopulateChildItem(dlg.AllChildInterfaces)
                        };
                        newItem.AccessControlUnitGuid = m_accessControlUnitGuid;
                        // Adding to the observable collection updates the bound list, and
                        // ScrollIntoView then brings the new row into view.
                        m_interfaces.Add(newItem);
                        m_lstChildInterfaces.ScrollIntoView(newItem);
                    }
                    else
                    {
                        //Single module interface
                        var newItem = new InterfaceItem
                        {
                            Address = (dlg.SelectedModel != AccessControlInterfaceType.MR52F && dlg.SelectedModel != AccessControlInterfaceType.MR52MF) ? dlg.Address : GenerateMRXXeAddress(),
                            DoorLockCount = dlg.DoorLockCount,
                            DoorNumberLowRange = dlg.DoorNumberLowRange,
                            IPAddress = (dlg.SelectedModel != AccessControlInterfaceType.MR52F && dlg.SelectedModel != AccessControlInterfaceType.MR52MF)? 
                                TLanguage.GetString(TID.Common.NA) : dlg.IPAddress.ToString(),
                            EntityGuid = Guid.Empty,
                            InterfaceType = dlg.SelectedModel,
                            InterfaceName = (dlg.SelectedModel != AccessControlInterfaceType.MR52F && dlg.SelectedModel != AccessControlInterfaceType.MR52MF) ?
                                $"{dlg.SelectedModel.GetDescription()} ({dlg.SelectedPort.ConvertEnumToText()} - {dlg.Address})" : dlg.InterfaceName,
                            Port = dlg.SelectedPort,
                            PowerInputMeaning = dlg.PowerInputMeaning,
                            ChildItemsIfChanged = PopulateChildItem(dlg.DoorNumberLowRange, dlg.DoorLockCount, dlg.SelectedModel)
                        };
                        // In the item built above, MR52F and MR52MF take a generated address, the
                        // dialog's IP and the dialog's name. Every other model takes the dialog's
                        // address, the localized NA text as its IP, and a name built from the port
                        // and address. For example, a non-IP module at address 3 is named with "3"
                        // and stores NA as its IP. Its children are generated from the door range.
                        newItem.AccessControlUnitGuid = m_accessControlUnitGuid;
                        m_interfaces.Add(newItem);
                        m_lstChildInterfaces.ScrollIntoView(newItem);
                    }

                }
            }
        }

        private int GenerateMRXXeAddress()
        {                                           //MR52MF and MR52F
            // Only MR52F and MR52MF items count here, so they get their own address sequence,
            // separate from other module types.
            var addressAlreadyUsedForIp = m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.MR52F || x.InterfaceType == AccessControlInterfaceType.MR52MF).Select(x => x.Address).ToList();
            // The loop tests Count + 1 candidates against Count used addresses, so at least one
            // candidate is always free and the -1 below is never reached. With 0 and 1 in use the
            // result is 2; with 0 and 2 in use it is 1.
            for (int i = 0; i <= addressAlreadyUsedForIp.Count(); i++)
            {
                // Addresses are tried upward from 0, so the first gap is filled before the highest
                // used address is exceeded.
                if (!addressAlreadyUsedForIp.Contains(i))
                {                          
                    return i;
                }
            }
            return -1;
        }


        private List<InterfaceItem> PopulateChildItem(int low, int count, AccessControlInterfaceType ifaceType)
        {
            // Models other than edge and EdgePlus get children of type Unknown.
            AccessControlInterfaceType childInterfaceType = AccessControlInterfaceType.Unknown;
            if (ifaceType == AccessControlInterfaceType.edge)
            {
                childInterfaceType = AccessControlInterfaceType.Apc8Reader2Aux;
            }
            else if (ifaceType == AccessControlInterfaceType.EdgePlus)
            {
                childInterfaceType = AccessControlInterfaceType.APC;
            }
            var childItems = new List<InterfaceItem>();
            // This creates one child per door, from low to low + count - 1. With low 5 and count 3
            // the children are at 5, 6 and 7. A count of 0 or less creates no children.
            for (var i = low; i <= count + low - 1; i++)
            {
                // Each generated child has only Address and type set. Its EntityGuid stays empty,
                // so Configuration either gives it a stored GUID by position or creates it as a
                // new entity.
                childItems.Add(new InterfaceItem() { Address = i, InterfaceType = childInterfaceType });
            }

            return childItems;
        }


        private List<InterfaceItem> PopulateChildItem(IEnumerable<InterfaceItem> childeItems)
        {
            // The sequence is copied into a new list, but the item objects are shared with the
            // caller, so changes to an item show in both places. A null argument makes the foreach
            // throw.
            var childItems = new List<InterfaceItem>();
            foreach (var item in childeItems)
            {
                childItems.Add(item);
            }

            return childItems;
        }

        //----------------------------------------------------------------------------------
        private void OnCommandEditCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Editing is enabled whenever a row is selected. Unlike add and remove, this method
            // makes no privilege lookup.
            e.CanExecute = m_lstChildInterfaces.SelectedItem != null;
        }

        //----------------------------------------------------------------------------------
        private void OnCommandEditExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The as cast turns a selection that is not an InterfaceItem into null, and the method
            // returns without opening the dialog.
            var item = m_lstChildInterfaces.SelectedItem as InterfaceItem;
            if (item == null)
            {
                return;
            }

            using (var dlg = new InterfaceConfigurationDlg(m_workspace, true))
            {
                dlg.IsCreationMode = false;
                dlg.AccessControlUnitGuid = m_accessControlUnitGuid;
                dlg.ParentInterfaceType = this.SelectedModel;
                dlg.SelectedModel = item.InterfaceType;
                dlg.Address = item.Address;

                // An IP string that does not parse, such as an empty one, leaves the dialog's own
                // IP value in place.
                if (IPAddress.TryParse(item.IPAddress, out var iPAddress))
                {
                    dlg.IPAddress = iPAddress;
                }
                    
                dlg.SelectedPort = item.Port;
                dlg.InterfaceName = item.InterfaceName;
                dlg.DoorLockCount = item.DoorLockCount;
                dlg.DoorNumberLowRange = item.DoorNumberLowRange;
                dlg.PowerInputMeaning = item.PowerInputMeaning;
                dlg.HasPowerInput = item.HasPowerInput;
                dlg.Router = item.Router;
                
                // The inner configuration control is loaded from the item itself, after the dialog
                // properties above are set.
                dlg.m_interfaceConfigurationCtl.LoadConfig(item);

                var result = dlg.ShowDialog();
                if (result == true)
                {
                    // The edited values are written straight into the existing item, which is the
                    // same object held in m_interfaces. The list therefore updates through the
                    // item's dependency properties without being rebuilt.
                    item.InterfaceType = dlg.SelectedModel;
                    // An MR52F keeps its generated address on edit, whatever address the dialog
                    // shows.
                    item.Address = dlg.SelectedModel != AccessControlInterfaceType.MR52F ? dlg.Address : item.Address;
                    item.DoorLockCount = dlg.DoorLockCount;
                    item.DoorNumberLowRange = dlg.DoorNumberLowRange;
                    // IPAddress.Any is stored as an empty string, not as its text form.
                    item.IPAddress = dlg.IPAddress == IPAddress.Any ? string.Empty : dlg.IPAddress.ToString();
                    item.Port = dlg.SelectedPort;
                    item.InterfaceName = dlg.InterfaceName;
                    item.PowerInputMeaning = dlg.PowerInputMeaning;
                    item.Router = dlg.Router;

                    // The children are rebuilt on every OK, even if the door range did not change.
                    // ChildItemsIfChanged therefore stops being null, and Configuration sends the
                    // new list, reusing stored GUIDs by position for the types that allow it.
                    item.ChildItemsIfChanged = (dlg.SelectedModel == AccessControlInterfaceType.MSAC_S ||
                        dlg.SelectedModel == AccessControlInterfaceType.MR51e) ?
                        PopulateChildItem(dlg.AllChildInterfaces) :
                        PopulateChildItem(dlg.DoorNumberLowRange, dlg.DoorLockCount, dlg.SelectedModel);
                }
            }
        }

        //----------------------------------------------------------------------------------
        private void OnCommandRemoveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Removal needs the delete privilege on the unit and at least one selected row. Either
            // condition failing disables the command before any entity is loaded.
            var hasPrivileges = m_workspace.Privileges.HasPrivilege(m_accessControlUnitGuid, Privilege.DeleteAccessControlUnits);
            if (m_lstChildInterfaces.SelectedItems == null || m_lstChildInterfaces.SelectedItems.Count <= 0 || hasPrivileges == false)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = true;
            // Every selected saved item is checked, and the first one that cannot be removed
            // disables the command for the whole selection.
            foreach (var i in m_lstChildInterfaces.SelectedItems.OfType<InterfaceItem>())
            {
                // Unsaved items need no running-state check.
                if (i.EntityGuid != Guid.Empty)
                {
                    var interfaceModule = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(i.EntityGuid);

                    if (CanRemoveInterface(interfaceModule) == false)
                    {
                        e.CanExecute = false;
                        break;
                    }
                }
            }
        }

        //----------------------------------------------------------------------------------
        private bool CanRemoveInterface(IBOInterfaceModule interfaceModule)
        {
            // A module that cannot be loaded blocks removal.
            if (interfaceModule == null)
            {
                return false;
            }

            // The module's own Unit is loaded here, not m_accessControlUnitGuid. A module whose
            // unit cannot be found blocks removal.
            var boUnit = m_workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(interfaceModule.Unit);
            if (boUnit == null)
            {
                return false;
            }

            // The interface can always be removed when creating a new BUS.
            if (AccessControlInterfaceTypeHelper.MercuryBusInterfaceTypes.Contains(interfaceModule.InterfaceType))
            {
                return true;
            }

            // Types outside the bus list can be removed only while the unit is running and the
            // module itself is not running.
            if (boUnit.Running == false)
            {
                return false;
            }

            return interfaceModule.Running == false;
        }

        //----------------------------------------------------------------------------------
        private void OnCommandRemoveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Removing an item from the list also changes the list's selection, so the items are
            // gathered in one pass and removed in a second.
            var itemsToRemove = new List<InterfaceItem>();
            foreach (InterfaceItem item in m_lstChildInterfaces.SelectedItems)
            {
                if (item != null)
                {
                    // The flag is set before the item is moved, so the deleted list only ever
                    // holds flagged items.
                    item.ToBeDeleted = true;
                    itemsToRemove.Add(item);
                }
            }

            foreach (var item in itemsToRemove)
            {
                // Remove simply returns false for an item that is not in the list.
                m_interfaces.Remove(item);
                //We don't want to delete any child entity. Going from MSAC_S to APC cause problem with guid of interface.
                item.ChildItemsIfChanged = new List<InterfaceItem>();
                // Items never saved have no entity to delete, so they are simply dropped from the
                // list.
                if (item.EntityGuid != Guid.Empty)
                {
                    m_deletedInterfaces.Add(item);
                }
            }
        }

        private static void OnSelectedModelPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // The static callback only forwards to the instance. The as cast turns any other owner
            // type into null, and the null-conditional call then skips it.
            var ctl = d as MercuryInterfaceCtl;
            ctl?.OnSelectedModelChanged();
        }

        private void OnSelectedModelChanged()
        {
            // Changing the model clears every child item. For that reason LoadConfig must set
            // SelectedModel before it loads the children, and the constructor sets it before
            // calling LoadConfig.
            m_interfaces.Clear();
            // Both lists come from the helper for the new model. An empty port list turns child
            // interfaces off.
            var baudRates = MercuryInterfaceHelper.GetBaudRatesForInterface(SelectedModel);
            var ports = MercuryInterfaceHelper.GetPortsForInterface(SelectedModel);

            this.AllowChildInterfaces = ports.Count > 0;
            // The baud rate rows are rebuilt for each model. LoadConfig fills them in only after
            // SelectedModel is set, because it looks each row up by port.
            m_advancedSettings.BaudRateItems.Clear();
            m_advancedSettings.SupportedBaudRates.Clear();
            // Power input support and the model are recomputed on the settings object, so the
            // advanced dialog matches the new model.
            m_advancedSettings.HasPowerInput = SelectedModel.InterfaceHasPowerInput();
            m_advancedSettings.SelectedModel = SelectedModel;

            foreach (var baudRate in baudRates)
            {
                // The baud rates are stored as uint in the supported list.
                m_advancedSettings.SupportedBaudRates.Add((uint)baudRate);
            }

            foreach (var port in ports)
            {
                // One row is created per port of the model. LoadConfig later overwrites the rates
                // of the rows it finds for the stored XML type.
                m_advancedSettings.BaudRateItems.Add(new BaudRateItem(port));
            }
        }

        //----------------------------------------------------------------------------------
        public bool Validate()
        {
            // The checks run in a fixed order and stop at the first failure, so only one warning
            // shows at a time. The first four check uniqueness of the router, the bus IP and port,
            // the child IP per port and the channel. The others check per-port module mixes, door
            // ranges, the MSAC_S pair and child addresses.
            if (!ValidateRouterIsUnique())
            {
                return false;
            }

            if (!ValidateBusInterfaceIpPortIfAlreadyExists())
            {
                return false;
            }

            if (!ValidateInterfaceIpPortIfAlreadyExists())
            {
                return false;
            }

            if (!ValidateChannelIfAlreadyExists())
            {
                return false;
            }

            if (!ValidateEPNotHaveMoreThan8PIMx00OnSamePort())
            {
                return false;
            }

            if (!ValidateMR50AndPIMx00InterfaceModuleModelNotExistOnSamePort())
            {
                return false;
            }

            if (!ValidatePIM400DoorNumberRangeNotOverlapOnSamePort())
            {
                return false;
            }

            if (!ValidateMSACSDownstreamAddressAreUnique())
            {
                return false;
            }

            if (!ValidateMSACSAdressesAreOrdered())
            {
                return false;
            }

            if (!ValidateAllegionInterfacePhysicalAddressIsUnique())
            {
                return false;
            }

            return true;
        }

        private bool ValidateAllegionInterfacePhysicalAddressIsUnique()
        {
            // Maps each port to the addresses seen so far on it, for items of any type except
            // MR51e.
            Dictionary<MercuryPort, List<int>> dict = new Dictionary<MercuryPort, List<int>>();
            // Holds the inclusive door ranges recorded so far. Each new range is compared only
            // with earlier ranges on the same port.
            var lockAddressRanges = new List<Tuple<MercuryPort, Guid, Tuple<int, int>>>(); //Port, Interface guid, Low High door addresses
            var lockAddressConflicts = new List<Tuple<Guid, Guid>>();
            // The lambda records every overlap with an earlier range on the same port and then
            // adds its own range, so later items are checked against it too.
            var validateLockAddressRange = new Action<MercuryPort, Guid, Tuple<int, int>>((port, interfaceGuid, lowHigh) =>
            {
                foreach (var rangeOnPort in lockAddressRanges)
                {
                    if (rangeOnPort.Item1 == port && RangesOverlap(lowHigh, rangeOnPort.Item3))
                    {
                        lockAddressConflicts.Add(new Tuple<Guid, Guid>(interfaceGuid, rangeOnPort.Item2));
                    }
                }
                lockAddressRanges.Add(new Tuple<MercuryPort, Guid, Tuple<int, int>>(port, interfaceGuid, lowHigh));
            });

            // MR51e items are left out of both checks in this loop. The address check further down
            // applies to every other type on the same port, not only to lock interfaces.
            foreach (var iface in m_interfaces.Where(x=>x.InterfaceType!= AccessControlInterfaceType.MR51e))
            {
                if (iface.InterfaceType == AccessControlInterfaceType.PIM_TD2)
                {
                    validateLockAddressRange(iface.Port, iface.EntityGuid, new Tuple<int, int>(iface.Address, iface.Address));
                }
                else if (iface.InterfaceType == AccessControlInterfaceType.EdgePlus ||
                    iface.InterfaceType == AccessControlInterfaceType.edge)
                {
                    // An edge module covers DoorLockCount doors starting at DoorNumberLowRange.
                    // Low 10 with count 4 covers 10 to 13. A PIM_TD2 covers only its own address.
                    validateLockAddressRange(iface.Port, iface.EntityGuid, new Tuple<int, int>(iface.DoorNumberLowRange, iface.DoorLockCount + iface.DoorNumberLowRange - 1));
                }

                // Conflicts are checked after each item is added, so the first overlap stops
                // validation at once.
                if (lockAddressConflicts.Any())
                {
                    EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_NotSameAddressOnSamePort), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                    return false;
                }

                // Apart from the ranges, two items on one port may not share Address. For example,
                // two modules on the same port both at address 2 fail here even if neither is a
                // lock type.
                if (dict.ContainsKey(iface.Port))
                {
                    if (dict[iface.Port].Contains(iface.Address))
                    {
                        EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_NotSameAddressOnSamePort), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                        return false;
                    }

                    dict[iface.Port].Add(iface.Address);
                }
                else
                {
                    dict.Add(iface.Port, new List<int> { iface.Address });
                }

            }
            return true;
        }

        private void GetUnitVersion()
        {
            // With no unit GUID, no lookup is made and the version stays null.
            if (m_accessControlUnitGuid == Guid.Empty)
            {
                return;
            }

            var boUnit = m_workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_accessControlUnitGuid);
            // Only Personality units supply a firmware version. For any other unit the version
            // stays null when the supported models are filtered.
            if (boUnit != null && boUnit.AccessControlUnitType == AccessControlUnitType.Personality)
            {
                var desciptor =
                    DeviceExtensionManager.Instance.GetDescriptor(boUnit.ExtensionType, boUnit.SpecificExtensionXml);
                // Version.TryParse needs at least a major and a minor part, such as 1.2. A bare
                // number, or a missing descriptor, leaves the field unchanged.
                if (desciptor != null && Version.TryParse(desciptor.FirmwareVersion, out Version version))
                {
                    m_unitVersion = version;
                }
            }
        }

        private bool RangesOverlap(Tuple<int, int> range1, Tuple<int, int> range2)
        {
            // Both ranges include their end points, so ranges that share one end overlap. For
            // example, (1,4) and (4,6) overlap, while (1,3) and (4,6) do not.
            return range1.Item2 >= range2.Item1 && !(range1.Item1 > range2.Item2);

        }

        //----------------------------------------------------------------------------------
        private bool ValidatePIM400DoorNumberRangeNotOverlapOnSamePort()
        {
            // Maps each port to the inclusive door ranges of the edge and EdgePlus items seen so
            // far on it.
            var dict = new Dictionary<MercuryPort, List<Tuple<int, int>>>();

            foreach (var item in m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.EdgePlus ||
                    x.InterfaceType == AccessControlInterfaceType.edge))
            {
                if (dict.ContainsKey(item.Port))
                {
                    for (int i = 0; i < dict[item.Port].Count(); i++)
                    {
                        // Each new range is tested against every earlier range on its port, and
                        // ranges on different ports never conflict. For example, low 1 with count
                        // 4 (1 to 4) and low 4 with count 2 (4 to 5) on one port fail.
                        if (RangesOverlap(dict[item.Port][i],new Tuple<int,int>(item.DoorNumberLowRange, item.DoorLockCount+item.DoorNumberLowRange-1)))
                        {
                            EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_CannotOverlapOnSamePort), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                            return false;
                        }
                    }

                    dict[item.Port].Add(new Tuple<int, int>(item.DoorNumberLowRange, item.DoorLockCount + item.DoorNumberLowRange - 1));
                }
                else
                {
                    dict.Add(item.Port, new List<Tuple<int, int>> { new Tuple<int, int>(item.DoorNumberLowRange, item.DoorLockCount + item.DoorNumberLowRange - 1) });
                }
            }
            return true;
        }

        //---------------------------------------------------------------------------------- ValidateEPNotHaveMoreThan8PIMx00OnSamePort
        private bool ValidateEPNotHaveMoreThan8PIMx00OnSamePort()
        {
            // Maps each port to the PIM_TD2, edge and EdgePlus types counted so far. The first
            // item on a port is only recorded, because one item cannot exceed the limit.
            var dict = new Dictionary<MercuryPort, List<AccessControlInterfaceType>>();

            foreach (var item in m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.PIM_TD2 ||
                    x.InterfaceType == AccessControlInterfaceType.EdgePlus||
                    x.InterfaceType == AccessControlInterfaceType.edge))
            {
                if (dict.ContainsKey(item.Port))
                {
                    dict[item.Port].Add(item.InterfaceType);
                    // Up to 8 PIM_TD2 and edge modules are allowed per port; the ninth on the same
                    // port fails.
                    if (dict[item.Port].Count() > 8)
                    {
                        EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_CannotAdd8PIMxOnSamePort), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                        return false;
                    }
                }
                else
                {
                    dict.Add(item.Port, new List<AccessControlInterfaceType> { item.InterfaceType });
                }
            }
            return true;
        }


        private bool ValidateMR50AndPIMx00InterfaceModuleModelNotExistOnSamePort()
        {
            // Maps each port to the types of the listed modules seen so far on it.
            var dict = new Dictionary<MercuryPort, List<AccessControlInterfaceType>>();

            // We will regroup all the PIMs
            foreach (var item in m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.M5_ICP_2DR8 ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_4DR12 ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_4RWG ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_4DR12_8INPUT ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_6RWG ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_6GCM12 ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_6GCM16 ||
                x.InterfaceType == AccessControlInterfaceType.M5_ICP_6GCM8 ||
                x.InterfaceType == AccessControlInterfaceType.MR52 ||
                x.InterfaceType == AccessControlInterfaceType.MR52B ||
                x.InterfaceType == AccessControlInterfaceType.MR52C ||
                x.InterfaceType == AccessControlInterfaceType.MR52M ||
                x.InterfaceType == AccessControlInterfaceType.MR50 ||
                x.InterfaceType == AccessControlInterfaceType.X95xx ||
                x.InterfaceType == AccessControlInterfaceType.X95xxForTrainingOnly ||
                x.InterfaceType == AccessControlInterfaceType.MR16Out ||
                x.InterfaceType == AccessControlInterfaceType.PIM_TD2 ||
                x.InterfaceType == AccessControlInterfaceType.EdgePlus ||
                x.InterfaceType == AccessControlInterfaceType.edge
            ))
            {
                // The first item on a port is only recorded. The check starts with the second
                // item, the first point at which both families can be present.
                if (dict.ContainsKey(item.Port))
                {
                    dict[item.Port].Add(item.InterfaceType);

                    // The error is raised only when both families are present on the same port.
                    // Modules from just one family may share a port.
                    if (dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_2DR8) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_4DR12) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_4RWG) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_4DR12_8INPUT) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_6RWG) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_6GCM12) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_6GCM16) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.M5_ICP_6GCM8) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.MR52) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.MR52B) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.MR52C) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.MR52M) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.MR50) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.X95xx) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.X95xxForTrainingOnly) ||
                        dict[item.Port].Contains(AccessControlInterfaceType.MR16Out))
                    {
                        if (dict[item.Port].Contains(AccessControlInterfaceType.PIM_TD2) ||
                            dict[item.Port].Contains(AccessControlInterfaceType.EdgePlus) ||
                            dict[item.Port].Contains(AccessControlInterfaceType.edge))
                        {
                            EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_Cannot50AndPIMxon485Bus), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);

                            return false;
                        }
                    }
                }
                else
                {
                    dict.Add(item.Port, new List<AccessControlInterfaceType> { item.InterfaceType });
                }
            }
            return true;
        }

        //--------------------------------------------------- ValidateRouterIsUnique
        private bool ValidateRouterIsUnique()
        {
            // Holds the router numbers of the MR51e items seen so far. The first repeat fails.
            var routerList = new List<int>();
            foreach (var item in m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.MR51e))
            {
                // Router numbers must differ across all MR51e items on the bus, whatever their
                // port.
                if (routerList.Contains(item.Router))
                {
                    EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_RouterAddressNotSame), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                    return false;
                }

                routerList.Add(item.Router);
            }
            return true;
        }

        //---------------------------------------------------- ValidateChannelIfAlreadyExists
        private bool ValidateChannelIfAlreadyExists()
        {
            // Without a workspace or a unit there is nothing to compare against, so the check
            // passes.
            if (m_workspace == null || m_accessControlUnitGuid == Guid.Empty)
            {
                return true;
            }

            // The unit's InterfaceModules list supplies the sibling modules to compare with. A
            // unit that is not found, or that has no modules, passes.
            var currentBO = m_workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_accessControlUnitGuid);

            if (currentBO != null && currentBO.InterfaceModules.Any())
            {
                //We prefetch because we need to get the spcific XML to validate the mercury address and the entity is maybe not loaded
                PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, currentBO.InterfaceModules,
                    EntityType.InterfaceModule, ValidFlags.AllEntities, SortingOption.SortedNone);

                foreach (var ifaceModuleGuids in currentBO.InterfaceModules)
                {
                    // The bus being edited is skipped so it is not compared against its own stored
                    // settings.
                    if (EntityGuid == ifaceModuleGuids)
                    {
                        continue;
                    }
                    IBOInterfaceModule interfaceModule = null;

                    // Modules that cannot be loaded are skipped.
                    interfaceModule = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(ifaceModuleGuids);

                    if (interfaceModule != null)
                    {
                        var ifaceModuleXml =
                            InterfaceModuleXml.Deserialize(interfaceModule.XmlInfo);

                        // Buses already marked for deletion do not hold their channel or address.
                        if (ifaceModuleXml != null && ifaceModuleXml.ToBeDeleted)
                        {
                            continue;
                        }

                        // Only modules whose specific XML is a MercuryBusBaseXml carry a channel,
                        // and other module types are ignored. For example, a sibling bus on
                        // channel 3 fails a bus set to 3, but not one set to 4.
                        if (interfaceModule.SpecificXmlObject is IInterfaceModuleSpecificXml xmlInterface)
                        {
                            if (xmlInterface is MercuryBusBaseXml mercuryInterface &&
                                Channel == mercuryInterface.ChannelID)
                            {
                                var name = TLanguage.GetString(TID.SMC_InterfaceModules_CannotUseSameChannelID);
                                EmoMessageBox.Show(name, string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        //-------------------------------------------------- ValidateInterfaceIpPortIfAlreadyExists
        private bool ValidateInterfaceIpPortIfAlreadyExists()
        {
            var dict = new Dictionary<MercuryPort, List<string>>();

            // Only MR51e, MR52F and MR52MF children are checked. The same IP on two different
            // ports passes.
            foreach(var item in m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.MR51e ||
                                                        x.InterfaceType == AccessControlInterfaceType.MR52F ||
                                                        x.InterfaceType == AccessControlInterfaceType.MR52MF))
            {
                if (dict.ContainsKey(item.Port))
                {
                    // IP addresses are compared as strings per port. A blank address therefore
                    // clashes with another blank address on the same port.
                    if (dict[item.Port].Contains(item.IPAddress))
                    {
                        EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_AllMRIPFAddressMustBeUnique), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                        return false;
                    }

                    dict[item.Port].Add(item.IPAddress);
                }
                else
                {
                    dict.Add(item.Port, new List<string> { item.IPAddress });
                }
            }

            return true;
        }

        //---------------------------------------------- ValidateBusInterfaceIpPortIfAlreadyExists
        private bool ValidateBusInterfaceIpPortIfAlreadyExists()
        {
            // The early exit matches the channel check: without a workspace or a unit there is
            // nothing to compare with.
            if (m_workspace == null || m_accessControlUnitGuid == Guid.Empty)
            {
                return true;
            }

            var currentBO = m_workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_accessControlUnitGuid);

            if (currentBO != null && currentBO.InterfaceModules.Any())
            {
                //We prefetch because we need to get the spcific XML to validate the mercury address and the entity is maybe not loaded
                PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, currentBO.InterfaceModules,
                    EntityType.InterfaceModule, ValidFlags.AllEntities, SortingOption.SortedNone);

                foreach (var ifaceModuleGuids in currentBO.InterfaceModules)
                {
                    // The bus being edited is skipped, as in the channel check.
                    if (EntityGuid == ifaceModuleGuids)
                    {
                        continue;
                    }
                    IBOInterfaceModule interfaceModule = null;

                    interfaceModule = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(ifaceModuleGuids);

                    if (interfaceModule != null)
                    {
                        var ifaceModuleXml =
                            InterfaceModuleXml.Deserialize(interfaceModule.XmlInfo);

                        // Buses already flagged for deletion are ignored.
                        if (ifaceModuleXml != null && ifaceModuleXml.ToBeDeleted)
                        {
                            continue;
                        }

                        if (interfaceModule.SpecificXmlObject is IInterfaceModuleSpecificXml xmlInterface)
                        {
                            // A clash needs a non-blank stored ChannelIpPort and a match on both
                            // the IP and the port. For example, the same IP with ports 3001 and
                            // 3002 passes.
                            if (xmlInterface is MercuryBusBaseXml mercuryInterface &&
                                !string.IsNullOrWhiteSpace(mercuryInterface.ChannelIpPort) &&
                               Equals(IpAddress, mercuryInterface.GetIPAddress()) && Port == mercuryInterface.GetPort())
                            {
                                var name = TLanguage.GetString(TID.SMC_InterfaceModules_AllMRIPFAddressMustBeUnique);
                                EmoMessageBox.Show(name, string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        //------------------------------------------- ValidateMSACSDownstreamAddressAreUnique
        private bool ValidateMSACSDownstreamAddressAreUnique()
        {
            var msacsAddressList = m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.MSAC_S).ToList();
            // Downstream addresses are compared only when exactly two MSAC_S items exist. A single
            // one has nothing to clash with.
            if (msacsAddressList.Count() == 2)
            {
                // First and Last are the two MSAC_S items in list order. Their child addresses are
                // compared as sets of numbers.
                var msacs0DownstreamAddresss = msacsAddressList.First().ChildItemsIfChanged?.Select(x => x.Address);
                var msacs2DownstreamAddresss = msacsAddressList.Last().ChildItemsIfChanged?.Select(x => x.Address);

                // A null child list on either MSAC_S counts as having no conflict.
                if (msacs0DownstreamAddresss != null && msacs0DownstreamAddresss.Any(i => msacs2DownstreamAddresss != null && msacs2DownstreamAddresss.Contains(i)))
                {
                    EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_DownstreamDoorsCannotBeSame), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                    return false;
                }
            }
            return true;
        }

        //------------------------------------------- ValidateMSACSAdressesAreOrdered
        private bool ValidateMSACSAdressesAreOrdered()
        {
            // Holds the MSAC_S addresses in list order. Only the count and membership matter for
            // the checks that follow.
            var msacsAddressList = m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.MSAC_S).Select(msacs => msacs.Address).ToList();
            if (!msacsAddressList.Any())
            {
                return true;
            }

            // no more than 2 elements in list
            if (msacsAddressList.Count() > 2)
            {
                EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_CannotHaveMoreThan2MSACS), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
                return false;
            }

            // This accepts only the addresses the selected base allows. Base 0 allows {0} or {0,
            // 2}; any other base allows {4} or {4, 6}. A single MSAC_S at 2 or 6, for example, is
            // rejected.
            if (((SelectedPossibleDipSwitch == 0) && ((msacsAddressList.Count() == 1 && msacsAddressList.Contains(0)) || (msacsAddressList.Count() == 2 && msacsAddressList.Contains(0) && msacsAddressList.Contains(2))))
                || ((SelectedPossibleDipSwitch != 0) && ((msacsAddressList.Count() == 1 && msacsAddressList.Contains(4)) || (msacsAddressList.Count() == 2 && msacsAddressList.Contains(4) && msacsAddressList.Contains(6)))))
            {
                return true;
            }

            // Reaching this point means one or two MSAC_S items sit at addresses the selected base
            // does not allow.
            EmoMessageBox.Show(TLanguage.GetString(TID.SMC_InterfaceModules_MSACSAddressWrongOrderOnThisChannel), string.Empty, TLanguage.GetString(TID.Common.OK), EmoMessageBoxImage.Warning);
            return false;
        }

        //----------------------------------------------------------------------------------
        private List<int> GetUsedChannel()
        {
            // Collects the ChannelID of every sibling bus on the unit, except this bus and those
            // flagged for deletion. Duplicates are kept.
            var usedChannels = new List<int>();

            // A unit that is not found, or that has no modules, yields an empty list, so channel 0
            // is chosen.
            var currentBO = m_workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_accessControlUnitGuid);
            if (currentBO != null && currentBO.InterfaceModules.Any())
            {
                PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, currentBO.InterfaceModules,
                    EntityType.InterfaceModule, ValidFlags.AllEntities, SortingOption.SortedNone);

                foreach (var ifaceModuleGuids in currentBO.InterfaceModules)
                {
                    if (EntityGuid == ifaceModuleGuids)
                    {
                        continue;
                    }

                    IBOInterfaceModule interfaceModule = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(ifaceModuleGuids);

                    if (interfaceModule != null)
                    {
                        var ifaceModuleXml =
                            InterfaceModuleXml.Deserialize(interfaceModule.XmlInfo);

                        if (ifaceModuleXml != null && ifaceModuleXml.ToBeDeleted)
                        {
                            continue;
                        }

                        if (interfaceModule.SpecificXmlObject is MercuryBusBaseXml mercuryInterface)
                        {
                            usedChannels.Add(mercuryInterface.ChannelID);
                        }
                    }
                }
            }
            return usedChannels;
        }

        //----------------------------------------------------------------------------------
        private int GetSmallestNotUsedChannelID(List<int> usedChannels)
        {
            // Channels 0 to 63 are searched in order. With channels 0, 1 and 3 in use, the result
            // is 2.
            for (int channelID = 0; channelID <= 63; channelID++)
            {
                if (!usedChannels.Contains(channelID))
                {
                    return channelID;
                }
            }
            return 0; //should never came here but if so it's not critical to have channel 0 multiple time
        }

        //----------------------------------------------------------------------------------
        public bool AllowChildInterfaces
        {
            get { return (bool)GetValue(AllowChildInterfacesProperty); }
            set { SetValue(AllowChildInterfacesProperty, value); }
        }

        //----------------------------------------------------------------------------------
        public int Channel
        {
            get { return (int)GetValue(ChannelProperty); }
            set { SetValue(ChannelProperty, value); }
        }

        //----------------------------------------------------------------------------------
        public InterfaceModuleConfiguration Configuration
        {
            // A new configuration is built on every read. Reading it is not free of effects: the
            // GUID reuse step writes stored GUIDs into the items held in ChildItemsIfChanged, so a
            // second read finds those GUIDs already set.
            get
            {
                var config = new InterfaceModuleConfiguration
                {
                    EntityGuid = EntityGuid,
                    InterfaceType = SelectedModel,
                    InterfaceName = InterfaceName
                };

                var xmlType = Lantedor.Synergis.Common.XmlBusinessObjects.Unit.InterfaceModuleXml.GetXmlType(SelectedModel);
                // SpecificXml is set only when the model maps to a MercuryBusBaseXml type;
                // otherwise the configuration has no specific XML.
                if (xmlType != null && Activator.CreateInstance(xmlType) is MercuryBusBaseXml xmlClass)
                {
                    // SetIPAddress stores the IP and port pair that LoadConfig reads back with
                    // GetIPAddress and GetPort.
                    xmlClass.SetIPAddress(this.IpAddress, this.Port);
                    xmlClass.ChannelID = Channel;
                    // The encryption key is read from the password box text as it stands.
                    xmlClass.EncryptionKey = m_passEncryptionKey.Password;
                    xmlClass.PowerInputMeaning = m_advancedSettings.PowerInputMeaning;
                    // The sixteen level flags are copied one to one from the advanced settings, in
                    // the same grouping LoadConfig uses to fill them.
                    xmlClass.ActiveHigh = m_advancedSettings.ActiveHigh;
                    xmlClass.ActiveLow = m_advancedSettings.ActiveLow;
                    xmlClass.NormalHigh = m_advancedSettings.NormalHigh;
                    xmlClass.NormalLow = m_advancedSettings.NormalLow;
                    xmlClass.ActiveHigh2 = m_advancedSettings.ActiveHigh2;
                    xmlClass.ActiveLow2 = m_advancedSettings.ActiveLow2;
                    xmlClass.NormalHigh2 = m_advancedSettings.NormalHigh2;
                    xmlClass.NormalLow2 = m_advancedSettings.NormalLow2;
                    xmlClass.ActiveHigh3 = m_advancedSettings.ActiveHigh3;
                    xmlClass.ActiveLow3 = m_advancedSettings.ActiveLow3;
                    xmlClass.NormalHigh3 = m_advancedSettings.NormalHigh3;
                    xmlClass.NormalLow3 = m_advancedSettings.NormalLow3;
                    xmlClass.ActiveHigh4 = m_advancedSettings.ActiveHigh4;
                    xmlClass.ActiveLow4 = m_advancedSettings.ActiveLow4;
                    xmlClass.NormalHigh4 = m_advancedSettings.NormalHigh4;
                    xmlClass.NormalLow4 = m_advancedSettings.NormalLow4;

                    // Each branch maps the rows' logical ports to that XML type's port fields, and
                    // LoadConfig reverses the same mapping, so a new model has to be handled in
                    // both places. Pattern matching tries the branches in order, and an object
                    // goes to the first branch whose type it matches.
                    if (xmlClass is MercuryEP1501WithExpansionXml ep1501WithExpansionXml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            // This model has one configurable serial port, so the loop stops at
                            // the first match. Models with two ports scan every row.
                            if (baudRateItem.Port == MercuryPort.Extension3)
                            {
                                ep1501WithExpansionXml.PortTB2BaudRate = baudRateItem.BaudRate;
                                break;
                            }
                        }
                    }
                    else if (xmlClass is MercuryEP1502Xml ep1502Xml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension4)
                            {
                                ep1502Xml.PortTB3BaudRate = baudRateItem.BaudRate;
                                break;
                            }
                        }
                    }
                    else if (xmlClass is MercuryEP4502Xml ep4502)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension3)
                            {
                                ep4502.PortTB2BaudRate = baudRateItem.BaudRate;
                            }
                            else
                            {
                                if (baudRateItem.Port == MercuryPort.Extension4)
                                {
                                    ep4502.PortTB3BaudRate = baudRateItem.BaudRate;
                                }
                            }
                        }
                    }
                    else if (xmlClass is MercuryEP2500Xml ep2500Xml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension1)
                            {
                                ep2500Xml.Port2BaudRate = baudRateItem.BaudRate;
                            }
                            else
                            {
                                if (baudRateItem.Port == MercuryPort.Extension2)
                                {
                                    ep2500Xml.Port3BaudRate = baudRateItem.BaudRate;
                                }
                            }
                        }
                    }
                    else if (xmlClass is MercuryLP1501WithExpansionXml lp1501WithExpansionXml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension3)
                            {
                                lp1501WithExpansionXml.PortTB2BaudRate = baudRateItem.BaudRate;
                                break;
                            }
                        }
                    }
                    else if (xmlClass is MercuryLP1502Xml lp1502Xml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension4)
                            {
                                lp1502Xml.PortTB3BaudRate = baudRateItem.BaudRate;
                                break;
                            }
                        }
                    }
                    else if (xmlClass is MercuryLP4502Xml lp4502)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension3)
                            {
                                lp4502.PortTB2BaudRate = baudRateItem.BaudRate;
                            }
                            else
                            {
                                if (baudRateItem.Port == MercuryPort.Extension4)
                                {
                                    lp4502.PortTB3BaudRate = baudRateItem.BaudRate;
                                }
                            }
                        }
                    }
                    else if (xmlClass is MercuryLP2500Xml lp2500Xml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            // LP2500 uses Extension7 and Extension8 for Port2 and Port3, while
                            // EP2500 uses Extension1 and Extension2 for the same fields.
                            if (baudRateItem.Port == MercuryPort.Extension7)
                            {
                                lp2500Xml.Port2BaudRate = baudRateItem.BaudRate;
                            }
                            else
                            {
                                if (baudRateItem.Port == MercuryPort.Extension8)
                                {
                                    lp2500Xml.Port3BaudRate = baudRateItem.BaudRate;
                                }
                            }
                        }
                    }
                    else if (xmlClass is HoneywellPW6K1ICXml hwPW6K1ICXml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension1)
                            {
                                hwPW6K1ICXml.Port2BaudRate = baudRateItem.BaudRate;
                            }
                            else
                            {
                                if (baudRateItem.Port == MercuryPort.Extension2)
                                {
                                    hwPW6K1ICXml.Port3BaudRate = baudRateItem.BaudRate;
                                }
                            }
                        }
                    }
                    else if (xmlClass is MercuryM5ICXml m5ICXml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            // Besides the Extension3 row, M5 IC also maps the Main row, to the
                            // enclosure baud rate.
                            if (baudRateItem.Port == MercuryPort.Extension3)
                            {
                                m5ICXml.PortTB2BaudRate = baudRateItem.BaudRate;
                            }
                            else if (baudRateItem.Port == MercuryPort.Main)
                            {
                                m5ICXml.EnclosureBaudRate = baudRateItem.BaudRate;
                            }
                        }
                    }
                    else if (xmlClass is MercuryMSICSXml msacsXml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            // The MSAC_S row carries a ribbon rate as well as a port rate. The DIP
                            // base is saved after the loop, whether or not a row matched.
                            if (baudRateItem.Port == MercuryPort.Extension3)
                            {
                                msacsXml.PortTB2BaudRate = baudRateItem.BaudRate;
                                msacsXml.RibbonBaudRate = baudRateItem.RibbonBaudRate;
                            }
                        }
                        msacsXml.DipSwitch = SelectedPossibleDipSwitch;
                    }
                    else if (xmlClass is HoneywellPRO32ICXml hwPRO32XmlXml)
                    {
                        foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                        {
                            if (baudRateItem.Port == MercuryPort.Extension1)
                            {
                                hwPRO32XmlXml.Port2BaudRate = baudRateItem.BaudRate;
                            }
                            else
                            {
                                if (baudRateItem.Port == MercuryPort.Extension2)
                                {
                                    hwPRO32XmlXml.Port3BaudRate = baudRateItem.BaudRate;
                                }
                            }
                        }
                    }
                    // Assigned only inside this block, so a model without a bus XML leaves
                    // SpecificXml unset.
                    config.SpecificXml = xmlClass;
                }

                // Builds one child configuration per live or deleted item, live items first.
                foreach (var ifaceConfg in allInterfaces)
                {
                    var childIfaceConfg = new InterfaceModuleConfiguration
                    {
                        EntityGuid = ifaceConfg.EntityGuid,
                        InterfaceType = ifaceConfg.InterfaceType,
                        InterfaceName = ifaceConfg.InterfaceName,
                        ToBeDeleted = ifaceConfg.ToBeDeleted
                    };

                    var currentChildItems = new List<InterfaceItem>();
                    // The stored entity's children are read again for every item. For an item
                    // whose entity cannot be loaded, currentChildItems stays empty, so nothing is
                    // reused or flagged.
                    var originalBO = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(ifaceConfg.EntityGuid);
                    if (originalBO != null)
                    {
                        foreach (var childEntityGuid in originalBO.ChildInterfaceModules)
                        {
                            var childInterfaceModule = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(childEntityGuid);
                            if (childInterfaceModule != null )
                            {
                                // Children whose XML is not MercuryInterfaceXml get address -1, so
                                // they sort ahead of every real address.
                                var mercuryInterface = childInterfaceModule.SpecificXmlObject as MercuryInterfaceXml;
                                var mercuryLockInterface = childInterfaceModule.SpecificXmlObject as MercuryLockInterfaceXml;
                                var ifaceModuleXml =
                                     InterfaceModuleXml.Deserialize(childInterfaceModule.XmlInfo);

                                // Stored children already flagged for deletion are left out, so
                                // they are neither paired with new children nor flagged again.
                                if (ifaceModuleXml != null && ifaceModuleXml.ToBeDeleted)
                                {
                                    continue;
                                }

                                // Only GUID, name, type, address and lock number are kept, which
                                // is enough to pair, name and flag the old children.
                                currentChildItems.Add(new InterfaceItem
                                {
                                    EntityGuid = childInterfaceModule.EntityGuid,
                                    InterfaceName = childInterfaceModule.Name,
                                    InterfaceType = childInterfaceModule.InterfaceType,
                                    Address = mercuryInterface?.Address ?? -1,
                                    DoorLockNumber = mercuryLockInterface?.DoorLockNumber ?? 0
                                });
                            }
                        }
                    }

                    // Children are sorted by address so that the GUID reuse below pairs old and
                    // new children by position. For example, old children at addresses 3, 1, 2
                    // become 1, 2, 3 before the pairing.
                    currentChildItems.Sort((x,y)=> x.Address - y.Address);
                    //Only add child interface if they have changed or if we are creating a new BUS
                    if (ifaceConfg.ChildItemsIfChanged != null || currentChildItems.Count > 0)
                    {
                        // A null ChildItemsIfChanged means the children were left untouched, so
                        // the stored children are written back unchanged.
                        var childItemsChangeOrNew = ifaceConfg.ChildItemsIfChanged ?? currentChildItems;
                        //We want to reuse inefrace guids if the number are the same as it was deleting and adding
                        //and interface it won't make any sense since it ask for guid
                        if (ifaceConfg.InterfaceType == AccessControlInterfaceType.PIM_TD2 || 
                            ifaceConfg.InterfaceType == AccessControlInterfaceType.EdgePlus || 
                            ifaceConfg.InterfaceType == AccessControlInterfaceType.Apc8Reader2Aux || 
                            ifaceConfg.InterfaceType == AccessControlInterfaceType.edge)
                        {
                            // Only as many GUIDs as both lists share are reused. With 4 existing
                            // children and 6 new ones, the first 4 new children take the existing
                            // GUIDs and the last 2 keep Guid.Empty, so they are created as new
                            // entities.
                            int minimum = Math.Min(childItemsChangeOrNew.Count, currentChildItems.Count);
                            // When the stored list itself is reused because nothing changed, this
                            // loop copies each GUID onto itself and changes nothing.
                            for (int i = 0; i < minimum; i++)
                            {
                                // Pairing is by index only, so the new child at position i takes
                                // the GUID of the stored child at position i, whatever their
                                // addresses. For other item types no GUIDs are copied. A child
                                // with Guid.Empty then becomes a new entity, and a stored child
                                // whose GUID is not among the new ones is flagged for deletion
                                // below.
                                childItemsChangeOrNew[i].EntityGuid = currentChildItems[i].EntityGuid;
                            }
                        }

                        foreach (var newInterface in childItemsChangeOrNew)
                        {
                            var specificXml = Activator.CreateInstance(
                                Lantedor.Synergis.Common.XmlBusinessObjects.Unit.InterfaceModuleXml.GetXmlType(newInterface.InterfaceType)) as InterfaceModuleSpecificXmlBase;

                            // The two as casts decide which fields are filled. A child XML that
                            // matches neither keeps the defaults of its XML class.
                            var childInterface = specificXml as MercuryInterfaceXml;
                            var childLockInterface = specificXml as MercuryLockInterfaceXml;

                            if (childInterface != null)
                            {
                                childInterface.Address = newInterface.Address;
                            }

                            if (childLockInterface != null)
                            {
                                childLockInterface.DoorLockNumber = newInterface.DoorLockNumber;
                            }

                            // A child that keeps an existing GUID keeps its stored name. Only new
                            // children get a generated friendly name.
                            var oldInterfaceName = currentChildItems?.FirstOrDefault(x => x.EntityGuid == newInterface.EntityGuid)?.InterfaceName;
                            var childIfaceConfig = new InterfaceModuleConfiguration
                            {
                                EntityGuid = newInterface.EntityGuid,
                                InterfaceType = newInterface.InterfaceType,
                                InterfaceName = oldInterfaceName ?? CreateFriendlyName(newInterface),
                                SpecificXml = specificXml,
                                ToBeDeleted = newInterface.ToBeDeleted
                            };
                            childIfaceConfg.ChildInterfaceModules.Add(childIfaceConfig);
                        }

                        // Any stored child whose GUID is not in the new set is written back below
                        // with ToBeDeleted set. This is how children dropped by a resize or a
                        // model change get removed.
                        var newInterfaceModules = new HashSet<Guid>(childIfaceConfg.ChildInterfaceModules.Select(childConfg => childConfg.EntityGuid));
                        //We add old interface with has been deleted and/or changed from M5 to MTCx0x/LRTC but address are the same
                        foreach (var oldInterface in currentChildItems)
                        {
                            // For example, stored edge children A, B, C and D with a new door
                            // count of 2 reuse A and B by position, so C and D are sent again with
                            // ToBeDeleted.
                            if (!newInterfaceModules.Contains(oldInterface.EntityGuid))
                            {
                                // The XML is created for the old type. A type whose XML is not a
                                // MercuryInterfaceXml is sent with no specific XML.
                                var specificXml = Activator.CreateInstance(
                                    InterfaceModuleXml.GetXmlType(oldInterface.InterfaceType)) as MercuryInterfaceXml;

                                if (specificXml != null)
                                {
                                    specificXml.Address = oldInterface.Address;
                                }

                                // Deleted children get a freshly generated name rather than their
                                // stored one.
                                var childIfaceConfig = new InterfaceModuleConfiguration
                                {
                                    EntityGuid = oldInterface.EntityGuid,
                                    InterfaceType = oldInterface.InterfaceType,
                                    InterfaceName = CreateFriendlyName(oldInterface),
                                    SpecificXml = specificXml,
                                    ToBeDeleted = true
                                };
                                childIfaceConfg.ChildInterfaceModules.Add(childIfaceConfig);
                            }
                        }
                    }


                    // The item's own specific XML is chosen from the XML class of its type. A type
                    // with no XML class leaves SpecificXml unset.
                    var xmlInterfaceType = Lantedor.Synergis.Common.XmlBusinessObjects.Unit.InterfaceModuleXml.GetXmlType(ifaceConfg.InterfaceType);
                    if (xmlInterfaceType != null)
                    {
                        // The types are compared exactly, so subclasses of these two XML types
                        // fall through to the generic branch.
                        if (xmlInterfaceType == typeof(MercuryLockInterfaceXml))
                        {
                            // Lock interfaces keep the IP, address, converted port, power input
                            // meaning and router.
                            if (Activator.CreateInstance(xmlInterfaceType) is MercuryLockInterfaceXml specificXml)
                            {
                                specificXml.IPAddress = ifaceConfg.IPAddress;
                                specificXml.Address = ifaceConfg.Address;
                                // ConvertPortTypeToInteger turns the MercuryPort into the number
                                // stored in XML, which LoadConfig converts back using the upstream
                                // bus type.
                                specificXml.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(ifaceConfg.Port);
                                specificXml.PowerInputMeaning = ifaceConfg.PowerInputMeaning;
                                specificXml.Router = ifaceConfg.Router;
                                childIfaceConfg.SpecificXml = specificXml;
                            }
                        }
                        else if (xmlInterfaceType == typeof(MercuryIPInterfaceXml))
                        {
                            // IP interfaces keep the same fields as lock interfaces, except the
                            // router.
                            if (Activator.CreateInstance(xmlInterfaceType) is MercuryIPInterfaceXml specificXml)
                            {
                                specificXml.IPAddress = ifaceConfg.IPAddress;
                                specificXml.Address = ifaceConfg.Address;
                                specificXml.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(ifaceConfg.Port);
                                specificXml.PowerInputMeaning = ifaceConfg.PowerInputMeaning;
                                childIfaceConfg.SpecificXml = specificXml;
                            }
                        }
                        else
                        {
                            // Every other MercuryInterfaceXml type stores the door range instead
                            // of the IP and router. A type whose XML is not a MercuryInterfaceXml
                            // gets no specific XML.
                            if (Activator.CreateInstance(xmlInterfaceType) is MercuryInterfaceXml specificXml &&
                                specificXml != null)
                            {
                                specificXml.Address = ifaceConfg.Address;
                                specificXml.DoorLockCount = ifaceConfg.DoorLockCount;
                                specificXml.DoorNumberLowRange = ifaceConfg.DoorNumberLowRange;
                                specificXml.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(ifaceConfg.Port);
                                specificXml.PowerInputMeaning = ifaceConfg.PowerInputMeaning;
                                childIfaceConfg.SpecificXml = specificXml;
                            }
                        }

                    }


                    // Added whether or not its children changed, so every live item and every
                    // deleted item is sent.
                    config.ChildInterfaceModules.Add(childIfaceConfg);
                }

                return config;
            }
        }

        //----------------------------------------------------------------------------------
        public Guid EntityGuid { get; set; }

        public string InterfaceName
        {
            get { return (string)GetValue(InterfaceNameProperty); }
            set { SetValue(InterfaceNameProperty, value); }
        }


        /// <summary>
        /// Callers get a read-only view of the items; changes to the list go only through the
        /// commands.
        /// </summary>
        public IList<InterfaceItem> Interfaces => new ReadOnlyObservableCollection<InterfaceItem>(m_interfaces);

        //----------------------------------------------------------------------------------
        public IPAddress IpAddress
        {
            get { return (IPAddress)GetValue(IpAddressProperty); }
            set { SetValue(IpAddressProperty, value); }
        }

        //----------------------------------------------------------------------------------
        public bool EncryptionEnabled
        {
            get { return (bool)GetValue(EncryptionEnabledProperty); }
            set { SetValue(EncryptionEnabledProperty, value); }
        }

        //----------------------------------------------------------------------------------
        public bool IsCreationMode
        {
            get { return (bool)GetValue(IsCreationModeProperty); }
            private set { SetValue(IsCreationModeProperty, value); }
        }

        /// <summary>
        /// A new read-only wrapper is created on each read, but it still shows later changes to
        /// m_models because it wraps the same collection.
        /// </summary>
        public IList<AccessControlInterfaceType> Models => new ReadOnlyObservableCollection<AccessControlInterfaceType>(m_models);

        //----------------------------------------------------------------------------------
        public List<int> DipSwitches => new List<int>(m_dipSwitches);


        //----------------------------------------------------------------------------------
        public int Port
        {
            get { return (int)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }

        //----------------------------------------------------------------------------------
        public AccessControlInterfaceType SelectedModel
        {
            get { return (AccessControlInterfaceType)GetValue(SelectedModelProperty); }
            set { SetValue(SelectedModelProperty, value); }
        }

        //----------------------------------------------------------------------------------
        public int SelectedPossibleDipSwitch
        {
            get { return (int)GetValue(SelectedPossibleDipSwitchProperty); }
            set { SetValue(SelectedPossibleDipSwitchProperty, value); }
        }

        //----------------------------------------------------------------------------------
        private void LoadConfig(IBOInterfaceModule boInterfaceModule)
        {
            // The smallest free channel is assigned before the null check, so a new bus starts on
            // an unused channel. An existing bus then overwrites it with its stored ChannelID.
            Channel = GetSmallestNotUsedChannelID(GetUsedChannel());
            if (boInterfaceModule == null)
            {
                return;
            }

            // Worked out before the children are loaded, because each child's port conversion
            // depends on it.
            m_upstreamInterfaceType = GetUpstreamInterfaceType(boInterfaceModule, m_workspace.Proxy);
            // The unit is taken from the stored module and replaces the GUID passed to the
            // constructor.
            m_accessControlUnitGuid = boInterfaceModule.Unit;
            // IsCreationMode has a private setter, and loading a stored module is the only place
            // in this code that turns it off.
            IsCreationMode = false;
            // Set from the stored type first. If the SelectedModel assignment below changes the
            // model, OnSelectedModelChanged sets the same flag again from that model.
            m_advancedSettings.HasPowerInput = boInterfaceModule.InterfaceType.InterfaceHasPowerInput();

            EntityGuid = boInterfaceModule.EntityGuid;
            InterfaceName = boInterfaceModule.Name;

            if (m_models.Contains(boInterfaceModule.InterfaceType))
            {
                // A stored model that the unit's firmware does not support is not selected. The
                // control then keeps the first supported model that the constructor chose.
                SelectedModel = boInterfaceModule.InterfaceType;
            }

            // A stored module whose XML is not a bus type skips all bus fields and keeps the free
            // channel chosen above.
            var xmlObject = boInterfaceModule.SpecificXmlObject as MercuryBusBaseXml;
            if (xmlObject != null)
            {
                Channel = xmlObject.ChannelID;
                IpAddress = xmlObject.GetIPAddress();
                Port = xmlObject.GetPort();
                // The encryption key goes straight into the password box, which is where
                // Configuration reads it back from.
                m_passEncryptionKey.Password = xmlObject.EncryptionKey;
                m_advancedSettings.PowerInputMeaning = xmlObject.PowerInputMeaning;

                m_advancedSettings.ActiveHigh = xmlObject.ActiveHigh;
                m_advancedSettings.ActiveLow = xmlObject.ActiveLow;
                m_advancedSettings.NormalHigh = xmlObject.NormalHigh;
                m_advancedSettings.NormalLow = xmlObject.NormalLow;
                m_advancedSettings.ActiveHigh2 = xmlObject.ActiveHigh2;
                m_advancedSettings.ActiveLow2 = xmlObject.ActiveLow2;
                m_advancedSettings.NormalHigh2 = xmlObject.NormalHigh2;
                m_advancedSettings.NormalLow2 = xmlObject.NormalLow2;
                m_advancedSettings.ActiveHigh3 = xmlObject.ActiveHigh3;
                m_advancedSettings.ActiveLow3 = xmlObject.ActiveLow3;
                m_advancedSettings.NormalHigh3 = xmlObject.NormalHigh3;
                m_advancedSettings.NormalLow3 = xmlObject.NormalLow3;
                m_advancedSettings.ActiveHigh4 = xmlObject.ActiveHigh4;
                m_advancedSettings.ActiveLow4 = xmlObject.ActiveLow4;
                m_advancedSettings.NormalHigh4 = xmlObject.NormalHigh4;
                m_advancedSettings.NormalLow4 = xmlObject.NormalLow4;

                // These branches mirror Configuration: each copies the XML rates into the rows
                // OnSelectedModelChanged built. If the current model has no row for a port, that
                // port's rate is not loaded.
                if (xmlObject is MercuryEP1501WithExpansionXml ep1501WithExpansionXml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension3)
                        {
                            baudRateItem.BaudRate = ep1501WithExpansionXml.PortTB2BaudRate;
                            break;
                        }
                    }
                }
                else if (xmlObject is MercuryEP1502Xml ep1502Xml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension4)
                        {
                            baudRateItem.BaudRate = ep1502Xml.PortTB3BaudRate;
                            break;
                        }
                    }
                }
                else if (xmlObject is MercuryEP4502Xml ep4502)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension3)
                        {
                            baudRateItem.BaudRate = ep4502.PortTB2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Extension4)
                            {
                                baudRateItem.BaudRate = ep4502.PortTB3BaudRate;
                            }
                        }
                    }
                }
                else if (xmlObject is MercuryEP2500Xml ep2500Xml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension1)
                        {
                            baudRateItem.BaudRate = ep2500Xml.Port2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Extension2)
                            {
                                baudRateItem.BaudRate = ep2500Xml.Port3BaudRate;
                            }
                        }
                    }
                }
                else if (xmlObject is MercuryLP1501WithExpansionXml lp1501WithExpansionXml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension3)
                        {
                            baudRateItem.BaudRate = lp1501WithExpansionXml.PortTB2BaudRate;
                            break;
                        }
                    }
                }
                else if (xmlObject is MercuryLP1502Xml lp1502Xml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension4)
                        {
                            baudRateItem.BaudRate = lp1502Xml.PortTB3BaudRate;
                            break;
                        }
                    }
                }
                else if (xmlObject is MercuryLP4502Xml lp4502)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension3)
                        {
                            baudRateItem.BaudRate = lp4502.PortTB2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Extension4)
                            {
                                baudRateItem.BaudRate = lp4502.PortTB3BaudRate;
                            }
                        }
                    }
                }
                else if (xmlObject is MercuryLP2500Xml lp2500Xml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension7)
                        {
                            baudRateItem.BaudRate = lp2500Xml.Port2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Extension8)
                            {
                                baudRateItem.BaudRate = lp2500Xml.Port3BaudRate;
                            }
                        }
                    }
                }
                else if (xmlObject is HoneywellPW6K1ICXml hwPW6K1ICXml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension1)
                        {
                            baudRateItem.BaudRate = hwPW6K1ICXml.Port2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Extension2)
                            {
                                baudRateItem.BaudRate = hwPW6K1ICXml.Port3BaudRate;
                            }
                        }
                    }
                }
                else if (xmlObject is MercuryM5ICXml m5ICXml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension3)
                        {
                            baudRateItem.BaudRate = m5ICXml.PortTB2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Main)
                            {
                                baudRateItem.BaudRate = m5ICXml.EnclosureBaudRate;
                            }
                        }
                    }
                }
                else if (xmlObject is MercuryMSICSXml msacsXml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension3)
                        {
                            baudRateItem.BaudRate = msacsXml.PortTB2BaudRate;
                            baudRateItem.RibbonBaudRate = msacsXml.RibbonBaudRate;
                        }
                    }
                    // The DIP base is restored after the rows, so FindAddress and the MSAC_S order
                    // check see the stored base.
                    SelectedPossibleDipSwitch = msacsXml.DipSwitch;
                }
                else if (xmlObject is HoneywellPRO32ICXml hwPRO32XmlXml)
                {
                    foreach (var baudRateItem in m_advancedSettings.BaudRateItems)
                    {
                        if (baudRateItem.Port == MercuryPort.Extension1)
                        {
                            baudRateItem.BaudRate = hwPRO32XmlXml.Port2BaudRate;
                        }
                        else
                        {
                            if (baudRateItem.Port == MercuryPort.Extension2)
                            {
                                baudRateItem.BaudRate = hwPRO32XmlXml.Port3BaudRate;
                            }
                        }
                    }
                }
            }

            //Child interface
            if (m_workspace == null)
            {
                return;
            }

            // Each child entity that can be loaded becomes one item. Children that cannot be
            // loaded are skipped without a message.
            foreach (var child in boInterfaceModule.ChildInterfaceModules)
            {
                var childBO = m_workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(child);
                if (childBO != null)
                {
                    var ifaceItem = new InterfaceItem
                    {
                        EntityGuid = childBO.EntityGuid,
                        InterfaceType = childBO.InterfaceType,
                        InterfaceName = childBO.Name,
                        HasPowerInput = childBO.InterfaceType.InterfaceHasPowerInput(),
                    };

                    var mercuryInterface = childBO.SpecificXmlObject as MercuryInterfaceXml;
                    if (mercuryInterface != null)
                    {
                        // Children with MercuryInterfaceXml get the address, door range, port and
                        // power input. Others keep the InterfaceItem defaults, such as Address 0.
                        ifaceItem.Address = mercuryInterface.Address;
                        ifaceItem.DoorLockCount = mercuryInterface.DoorLockCount;
                        ifaceItem.DoorNumberLowRange = mercuryInterface.DoorNumberLowRange;
                        // The stored integer port is turned back into a MercuryPort according to
                        // the upstream bus type, the reverse of ConvertPortTypeToInteger in
                        // Configuration.
                        ifaceItem.Port = MercuryInterfaceHelper.ConvertIntegerToPortType(mercuryInterface.Port, m_upstreamInterfaceType);
                        ifaceItem.PowerInputMeaning = mercuryInterface.PowerInputMeaning;

                        var mercuryIpInterface = mercuryInterface as MercuryIPInterfaceXml;
                        if (mercuryIpInterface != null)
                        {
                            // Only IP and lock XML carry the extra IP or router value. For any
                            // other child these keep their defaults.
                            ifaceItem.IPAddress = mercuryIpInterface.IPAddress;
                        }

                        var mercuryLockInterface = mercuryInterface as MercuryLockInterfaceXml;
                        if (mercuryLockInterface != null)
                        {
                            ifaceItem.Router = mercuryLockInterface.Router;
                        }

                    }

                    //-------------------
                    var ifaceModuleXml = InterfaceModuleXml.Deserialize(childBO.XmlInfo);
                    // Children already marked for deletion go straight to the deleted list. They
                    // stay out of the editable list but are still sent with ToBeDeleted.
                    if (ifaceModuleXml != null && ifaceModuleXml.ToBeDeleted)
                    {
                        ifaceItem.ToBeDeleted = ifaceModuleXml.ToBeDeleted;
                        m_deletedInterfaces.Add(ifaceItem);
                    }
                    else
                    {
                        // Only live children get the unit GUID. Deleted ones keep the default
                        // empty GUID.
                        ifaceItem.AccessControlUnitGuid = m_accessControlUnitGuid;
                        // A null change list marks a loaded child as unchanged, so Configuration
                        // writes back its stored children.
                        ifaceItem.ChildItemsIfChanged = null;
                        m_interfaces.Add(ifaceItem);
                    }
                }
            }
        }

        //----------------------------------------------------------------------------------
        public class InterfaceItem : DependencyObject
        {
            /// <summary>
            /// Each value here is a WPF dependency property, so list bindings see the changes the
            /// edit command writes into the item.
            /// </summary>
            public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address",
                typeof(int), typeof(InterfaceItem), new PropertyMetadata(0));

            public static readonly DependencyProperty DoorLockCountProperty =
                DependencyProperty.Register("DoorLockCount", typeof(int), typeof(InterfaceItem),
                    new PropertyMetadata(0));

            public static readonly DependencyProperty DoorLockNumberProperty =
                DependencyProperty.Register("DoorLockNumber", typeof(int), typeof(InterfaceItem),
                    new PropertyMetadata(0));

            public static readonly DependencyProperty RouterProperty =
                DependencyProperty.Register("Router", typeof(int), typeof(InterfaceItem),
                    new PropertyMetadata(0));

            public static readonly DependencyProperty DoorNumberLowRangeProperty =
                DependencyProperty.Register("DoorNumberLowRange", typeof(int), typeof(InterfaceItem),
                    new PropertyMetadata(0));

            public static readonly DependencyProperty DoorNumberHighRangeProperty =
                DependencyProperty.Register("DoorNumberHighRange", typeof(int), typeof(InterfaceItem),
                    new PropertyMetadata(0));

            public static readonly DependencyProperty IPAddressProperty = DependencyProperty.Register("IPAddress",
                typeof(string), typeof(InterfaceItem), new PropertyMetadata(string.Empty));

            /// <summary>
            /// Registered under the name Port, although the field is InterfacePortProperty. With no
            /// default given, it starts at the enum's zero value.
            /// </summary>
            public static readonly DependencyProperty InterfacePortProperty = DependencyProperty.Register("Port",
                typeof(MercuryPort), typeof(InterfaceItem));

            public static readonly DependencyProperty InterfaceNameProperty =
                DependencyProperty.Register("InterfaceName", typeof(string),
                    typeof(InterfaceItem), new PropertyMetadata(string.Empty));

            /// <summary>
            /// A new item is MR50 until a type is assigned.
            /// </summary>
            public static readonly DependencyProperty InterfaceTypeProperty = DependencyProperty.Register(
                "InterfaceType", typeof(AccessControlInterfaceType), typeof(InterfaceItem),
                new PropertyMetadata(AccessControlInterfaceType.MR50));

            public static readonly DependencyProperty ToBeDeletedProperty =
                DependencyProperty.Register("ToBeDeleted", typeof(bool), typeof(InterfaceItem));

            public static readonly DependencyProperty AccessControlUnitGuidProperty = 
                DependencyProperty.Register("AccessControleUnitGuid", typeof(Guid), typeof(InterfaceItem));


            public Guid AccessControlUnitGuid
            {
                get { return (Guid)GetValue(AccessControlUnitGuidProperty); }
                set { SetValue(AccessControlUnitGuidProperty, value); }
            }

            /// <summary>
            /// Set when the user removes an item, or when the stored entity is already flagged.
            /// Configuration copies it into the child configuration.
            /// </summary>
            public bool ToBeDeleted
            {
                get { return (bool)GetValue(ToBeDeletedProperty); }
                set { SetValue(ToBeDeletedProperty, value); }
            }

            /// <summary>
            /// The module's address on its port. ValidateAllegionInterfacePhysicalAddressIsUnique
            /// requires it to be unique per port, MR51e excepted.
            /// </summary>
            public int Address
            {
                get { return (int)GetValue(AddressProperty); }
                set { SetValue(AddressProperty, value); }
            }

            /// <summary>
            /// Used in friendly names for lock types and written to lock XML. Loaded children
            /// without lock XML get 0.
            /// </summary>
            public int DoorLockNumber
            {
                get { return (int)GetValue(DoorLockNumberProperty); }
                set { SetValue(DoorLockNumberProperty, value); }
            }
            /// <summary>
            /// Written to lock XML, and it must differ across all MR51e items on the bus.
            /// </summary>
            public int Router
            {
                get { return (int)GetValue(RouterProperty); }
                set { SetValue(RouterProperty, value); }
            }


            /// <summary>
            /// Together with DoorNumberLowRange it defines the inclusive range from low to low +
            /// count - 1, used for child generation and the overlap checks. For example, low 10
            /// with count 2 covers 10 and 11.
            /// </summary>
            public int DoorLockCount
            {
                get { return (int)GetValue(DoorLockCountProperty); }
                set { SetValue(DoorLockCountProperty, value); }
            }

            public int DoorNumberLowRange
            {
                get { return (int)GetValue(DoorNumberLowRangeProperty); }
                set { SetValue(DoorNumberLowRangeProperty, value); }
            }

            /// <summary>
            /// Kept as text, and it may hold an IP, an empty string or the localized NA text. The
            /// IP uniqueness check compares it exactly as stored.
            /// </summary>
            public string IPAddress
            {
                get { return (string)GetValue(IPAddressProperty); }
                set { SetValue(IPAddressProperty, value); }
            }

            /// <summary>
            /// A plain property, not a dependency property. Guid.Empty marks an item with no stored
            /// entity, which removal, its CanExecute and Configuration all test for.
            /// </summary>
            public Guid EntityGuid { get; set; }

            public string InterfaceName
            {
                get { return (string)GetValue(InterfaceNameProperty); }
                set { SetValue(InterfaceNameProperty, value); }
            }

            public AccessControlInterfaceType InterfaceType
            {
                get { return (AccessControlInterfaceType)GetValue(InterfaceTypeProperty); }
                set { SetValue(InterfaceTypeProperty, value); }
            }

            public MercuryPort Port
            {
                get { return (MercuryPort)GetValue(InterfacePortProperty); }
                set { SetValue(InterfacePortProperty, value); }
            }

            public static readonly DependencyProperty HasPowerInputProperty =
             DependencyProperty.Register("HasPowerInput", typeof(bool), typeof(InterfaceItem), new PropertyMetadata(false));
            /// <summary>
            /// Loaded children get this from their type. The edit dialog receives it, but the edit
            /// command does not write it back.
            /// </summary>
            public bool HasPowerInput
            {
                get => (bool)GetValue(HasPowerInputProperty);
                set => SetValue(HasPowerInputProperty, value);
            }

            public static readonly DependencyProperty PowerInputMeaningProperty =
             DependencyProperty.Register("PowerInputMeaning", typeof(PowerInputMeaning), typeof(InterfaceItem), new PropertyMetadata(PowerInputMeaning.Normal));
            /// <summary>
            /// Defaults to Normal. Configuration writes it into the item's own specific XML for
            /// every Mercury interface branch.
            /// </summary>
            public PowerInputMeaning PowerInputMeaning
            {
                get => (PowerInputMeaning)GetValue(PowerInputMeaningProperty);
                set => SetValue(PowerInputMeaningProperty, value);
            }

            /// <summary>
            /// A null value means the children are unchanged. An empty list means there are no
            /// children to write for this item.
            /// </summary>
            public List<InterfaceItem> ChildItemsIfChanged;
        }
    }
}
