/*
 * Edits one Mercury interface module and the child interfaces beneath it, as a WPF user control
 * whose dependency properties hold the form values. The constructor that takes an entity resolves
 * the root upstream interface type and the unit's firmware version before it copies the entity's
 * fields and child modules into the properties and into the active and deleted item collections.
 * Property-changed callbacks link the fields: a new parent type reloads models and ports, a new
 * model resets ports and address limits, and a new unit reloads the firmware version. Add, edit
 * and remove commands change the child collections through a nested dialog, and Configuration
 * turns the current state into an InterfaceModuleConfiguration tree.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule;
using Lantedor.Synergis.Common.XmlBusinessObjects.Unit;
using Lantedor.Windows.Controls;

namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury {
    using InterfaceItem = MercuryInterfaceCtl.InterfaceItem;

    public partial class InterfaceConfigurationCtl : UserControl {

        /// <summary>
        /// Firmware version parsed from the owning Mercury unit's descriptor. It stays null until
        /// GetUnitVersion parses one, and LoadModels and OnSelectedModelChanged pass it as it
        /// stands to decide which interface types are supported.
        /// </summary>
        private Version m_unitVersion;
        /// <summary>
        /// Entity being edited, set only by the constructor that takes one. Validate returns true
        /// without checking anything while it is null.
        /// </summary>
        private readonly IBOInterfaceModule m_entity;

        /// <summary>
        /// Child interfaces that are currently kept. The child list and the validation methods work
        /// from this collection, and removed items leave it.
        /// </summary>
        private readonly ObservableCollection<InterfaceItem> m_interfaces = new ObservableCollection<InterfaceItem>();
        /// <summary>
        /// Saved child interfaces flagged ToBeDeleted. They are kept apart from m_interfaces so
        /// AllInterfaces can still hand them on for deletion.
        /// </summary>
        private readonly ObservableCollection<InterfaceItem> m_deletedInterfaces = new ObservableCollection<InterfaceItem>();

        /// <summary>
        /// Type of the topmost interface above the edited one. Every conversion from a stored
        /// integer port to a MercuryPort uses it, so the constructor sets it before reading any
        /// port; without an entity it keeps this EP1502 default.
        /// </summary>
        private AccessControlInterfaceType m_upstreamInterfaceType = AccessControlInterfaceType.MercuryEP1502;

        /// <summary>
        /// Builds a new list on each read: active items first, then deleted ones. Callers get a
        /// snapshot, so adding to the returned list does not change either collection.
        /// </summary>
        public IEnumerable<InterfaceItem> AllInterfaces {
            get {
                var allInterfaces = new List<InterfaceItem>(m_interfaces);

                foreach (var deletedInterface in m_deletedInterfaces) {
                    allInterfaces.Add(deletedInterface);
                }

                return allInterfaces;
            }
        }
        /// <summary>
        /// Each read wraps m_interfaces in a new read-only view. The view is not a copy and follows
        /// later adds and removes, but callers cannot change the collection through it.
        /// </summary>
        public IList<InterfaceItem> Interfaces { get { return new ReadOnlyObservableCollection<InterfaceItem>(m_interfaces); } }

        private readonly ObservableCollection<AccessControlInterfaceType> m_models = new ObservableCollection<AccessControlInterfaceType>();
        /// <summary>
        /// Read-only view over m_models, which LoadModels clears and refills whenever the parent
        /// interface type changes.
        /// </summary>
        public IList<AccessControlInterfaceType> Models { get { return new ReadOnlyObservableCollection<AccessControlInterfaceType>(m_models); } }

        public IList<MercuryPort> Ports {
            get { return (IList<MercuryPort>)GetValue(PortsProperty); }
            set { SetValue(PortsProperty, value); }
        }

        /// <summary>
        /// Offers exactly two choices. PowerInputMeaning's own default, DoHaveAnExitSenseInput, is
        /// the first of them.
        /// </summary>
        private readonly ObservableCollection<PowerInputMeaning> m_powerInputMeaning = new ObservableCollection<PowerInputMeaning> { PowerInputMeaning.DoHaveAnExitSenseInput, PowerInputMeaning.DoHaveAnAuxilliaryRelayOutput };
        public IList<PowerInputMeaning> PowerInputMeaningList { get { return new ReadOnlyObservableCollection<PowerInputMeaning>(m_powerInputMeaning); } }

        public int Address {
            get { return (int)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// Upper bound for the address field. OnSelectedModelChanged sets it from
        /// GetAddressRangeMaximum; until then the registered default of 31 applies.
        /// </summary>
        public int AddressRangeMaximum { 
            get { 
                return (int)GetValue(AddressRangeMaximumProperty);
            }
            set {
                SetValue(AddressRangeMaximumProperty, value);
            } 
        }

        /// <summary>
        /// Upper bound for the count field: 10 when the selected model is MercuryIO16, 16
        /// otherwise, as set in OnSelectedModelChanged.
        /// </summary>
        public int CountMaximum {
            get { 
                return (int)GetValue(CountMaximumProperty);
            }
            set { 
                SetValue(CountMaximumProperty, value);
            } 
        }

        public string AddressRangeTooltip {
            get {
                return (string)GetValue(AddressRangeTooltipProperty);
            }
            set {
                SetValue(AddressRangeTooltipProperty, value);
            }
        }

        /// <summary>
        /// Display name for a child item when it has none of its own. The five lock-style types are
        /// named by door lock number and every other type by bus address, so a non-lock item at
        /// address 3 becomes its type description followed by " - 3".
        /// </summary>
        private string CreateFriendlyName(InterfaceItem interfaceItem) {
            var name = string.Empty;
            switch (interfaceItem.InterfaceType) {
                case AccessControlInterfaceType.MercuryLockInterfaceStrawMode:
                case AccessControlInterfaceType.MercuryLockInterfaceHalfStepMode:
                case AccessControlInterfaceType.MercuryLockInterfaceFullStepMode:
                case AccessControlInterfaceType.MercuryV14Transient:
                case AccessControlInterfaceType.MercuryEPSM:
                    name = string.Format("{0} - {1}", interfaceItem.InterfaceType.GetDescription(), interfaceItem.DoorLockNumber);
                    break;
                default:
                    name = string.Format("{0} - {1}", interfaceItem.InterfaceType.GetDescription(), interfaceItem.Address);
                    break;
            }

            return name;
        }

        /// <summary>
        /// Builds the configuration to save. It compares the stored children of the edited entity
        /// (pList) with the children implied by the door range and count (interfaces). If more are
        /// implied, the stored ones are kept and the extra ones are appended as new. If fewer are
        /// implied, the surplus stored ones are flagged for deletion. If the counts match, the
        /// stored children are re-emitted with full XML. Last, the module's own specific XML is
        /// built from the form fields.
        /// </summary>
        public InterfaceModuleConfiguration Configuration {
            get {
                // Only the parent's type and Guid are carried, so the parent is referenced and not
                // described in full.
                var parentInterface = new InterfaceModuleConfiguration {
                    InterfaceType = ParentInterfaceType,
                    EntityGuid = ParentEntityGuid
                };

                var interfaceConfig = new InterfaceModuleConfiguration {
                    EntityGuid = EntityGuid,
                    InterfaceType = SelectedModel,
                    InterfaceName = InterfaceName,
                    ParentInterfaceModule = parentInterface
                };

                // Stored children of the edited entity, read again from the datastore on each call
                // instead of from m_interfaces.
                var pList = new List<InterfaceItem>();
                // Generated items for the door range. For example low 5 and count 3 give items at
                // addresses 5, 6 and 7.
                var interfaces = PopulateChildItem(DoorNumberLowRange, DoorLockCount, SelectedModel);

                // With no stored entity for EntityGuid, as for a module not yet saved, pList stays
                // empty and only the generated items can become children.
                var editedInterface = Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(EntityGuid);
                if (editedInterface != null) {
                    foreach (var childInterfaceGuid in editedInterface.ChildInterfaceModules) {
                        var childInterface = Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(childInterfaceGuid);

                        if (childInterface == null) {
                            continue;
                        }

                        var xml = childInterface.SpecificXmlObject as MercuryInterfaceXml;

                        // Children already marked for deletion are left out, so they neither count
                        // against the generated list nor appear in the output.
                        if (InterfaceModuleXml.Deserialize(childInterface.XmlInfo).ToBeDeleted) {
                            continue;
                        }

                        // -1 marks "no door lock number"; only the five lock-style types read one
                        // from their lock XML.
                        var doorLockNumber = -1;
                        var type = childInterface.InterfaceType;

                        switch (type) {
                            case AccessControlInterfaceType.MercuryLockInterfaceStrawMode:
                            case AccessControlInterfaceType.MercuryLockInterfaceHalfStepMode:
                            case AccessControlInterfaceType.MercuryLockInterfaceFullStepMode:
                            case AccessControlInterfaceType.MercuryV14Transient:
                            case AccessControlInterfaceType.MercuryEPSM:
                                doorLockNumber = (xml as MercuryLockInterfaceXml)?.DoorLockNumber ?? -1;
                                break;
                        } 
                        
                        // Missing XML gives address -1 and default port and power input meaning.
                        // Lock XML is checked before IP XML for the IP address, and an empty
                        // string is used when neither applies.
                        pList.Add(new InterfaceItem {
                            EntityGuid = childInterface.EntityGuid,
                            InterfaceName = childInterface.Name,
                            InterfaceType = childInterface.InterfaceType,
                            Address = xml?.Address ?? -1,
                            Port = xml != null ? MercuryInterfaceHelper.ConvertIntegerToPortType(xml.Port, m_upstreamInterfaceType) : default(MercuryPort),
                            PowerInputMeaning = xml?.PowerInputMeaning ?? default(PowerInputMeaning),
                            Router = (xml as MercuryLockInterfaceXml)?.Router ?? 0,
                            IPAddress = (xml as MercuryLockInterfaceXml)?.IPAddress ?? (xml as MercuryIPInterfaceXml)?.IPAddress ?? string.Empty,
                            DoorLockNumber = doorLockNumber
                        });
                    }
                }

                // Keep proxied interface
                if (interfaceConfig.InterfaceType == AccessControlInterfaceType.MercuryLockGateway ||
                    interfaceConfig.InterfaceType == AccessControlInterfaceType.Mercury1501_7) {
                    // With the stored list used as both sides, the counts match and the
                    // equal-count branch re-emits the existing children unchanged in number.
                    interfaces = pList;
                }

                // Ascending by address. In the deletion branch below, the items at the end of the
                // sorted list, the highest addresses, are the ones flagged.
                pList.Sort((x, y) => (x.Address - y.Address));

                if (interfaces != null || pList.Count > 0) {
                    // PopulateChildItem returns a list in every case, so iterateList is the
                    // generated list unless the proxied case above replaced it with pList.
                    var iterateList = interfaces ?? pList;

                    // More children implied than stored. For example three generated items and one
                    // stored child: the stored child is emitted first, then the generated items at
                    // positions 1 and 2 are emitted as new children.
                    if (iterateList.Count > pList.Count) {
                        // added
                        foreach (var item in pList) {
                            // Only the address is copied into the new XML here; port and other
                            // fields keep the defaults of the created XML type.
                            var interfaceXML = Activator.CreateInstance(InterfaceModuleXml.GetXmlType(item.InterfaceType)) as MercuryInterfaceXml;

                            if (interfaceXML != null) {
                                interfaceXML.Address = item.Address;
                            }

                            var eConfig = new InterfaceModuleConfiguration {
                                EntityGuid = item.EntityGuid,
                                InterfaceType = item.InterfaceType,
                                InterfaceName = item.InterfaceName ?? string.Format("{0} - {1}", item.InterfaceType.GetDescription(), item.Address),
                                SpecificXml = interfaceXML,
                                ToBeDeleted = item.ToBeDeleted
                            };

                            interfaceConfig.ChildInterfaceModules.Add(eConfig);
                        }

                        // Skipping pList.Count generated items lines positions up by index: with
                        // one stored child, the generated items at addresses 6 and 7 of the 5 to 7
                        // range are the ones added.
                        foreach (var item in iterateList.Skip(pList.Count)) {
                            var interfaceXML = Activator.CreateInstance(InterfaceModuleXml.GetXmlType(item.InterfaceType)) as MercuryInterfaceXml;

                            if (interfaceXML != null) {
                                interfaceXML.Address = item.Address;
                            }

                            // New children take a generated name of type description and address
                            // and are never marked for deletion.
                            var eConfig = new InterfaceModuleConfiguration {
                                EntityGuid = item.EntityGuid,
                                InterfaceType = item.InterfaceType,
                                InterfaceName = string.Format("{0} - {1}", item.InterfaceType.GetDescription(), item.Address),
                                SpecificXml = interfaceXML,
                                ToBeDeleted = false
                            };

                            interfaceConfig.ChildInterfaceModules.Add(eConfig);
                        }
                    } else if (iterateList.Count < pList.Count) {
                        //deleted
                        for (var i = 0; i < pList.Count; i++) {
                            // Fewer children implied than stored. Every stored child is emitted,
                            // and only those whose index reaches the generated count are flagged
                            // for deletion.
                            var item = pList[i];
                            var interfaceXML = Activator.CreateInstance(InterfaceModuleXml.GetXmlType(item.InterfaceType)) as MercuryInterfaceXml;

                            if (interfaceXML != null) {
                                interfaceXML.Address = item.Address;
                            }

                            // Example: four stored children and count 2 give indices 2 and 3
                            // flagged, which after the sort are the two highest addresses.
                            var eConfig = new InterfaceModuleConfiguration {
                                EntityGuid = item.EntityGuid,
                                InterfaceType = item.InterfaceType,
                                InterfaceName = item.InterfaceName ?? string.Format("{0} - {1}", item.InterfaceType.GetDescription(), item.Address),
                                SpecificXml = interfaceXML,
                                ToBeDeleted = i >= iterateList.Count
                            };

                            interfaceConfig.ChildInterfaceModules.Add(eConfig);
                        }
                    } else {
                        // Counts match, so each stored child is re-emitted with its address, port
                        // and power input meaning converted back into XML.
                        foreach (var item in pList) {
                            var type = InterfaceModuleXml.GetXmlType(item.InterfaceType);
                            var interfaceXML = Activator.CreateInstance(type) as MercuryInterfaceXml;

                            // The base Mercury XML is filled first. The lock and IP branches below
                            // then replace it with their own richer XML for those exact types.
                            var mercuryInterfaceXML = Activator.CreateInstance(type) as MercuryInterfaceXml;

                            if (mercuryInterfaceXML != null) {
                                mercuryInterfaceXML.Address = item.Address;
                                mercuryInterfaceXML.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(item.Port);
                                mercuryInterfaceXML.PowerInputMeaning = item.PowerInputMeaning;
                                mercuryInterfaceXML.DoorLockCount = item.DoorLockCount;
                                mercuryInterfaceXML.DoorNumberLowRange = item.DoorNumberLowRange;
                                interfaceXML = mercuryInterfaceXML;
                            }

                            // Lock XML carries the IP address, router and door lock number as well
                            // as the bus fields; door count and low range are not set on it.
                            if (type == typeof(MercuryLockInterfaceXml)) {
                                var lockInterface = Activator.CreateInstance(type) as MercuryLockInterfaceXml;

                                if (lockInterface != null) {
                                    lockInterface.Address = item.Address;
                                    lockInterface.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(item.Port);
                                    lockInterface.PowerInputMeaning = item.PowerInputMeaning;
                                    lockInterface.IPAddress = item.IPAddress.ToString();
                                    lockInterface.Router = item.Router;
                                    lockInterface.DoorLockNumber = item.DoorLockNumber;
                                    interfaceXML = lockInterface;
                                }
                            }

                            // IP XML carries the IP address alongside the bus fields, without
                            // router or door lock number.
                            if (type == typeof(MercuryIPInterfaceXml)) {
                                var interfaceIP = Activator.CreateInstance(type) as MercuryIPInterfaceXml;

                                if (interfaceIP != null) {
                                    interfaceIP.IPAddress = item.IPAddress.ToString();
                                    interfaceIP.Address = item.Address;
                                    interfaceIP.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(item.Port);
                                    interfaceIP.PowerInputMeaning = item.PowerInputMeaning;
                                    interfaceXML = interfaceIP;
                                }
                            }
                        

                            // A stored name is kept; otherwise CreateFriendlyName derives one from
                            // the door lock number or the address.
                            var childConfig = new InterfaceModuleConfiguration {
                                EntityGuid = item.EntityGuid,
                                InterfaceType = item.InterfaceType,
                                InterfaceName = item.InterfaceName ?? CreateFriendlyName(item),
                                SpecificXml = interfaceXML,
                                ToBeDeleted = item.ToBeDeleted
                            };

                            interfaceConfig.ChildInterfaceModules.Add(childConfig);
                        }
                    }
                }

                // The module's own XML comes from the selected model. When GetXmlType yields no
                // type, SpecificXml is left unset.
                var xmlType = InterfaceModuleXml.GetXmlType(SelectedModel);

                if (xmlType != null) {
                    // Lock and IP types return at once with their own XML, so the door count and
                    // low range further down are written only for the base Mercury XML.
                    if (xmlType == typeof(MercuryLockInterfaceXml)) {
                        var lockInterface = Activator.CreateInstance(xmlType) as MercuryLockInterfaceXml;

                        if (lockInterface != null) {
                            lockInterface.IPAddress = IPAddress.ToString();
                            lockInterface.Address = Address;
                            lockInterface.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(SelectedPort);
                            lockInterface.PowerInputMeaning = PowerInputMeaning;
                            lockInterface.Router = Router;
                            lockInterface.DoorLockNumber = DoorLockNumber;
                            interfaceConfig.SpecificXml = lockInterface;
                        }
                        return interfaceConfig;
                    }

                    if (xmlType == typeof(MercuryIPInterfaceXml)) {
                        var ipInterface = Activator.CreateInstance(xmlType) as MercuryIPInterfaceXml;

                        if (ipInterface != null) {
                            ipInterface.IPAddress = IPAddress.ToString();
                            ipInterface.Address = Address;
                            ipInterface.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(SelectedPort);
                            ipInterface.PowerInputMeaning = PowerInputMeaning;
                            interfaceConfig.SpecificXml = ipInterface;
                        }
                        return interfaceConfig;
                    }

                    // Fallback for every other model: bus address, port, power input meaning, door
                    // lock count and door number low range.
                    var interfaceXml = Activator.CreateInstance(xmlType) as MercuryInterfaceXml;

                    if (interfaceXml != null) {
                        interfaceXml.Address = Address;
                        interfaceXml.Port = MercuryInterfaceHelper.ConvertPortTypeToInteger(SelectedPort);
                        interfaceXml.PowerInputMeaning = PowerInputMeaning;
                        interfaceXml.DoorLockCount = DoorLockCount;
                        interfaceXml.DoorNumberLowRange = DoorNumberLowRange;
                        interfaceConfig.SpecificXml = interfaceXml;
                    }
                }
                return interfaceConfig;
            }
        }

        /// <summary>
        /// Settings interface entity Guid
        /// </summary>
        public Guid EntityGuid { get; set; }

        /// <summary>
        /// Must be set before the datastore is queried. LoadConfig and GetUnitVersion return early
        /// while it is null, and the command handlers dereference it.
        /// </summary>
        public IWorkspace Workspace { get; set; }

        public string InterfaceName {
            get { return (string)GetValue(InterfaceNameProperty); }
            set { SetValue(InterfaceNameProperty, value); }
        }

        public Guid AccessControlUnitGuid {
            get { return (Guid)GetValue(AccessControlUnitGuidProperty); }
            set { SetValue(AccessControlUnitGuidProperty, value); }
        }

        /// <summary>
        /// Defaults to true; any load from an entity or item sets it to false.
        /// </summary>
        public bool IsCreationMode {
            get { return (bool)GetValue(IsCreationModeProperty); }
            set { SetValue(IsCreationModeProperty, value); }
        }

        /// <summary>
        /// Defaults to true, and while it is true the add, edit and remove commands cannot execute.
        /// The parameterless constructor leaves it at true.
        /// </summary>
        public bool IsModifiedThroughBusWindow {
            get { return (bool)GetValue(IsModifiedThroughBusWindowProperty); }
            set { SetValue(IsModifiedThroughBusWindowProperty, value); }
        }

        /// <summary>
        /// Set by the entity constructor from the module's interface type through
        /// AccessControlInterfaceTypeHelper.
        /// </summary>
        public bool HasPowerInput { 
            get { return (bool)GetValue(HasPowerInputProperty); }
            set { SetValue(HasPowerInputProperty, value); }
        }

        public AccessControlInterfaceType ParentInterfaceType {
            get { return (AccessControlInterfaceType)GetValue(ParentInterfaceTypeProperty); }
            set { SetValue(ParentInterfaceTypeProperty, value); }
        }

        public Guid ParentEntityGuid {
            get { return (Guid)GetValue(ParentEntityGuidProperty); }
            set { SetValue(ParentEntityGuidProperty, value); }
        }

        public AccessControlInterfaceType SelectedModel {
            get { return (AccessControlInterfaceType)GetValue(SelectedModelProperty); }
            set { SetValue(SelectedModelProperty, value); }
        }

        public MercuryPort SelectedPort {
            get { return (MercuryPort)GetValue(SelectedPortProperty); }
            set { SetValue(SelectedPortProperty, value); }
        }

        public PowerInputMeaning PowerInputMeaning {
            get { return (PowerInputMeaning)GetValue(PowerInputMeaningProperty); }
            set { SetValue(PowerInputMeaningProperty, value); }
        }

        /// <summary>
        /// Defaults to IPAddress.Any. The Configuration getter writes it to lock and IP XML through
        /// ToString.
        /// </summary>
        public IPAddress IPAddress {
            get { return (IPAddress)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        public int DoorLockCount {
            get { return (int)GetValue(DoorLockCountProperty); }
            set { SetValue(DoorLockCountProperty, value); }
        }

        public int DoorNumberLowRange {
            get { return (int)GetValue(DoorNumberLowRangeProperty); }
            set { SetValue(DoorNumberLowRangeProperty, value); }
        }

        public int DoorLockNumber {
            get { return (int)GetValue(DoorLockNumberProperty); }
            set { SetValue(DoorLockNumberProperty, value); }
        }

        public int Router {
            get { return (int)GetValue(RouterProperty); }
            set { SetValue(RouterProperty, value); }
        }

        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(0));
        /// <summary>
        /// These defaults (maximum 31, count 16) apply until the first model change recomputes them
        /// in OnSelectedModelChanged.
        /// </summary>
        public static readonly DependencyProperty AddressRangeMaximumProperty = DependencyProperty.Register("AddressRangeMaximum", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(31));
        public static readonly DependencyProperty CountMaximumProperty = DependencyProperty.Register("CountMaximum", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(16));
        /// <summary>
        /// Initial text only; once a model change runs, GetAddressRangeTooltip supplies text
        /// without spaces around the dash.
        /// </summary>
        public static readonly DependencyProperty AddressRangeTooltipProperty = DependencyProperty.Register("AddressRangeTooltip", typeof(string), typeof(InterfaceConfigurationCtl), new PropertyMetadata("0 - 31"));
        public static readonly DependencyProperty DoorNumberLowRangeProperty = DependencyProperty.Register("DoorNumberLowRange", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(0));
        public static readonly DependencyProperty DoorLockCountProperty = DependencyProperty.Register("DoorLockCount", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(0));
        public static readonly DependencyProperty DoorLockNumberProperty = DependencyProperty.Register("DoorLockNumber", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(0));

        public static readonly DependencyProperty RouterProperty = DependencyProperty.Register("Router", typeof(int), typeof(InterfaceConfigurationCtl), new PropertyMetadata(0));

        /// <summary>
        /// Registered as true so a control built without an entity starts in creation mode.
        /// </summary>
        public static readonly DependencyProperty IsCreationModeProperty =
            DependencyProperty.Register("IsCreationMode", typeof(bool), typeof(InterfaceConfigurationCtl), new PropertyMetadata(true));

        public static readonly DependencyProperty IsModifiedThroughBusWindowProperty =
            DependencyProperty.Register("IsModifiedThroughBusWindow", typeof(bool), typeof(InterfaceConfigurationCtl), new PropertyMetadata(true));

        /// <summary>
        /// Changing it reloads the firmware version through OnAccessControlUnitGuidChanged; setting
        /// the same Guid again does not run the callback.
        /// </summary>
        public static readonly DependencyProperty AccessControlUnitGuidProperty =
            DependencyProperty.Register("AccessControlUnitGuid", typeof(Guid), typeof(InterfaceConfigurationCtl), new PropertyMetadata(Guid.Empty, AccessControlUnitGuidPropertyChangedCallback));

        public static readonly DependencyProperty HasPowerInputProperty =
            DependencyProperty.Register("HasPowerInput", typeof(bool), typeof(InterfaceConfigurationCtl), new PropertyMetadata(false));

        public static readonly DependencyProperty InterfaceNameProperty =
            DependencyProperty.Register("InterfaceName", typeof(string), typeof(InterfaceConfigurationCtl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Default is the enum's default value. Only a change away from it runs LoadModels and
        /// LoadPorts, so a parent that is never set leaves the model list empty.
        /// </summary>
        public static readonly DependencyProperty ParentInterfaceTypeProperty =
            DependencyProperty.Register("ParentInterfaceType", typeof(AccessControlInterfaceType), typeof(InterfaceConfigurationCtl), new PropertyMetadata(OnParentInterfaceTypePropertyChanged));

        public static readonly DependencyProperty ParentEntityGuidProperty =
            DependencyProperty.Register("ParentEntityGuid", typeof(Guid), typeof(InterfaceConfigurationCtl), new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Every change runs OnSelectedModelChanged, which rewrites ports, count maximum and
        /// address limits.
        /// </summary>
        public static readonly DependencyProperty SelectedModelProperty =
            DependencyProperty.Register("SelectedModel", typeof(AccessControlInterfaceType), typeof(InterfaceConfigurationCtl), new PropertyMetadata(default(AccessControlInterfaceType), SelectedModelPropertyChangedCallback));

        /// <summary>
        /// Registered without metadata, so until assigned it holds default(MercuryPort).
        /// </summary>
        public static readonly DependencyProperty SelectedPortProperty =
            DependencyProperty.Register("SelectedPort", typeof(MercuryPort), typeof(InterfaceConfigurationCtl));

        /// <summary>
        /// Replaced with a new list by LoadPorts and OnSelectedModelChanged rather than changed in
        /// place.
        /// </summary>
        public static readonly DependencyProperty PortsProperty =
            DependencyProperty.Register("Ports", typeof(IList<MercuryPort>), typeof(InterfaceConfigurationCtl), new PropertyMetadata(new List<MercuryPort>()));

        /// <summary>
        /// IPAddress.Any as default lets OnCommandEditExecuted tell an untouched address from a set
        /// one.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register("IPAddress", typeof(IPAddress), typeof(InterfaceConfigurationCtl), new PropertyMetadata(IPAddress.Any));

        public static readonly DependencyProperty PowerInputMeaningProperty =
            DependencyProperty.Register("PowerInputMeaning", typeof(PowerInputMeaning), typeof(InterfaceConfigurationCtl), new PropertyMetadata(PowerInputMeaning.DoHaveAnExitSenseInput));

        /// <summary>
        /// Leaves the control in creation mode with no entity, workspace or models; the caller sets
        /// Workspace, ParentInterfaceType and the other properties.
        /// </summary>
        public InterfaceConfigurationCtl() {
            InitializeComponent();
        }

        /// <summary>
        /// Walks ParentInterfaceModule links upward and returns the type of the highest module it
        /// can load. For a chain child, gateway, root it returns the root's type; without a proxy,
        /// parent Guid or loadable parent it returns the module's own type.
        /// </summary>
        private static AccessControlInterfaceType GetUpstreamInterfaceType(IBOInterfaceModule interfaceModule, IDatastoreProxy proxy) {
            Guid parentInterfaceGuid = interfaceModule.ParentInterfaceModule;
            if (parentInterfaceGuid != Guid.Empty && proxy != null) {
                var parentInterface = proxy.EntityManager.GetEntity<IBOInterfaceModule>(parentInterfaceGuid);

                // Recursion ends at the first ancestor whose parent is empty or cannot be loaded
                // from the datastore.
                if (parentInterface != null)
                    return GetUpstreamInterfaceType(parentInterface, proxy);
            }

            return interfaceModule.InterfaceType;
        }

        /// <summary>
        /// Order matters. The upstream type comes first because every port conversion uses it. The
        /// unit version is read before ParentInterfaceType is set because that setter runs
        /// LoadModels, which filters models by version. The entity's own model is assigned after
        /// the parent type because LoadModels resets SelectedModel to the first supported model.
        /// </summary>
        public InterfaceConfigurationCtl(IWorkspace workspace, IBOInterfaceModule interfaceModule, bool isModifiedThroughBusWindow) : this() {
            m_entity = interfaceModule;
            Workspace = workspace;
            if (interfaceModule != null) {
                m_upstreamInterfaceType = GetUpstreamInterfaceType(interfaceModule, workspace.Proxy);
                // Reads through the Workspace property, so Workspace must be assigned before this
                // call.
                GetUnitVersion(interfaceModule);
                IsCreationMode = false;
                IsModifiedThroughBusWindow = isModifiedThroughBusWindow;
                HasPowerInput = AccessControlInterfaceTypeHelper.InterfaceHasPowerInput(interfaceModule.InterfaceType);
                var parentGuid = interfaceModule.ParentInterfaceModule;

                // If the parent cannot be loaded, ParentInterfaceType keeps its default, no models
                // or ports are loaded, and ParentEntityGuid stays empty.
                if (parentGuid != Guid.Empty && workspace != null && workspace.Proxy != null) {
                    var parentInterface = workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(parentGuid);
                    if (parentInterface != null) {
                        ParentInterfaceType = parentInterface.InterfaceType;
                        ParentEntityGuid = parentGuid;
                    }
                }

                EntityGuid = interfaceModule.EntityGuid;
                InterfaceName = interfaceModule.Name;

                // Field values are copied only when the entity's XML is Mercury XML; for any other
                // XML the model, address and port keep their defaults.
                var interfaceSpecificXml = interfaceModule.SpecificXmlObject as MercuryInterfaceXml;
                if (interfaceSpecificXml != null) {
                    SelectedModel = interfaceModule.InterfaceType;
                    Address = interfaceSpecificXml.Address;
                    SelectedPort = MercuryInterfaceHelper.ConvertIntegerToPortType(interfaceSpecificXml.Port, m_upstreamInterfaceType);
                    PowerInputMeaning = interfaceSpecificXml.PowerInputMeaning;
                    DoorLockCount = interfaceSpecificXml.DoorLockCount;
                    DoorNumberLowRange = interfaceSpecificXml.DoorNumberLowRange;

                    // IP and lock XML add fields on top of the base Mercury XML. An object of
                    // either type also passed the cast above, so these extend the values already
                    // copied.
                    var mercuryIPInterfaceXML = interfaceModule.SpecificXmlObject as MercuryIPInterfaceXml;
                    if (mercuryIPInterfaceXML != null) {
                        IPAddress = mercuryIPInterfaceXML.GetIPAddress();
                    }

                    var mercuryLockInterfaceXML = interfaceModule.SpecificXmlObject as MercuryLockInterfaceXml;
                    if (mercuryLockInterfaceXML != null) {
                        Router = mercuryLockInterfaceXML.Router;
                        DoorLockNumber = mercuryLockInterfaceXML.DoorLockNumber;
                    }
                }

                

                // Fills the child collections from the stored child modules. It also sets
                // AccessControlUnitGuid, which reloads the unit version if the Guid differs from
                // the current one.
                LoadConfig(interfaceModule);
            }
        }

        /// <summary>
        /// Returns true when the check fails. Only MercuryIO16 and Mercury1035 produce typed
        /// generated items (R8Input8Output and EasyMerc), so only those models can fail; for
        /// example low 165 and count 6 cover addresses 165 to 170 and fail.
        /// </summary>
        public bool ValidateDoorNumber170IsInRange() {
            var result = false;
            var interfaces = PopulateChildItem(DoorNumberLowRange, DoorLockCount, SelectedModel);

            if (interfaces.Any(x => x.Address == 170 && (
                                        x.InterfaceType == AccessControlInterfaceType.MercuryEasyMerc ||
                                        x.InterfaceType == AccessControlInterfaceType.MercuryR8Input8Output))) {

                EmoMessageBox.Show(TLanguage.GetString(67122470), string.Empty, TLanguage.GetString(25),
                    EmoMessageBoxImage.Error, null);

                // The error message is shown before returning true, so callers need not report it
                // again.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns false at the first port and address pair used twice among the active items,
        /// after showing an error.
        /// </summary>
        public bool ValidateInterfaceAddressPortIfAlreadyExists() {
            var validationdict = new Dictionary<MercuryPort, List<int>>();
            // Lock-style items are left out here; ValidateDoorLockNumberIsUnique checks them by
            // door lock number instead.
            foreach (var item in from x in m_interfaces where x.InterfaceType != AccessControlInterfaceType.MercuryLockInterfaceStrawMode && x.InterfaceType != AccessControlInterfaceType.MercuryLockInterfaceHalfStepMode && x.InterfaceType != AccessControlInterfaceType.MercuryLockInterfaceFullStepMode && x.InterfaceType != AccessControlInterfaceType.MercuryV14Transient && x.InterfaceType != AccessControlInterfaceType.MercuryEPSM select x) {
                // Each port keeps its own list of addresses seen so far, so the same address on
                // two different ports is accepted.
                if (validationdict.ContainsKey(item.Port)) {
                    if (validationdict[item.Port].Contains(item.Address)) {
                        EmoMessageBox.Show(TLanguage.GetString(67109016), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error, null);
                        return false;
                    }

                    validationdict[item.Port].Add(item.Address);
                } else {
                    validationdict.Add(item.Port, new List<int> { item.Address });
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false at the first door lock number repeated among the five lock-style types in
        /// m_interfaces, after showing an error. Items with no lock number read from XML all share
        /// the same value and count as duplicates of each other.
        /// </summary>
        public bool ValidateDoorLockNumberIsUnique() {
            var validationDoorNumber = new List<int>();
            foreach (var item in m_interfaces.Where(x => x.InterfaceType == AccessControlInterfaceType.MercuryLockInterfaceStrawMode
                                                        || x.InterfaceType == AccessControlInterfaceType.MercuryLockInterfaceHalfStepMode
                                                        || x.InterfaceType == AccessControlInterfaceType.MercuryLockInterfaceFullStepMode
                                                        || x.InterfaceType == AccessControlInterfaceType.MercuryV14Transient
                                                        || x.InterfaceType == AccessControlInterfaceType.MercuryEPSM)) {
                if (validationDoorNumber.Contains(item.DoorLockNumber)) {
                    EmoMessageBox.Show(TLanguage.GetString(67121524), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error, null);
                    return false;
                }

                validationDoorNumber.Add(item.DoorLockNumber);
            }

            return true;
        }

        /// <summary>
        /// Checks the edited module's port and address against its siblings stored under the same
        /// parent. It works from the datastore, not from m_interfaces.
        /// </summary>
        public bool Validate() {
            // Without an entity, workspace or proxy there is nothing stored to compare with, so
            // validation passes.
            if (m_entity == null || Workspace == null || Workspace.Proxy == null) {
                return true;
            }

            var parentInterfaceModule = m_entity.ParentInterfaceModule;

            if (parentInterfaceModule == Guid.Empty) {
                return true;
            }

            var parentInterface = Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(parentInterfaceModule);

            if (parentInterface == null) {
                return true;
            }

            // Siblings are read from the parent's stored child list, so unsaved siblings are not
            // considered.
            foreach (var childInterfaceGuid in parentInterface.ChildInterfaceModules) {
                // Do not check against the modified item
                if (childInterfaceGuid == m_entity.EntityGuid) {
                    continue;
                }

                var childInterface = Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(childInterfaceGuid);

                if (childInterface == null) {
                    continue;
                }

                // Siblings without Mercury XML are skipped, and so are lock interfaces, which are
                // not compared by port and address.
                var xml = childInterface.SpecificXmlObject as MercuryInterfaceXml;

                if (xml != null) {
                    var lockInterface = childInterface.SpecificXmlObject as MercuryLockInterfaceXml;
                    if (lockInterface != null) {
                        continue;
                    }

                    // The stored integer port is compared with the enum's numeric value of
                    // SelectedPort.
                    if (xml.Port == (int)SelectedPort && xml.Address == Address) {
                        EmoMessageBox.Show(TLanguage.GetString(67109016), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error, null);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the config.
        /// </summary>
        public void LoadConfig(InterfaceItem interfaceModule) {
            // Fills the control from an item held in memory. Its ChildItemsIfChanged, when not
            // null, is used instead of the datastore so edits not yet saved are kept. Neither
            // child collection is cleared first, so each call appends.
            if (interfaceModule == null) {
                return;
            }

            // Set before the Workspace check, so even without a workspace a given item takes the
            // control out of creation mode.
            IsCreationMode = false;

            if (Workspace == null) {
                return;
            }

            // A new unit Guid runs OnAccessControlUnitGuidChanged and reloads the firmware
            // version.
            AccessControlUnitGuid = interfaceModule.AccessControlUnitGuid;
            IsCreationMode = false;
            EntityGuid = interfaceModule.EntityGuid;
            InterfaceName = interfaceModule.InterfaceName;

            // The stored model is applied only if the current parent type offers it; otherwise the
            // model chosen by LoadModels stays.
            if (m_models.Contains(interfaceModule.InterfaceType)) {
                SelectedModel = interfaceModule.InterfaceType;
            }

            if (Workspace == null) {
                return;
            }

            // A null list means the item's children were not edited in memory, so they are rebuilt
            // from the stored child modules.
            if (interfaceModule.ChildItemsIfChanged == null) {
                var editedModule = Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(interfaceModule.EntityGuid);

                if (editedModule != null) {
                    foreach (var childInterface in editedModule.ChildInterfaceModules.Select(guid => Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(guid))) {
                        if (childInterface == null) {
                            continue;
                        }
                        var item = new InterfaceItem {
                            EntityGuid = childInterface.EntityGuid,
                            InterfaceType = childInterface.InterfaceType,
                            InterfaceName = childInterface.Name,
                        };

                        var interfaceXml = childInterface.SpecificXmlObject as MercuryInterfaceXml;
                        if (interfaceXml != null) {
                            item.Address = interfaceXml.Address;
                            item.Port = MercuryInterfaceHelper.ConvertIntegerToPortType(interfaceXml.Port, m_upstreamInterfaceType);

                            var lockXml = interfaceXml as MercuryLockInterfaceXml;

                            if (lockXml != null) {
                                item.Router = lockXml.Router;
                                item.DoorLockNumber = lockXml.DoorLockNumber;
                            }

                            var ipXml = interfaceXml as MercuryIPInterfaceXml;

                            if (ipXml != null) {
                                item.IPAddress = ipXml.IPAddress;
                            }
                        }

                        // Deletion is read from the stored XmlInfo and not from the specific XML.
                        // A null result keeps the child as active.
                        var deserializedXml = InterfaceModuleXml.Deserialize(childInterface.XmlInfo);

                        if (deserializedXml != null && deserializedXml.ToBeDeleted) {
                            item.ToBeDeleted = deserializedXml.ToBeDeleted;
                            m_deletedInterfaces.Add(item);
                        } else {
                            // Kept children get a null ChildItemsIfChanged, so a later load of
                            // that child reads its own children from the datastore.
                            item.ChildItemsIfChanged = null;
                            m_interfaces.Add(item);
                        }
                    }
                }
            } else {
                // Null entries are skipped. Each copy is a new InterfaceItem, so editing here
                // leaves the caller's items unchanged. Power input meaning is not among the copied
                // fields.
                foreach (var childItem in interfaceModule.ChildItemsIfChanged) {
                    if (childItem != null) {
                        var child = new InterfaceItem {
                            EntityGuid = childItem.EntityGuid,
                            InterfaceType = childItem.InterfaceType,
                            InterfaceName = childItem.InterfaceName,
                            Address = childItem.Address,
                            Port = childItem.Port,
                            Router = childItem.Router,
                            DoorLockNumber = childItem.DoorLockNumber,
                            IPAddress = childItem.IPAddress
                        };

                        // Items already marked for deletion in memory go to the deleted collection
                        // and stay out of the visible list.
                        if (childItem.ToBeDeleted) {
                            child.ToBeDeleted = childItem.ToBeDeleted;
                            m_deletedInterfaces.Add(child);
                        } else {
                            child.ChildItemsIfChanged = null;
                            m_interfaces.Add(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the config.
        /// </summary>
        public void LoadConfig(IBOInterfaceModule boInterfaceModule) {
            // Fills the control from a stored entity. Unlike the item overload it never takes a
            // list of in-memory children, and it also appends without clearing.
            if (boInterfaceModule == null) {
                return;
            }

            // Taken from the entity's Unit field; a change reloads the firmware version through
            // the property callback.
            AccessControlUnitGuid = boInterfaceModule.Unit;
            IsCreationMode = false;
            EntityGuid = boInterfaceModule.EntityGuid;
            InterfaceName = boInterfaceModule.Name;

            // Applied only if the model is among those LoadModels offered for the current parent
            // type.
            if (m_models.Contains(boInterfaceModule.InterfaceType)) {
                SelectedModel = boInterfaceModule.InterfaceType;
            }

            if (Workspace == null) {
                return;
            }

            // Each child Guid is resolved from the datastore; children that cannot be loaded are
            // skipped.
            foreach (var childInterface in boInterfaceModule.ChildInterfaceModules.Select(guid => Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(guid))) {
                if (childInterface == null) {
                    continue;
                }

                var item = new InterfaceItem {
                    EntityGuid = childInterface.EntityGuid,
                    InterfaceType = childInterface.InterfaceType,
                    InterfaceName = childInterface.Name,
                };

                var interfaceXml = childInterface.SpecificXmlObject as MercuryInterfaceXml;
                if (interfaceXml != null) {
                    item.Address = interfaceXml.Address;
                    item.Port = MercuryInterfaceHelper.ConvertIntegerToPortType(interfaceXml.Port, m_upstreamInterfaceType);

                    var lockXml = interfaceXml as MercuryLockInterfaceXml;
                    if (lockXml != null) {
                        item.Router = lockXml.Router;
                        item.DoorLockNumber = lockXml.DoorLockNumber;
                    }

                    var ipXml = interfaceXml as MercuryIPInterfaceXml;
                    if (ipXml != null) {
                        item.IPAddress = ipXml.IPAddress;
                    }
                }

                var xml = InterfaceModuleXml.Deserialize(childInterface.XmlInfo);

                // A child flagged ToBeDeleted in its stored XmlInfo starts out in the deleted
                // collection.
                if (xml != null && xml.ToBeDeleted) {
                    item.ToBeDeleted = xml.ToBeDeleted;
                    m_deletedInterfaces.Add(item);
                } else {
                    item.ChildItemsIfChanged = null;
                    m_interfaces.Add(item);
                }
            }
        }

        /// <summary>
        /// Populates the child item.
        /// </summary>
        /// <param name="low">The low.</param>
        /// <param name="count">The count.</param>
        /// <param name="ifaceType">Type of the iface.</param>
        private List<InterfaceItem> PopulateChildItem(int low, int count, AccessControlInterfaceType ifaceType) {
            // Type given to each generated item: MercuryIO16 yields R8Input8Output items,
            // Mercury1035 yields EasyMerc items, and any other model yields items typed None.
            var pollingType = AccessControlInterfaceType.None;

            if (ifaceType == AccessControlInterfaceType.MercuryIO16) {
                pollingType = AccessControlInterfaceType.MercuryR8Input8Output;
            } else if (ifaceType == AccessControlInterfaceType.Mercury1035) {
                pollingType = AccessControlInterfaceType.MercuryEasyMerc;
            }

            var interfaceItems = new List<InterfaceItem>();

            // Covers low to low + count - 1 inclusive. Count 3 from low 5 gives 5, 6, 7; a count
            // of zero or less gives an empty list.
            for (var i = low; i <= (((count + low) - 1)); i++) {
                interfaceItems.Add(new InterfaceItem {Address = i, InterfaceType = pollingType});
            }

            return interfaceItems;
        }

        /// <summary>
        /// Does nothing without a module, a unit Guid or a workspace, leaving m_unitVersion as it
        /// was.
        /// </summary>
        private void GetUnitVersion(IBOInterfaceModule interfaceModule) {
            if (interfaceModule == null || interfaceModule.Unit == Guid.Empty || Workspace == null) {
                return;
            }

            var unit = Workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(interfaceModule.Unit);
            GetUnitVersion(unit);
        }

        /// <summary>
        /// Only Mercury units are read. The version is replaced only when the descriptor exists and
        /// its FirmwareVersion parses, so an unparsable string keeps the previous value.
        /// </summary>
        private void GetUnitVersion(IBOAccessControlUnit boUnit) {
            if (boUnit == null) {
                return;
            }

            if (boUnit.AccessControlUnitType == AccessControlUnitType.Mercury) {
                var descriptor = DeviceExtensionManager.Instance.GetDescriptor(boUnit.ExtensionType, boUnit.SpecificExtensionXml);
                Version version;
                if (descriptor != null && Version.TryParse(descriptor.FirmwareVersion, out version)) {
                    m_unitVersion = version;
                }
            }
        }

        /// <summary>
        /// Ports come from the parent interface type. The selected port is kept if still offered;
        /// otherwise it becomes the first port, or default(MercuryPort) when the list is empty.
        /// </summary>
        private void LoadPorts() {
            Ports = new List<MercuryPort>(MercuryInterfaceHelper.GetPortsForInterface(ParentInterfaceType));

            if (!Ports.Contains(SelectedPort)) {
                SelectedPort = Ports.FirstOrDefault();
            }
        }

        /// <summary>
        /// Rebuilds the model list for the parent type, keeping only types supported by the current
        /// firmware version.
        /// </summary>
        private void LoadModels() {
            m_models.Clear();

            foreach (var interfaceType in MercuryInterfaceHelper.GetSerialInterfacesForModel(ParentInterfaceType)) {
                if (MercuryInterfaceHelper.InterfaceIsSupportedForUnitVersion(interfaceType, m_unitVersion)) {
                    m_models.Add(interfaceType);
                }
            }

            // Selecting the first model runs OnSelectedModelChanged if the value differs; with no
            // models the enum's default is selected.
            SelectedModel = m_models.FirstOrDefault();
        }

        /// <summary>
        /// Chooses the ports for the new model. 1501L, SMC1501 and LockGateway are fixed to Com3
        /// and 1501_7 to Com4. Every other model, and any model not supported by the firmware
        /// version, gets the parent type's ports through LoadPorts.
        /// </summary>
        private void OnSelectedModelChanged() {
            var selected = SelectedModel;
            if (MercuryInterfaceHelper.InterfaceIsSupportedForUnitVersion(SelectedModel, m_unitVersion)) {
                if (SelectedModel == AccessControlInterfaceType.Mercury1501L || SelectedModel == AccessControlInterfaceType.SMC1501 || SelectedModel == AccessControlInterfaceType.MercuryLockGateway) {
                    Ports = new List<MercuryPort> { MercuryPort.Com3 };
                    SelectedPort = MercuryPort.Com3;
                } else if (MercuryInterfaceHelper.InterfaceIsSupportedForUnitVersion(SelectedModel, m_unitVersion) && SelectedModel == AccessControlInterfaceType.Mercury1501_7) {
                    Ports = new List<MercuryPort> { MercuryPort.Com4 };
                    SelectedPort = MercuryPort.Com4;
                } else if (MercuryInterfaceHelper.InterfaceIsSupportedForUnitVersion(SelectedModel, m_unitVersion) && (selected == AccessControlInterfaceType.Mercury1035 || selected == AccessControlInterfaceType.MercuryIO16)) {
                        LoadPorts();
                        SelectedModel = selected;
                } else {
                    LoadPorts();
                }
            } else {
                LoadPorts();
            }

            // Limits are recomputed after the ports so they match the model finally selected.
            CountMaximum = SelectedModel == AccessControlInterfaceType.MercuryIO16 ? 10 : 16;
            
            AddressRangeMaximum = GetAddressRangeMaximum(SelectedModel);
            AddressRangeTooltip = GetAddressRangeTooltip(SelectedModel);
        }

        /// <summary>
        /// Upper bound for bus addresses by model: 7 for 1501_7, 254 for 1035, MR16In and IO16, no
        /// practical limit for EasyMerc and R8Input8Output, and 31 for the rest.
        /// </summary>
        private static int GetAddressRangeMaximum(AccessControlInterfaceType selectedModel) {
            switch (selectedModel) {
                case AccessControlInterfaceType.Mercury1501_7:
                    return 7;
                case AccessControlInterfaceType.Mercury1035:
                case AccessControlInterfaceType.MercuryMR16In:
                case AccessControlInterfaceType.MercuryIO16:
                    return 254;
                case AccessControlInterfaceType.MercuryEasyMerc:
                case AccessControlInterfaceType.MercuryR8Input8Output:
                    return int.MaxValue;
                default:
                    return 31;
            }
        }

        /// <summary>
        /// Tooltip text for the address range; models not listed, EasyMerc and R8Input8Output among
        /// them, get "0-31".
        /// </summary>
        private static string GetAddressRangeTooltip(AccessControlInterfaceType selectedModel) {
            switch (selectedModel) {
                case AccessControlInterfaceType.Mercury1501_7:
                    return "0-7";
                case AccessControlInterfaceType.Mercury1035:
                case AccessControlInterfaceType.MercuryMR16In:
                case AccessControlInterfaceType.MercuryIO16:
                    return "0-254";
                default:
                    return "0-31";
            }
        }

        /// <summary>
        /// Unlike GetUnitVersion(IBOInterfaceModule) it does not check for an empty Guid; a unit
        /// that cannot be loaded leaves the version unchanged.
        /// </summary>
        private void OnAccessControlUnitGuidChanged() {
            if (Workspace != null) {
                var unit = Workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(AccessControlUnitGuid);
                GetUnitVersion(unit);
            }
        }

        /// <summary>
        /// Static callback required by the dependency property; it forwards to the owning control's
        /// instance method.
        /// </summary>
        private static void OnParentInterfaceTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var ctl = d as InterfaceConfigurationCtl;

            if (ctl != null) {
                ctl.OnParentInterfaceTypeChanged();
            }
        }

        /// <summary>
        /// Forwards model changes to the instance method; objects of any other type are ignored.
        /// </summary>
        private static void SelectedModelPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var ctl = d as InterfaceConfigurationCtl;

            if (ctl != null) {
                ctl.OnSelectedModelChanged();
            }
        }

        /// <summary>
        /// Forwards unit Guid changes to the instance method so the firmware version follows the
        /// unit.
        /// </summary>
        private static void AccessControlUnitGuidPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var ctl = d as InterfaceConfigurationCtl;

            if (ctl != null) {
                ctl.OnAccessControlUnitGuidChanged();
            }
        }

        /// <summary>
        /// Models first, then ports. LoadModels can change SelectedModel, whose callback may
        /// already reload ports, and LoadPorts then applies the parent's port list.
        /// </summary>
        private void OnParentInterfaceTypeChanged() {
            LoadModels();
            LoadPorts();
        }

        /// <summary>
        /// Adding a child needs the AddAccessControlUnits privilege on the unit and is blocked
        /// while editing through the bus window.
        /// </summary>
        private void OnCommandAddCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (IsModifiedThroughBusWindow) {
                e.CanExecute = false;
                return;
            }

            var canExecute = Workspace.Privileges.HasPrivilege(AccessControlUnitGuid, Privilege.AddAccessControlUnits);
            e.CanExecute = canExecute;
        }

        /// <summary>
        /// Opens a nested dialog whose parent type is this control's selected model, so it offers
        /// the models that can sit under it. A confirmed result becomes a new item with an empty
        /// Guid, meaning it is not saved yet.
        /// </summary>
        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e) {
            using (var dlg = new InterfaceConfigurationDlg(Workspace, true)) {
                dlg.IsCreationMode = true;
                dlg.AccessControlUnitGuid = AccessControlUnitGuid;
                dlg.ParentInterfaceType = SelectedModel;
                var result = dlg.ShowDialog();

                if (result == true) {
                    // 1501L and SMC1501 keep the name typed in the dialog; other models get their
                    // description followed by the port text and address in parentheses.
                    var item = new InterfaceItem {
                        Address = dlg.Address,
                        EntityGuid = Guid.Empty,
                        InterfaceType = dlg.SelectedModel,
                        InterfaceName = dlg.SelectedModel == AccessControlInterfaceType.Mercury1501L || dlg.SelectedModel == AccessControlInterfaceType.SMC1501 ?
                                            dlg.InterfaceName :
                                                                   string.Format("{0} ({1} - {2})", dlg.SelectedModel.GetDescription(), dlg.SelectedPort.ConvertEnumToText(), dlg.Address),
                        Port = dlg.SelectedPort,
                        DoorLockNumber = dlg.DoorLockNumber,
                        Router = dlg.Router
                    };

                    // The new item is shown in the list and scrolled into view.
                    m_interfaces.Add(item);
                    ((System.Collections.IList)dlg.AllChildInterfaces).Add(item);
                    m_lstChildInterfaces.ScrollIntoView(item);
                }
            }
        }

        /// <summary>
        /// Editing needs only a selected item; no privilege is checked here, but the bus-window
        /// block still applies.
        /// </summary>
        private void OnCommandEditCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (IsModifiedThroughBusWindow) {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = m_lstChildInterfaces.SelectedItem != null;
        }

        /// <summary>
        /// Copies the selected item into a nested dialog and, on confirmation, writes the values
        /// back into the same item, so the list entry changes in place.
        /// </summary>
        private void OnCommandEditExecuted(object sender, ExecutedRoutedEventArgs e) {
            var selectedItem = m_lstChildInterfaces.SelectedItem as InterfaceItem;

            if (selectedItem == null)
                return;

            using (var dlg = new InterfaceConfigurationDlg(Workspace, true)) {
                dlg.IsCreationMode = false;
                dlg.AccessControlUnitGuid = AccessControlUnitGuid;
                dlg.ParentInterfaceType = SelectedModel;
                dlg.Address = selectedItem.Address;

                IPAddress ipAddress;

                // A stored IP address that does not parse leaves the dialog at its IPAddress.Any
                // default.
                if (IPAddress.TryParse(selectedItem.IPAddress, out ipAddress)) {
                    dlg.IPAddress = ipAddress;
                }

                dlg.SelectedModel = selectedItem.InterfaceType;
                dlg.SelectedPort = selectedItem.Port;
                dlg.InterfaceName = selectedItem.InterfaceName;
                dlg.DoorLockNumber = selectedItem.DoorLockNumber;
                dlg.Router = selectedItem.Router;

                var result = dlg.ShowDialog();

                if (result == true) {
                    selectedItem.Address = dlg.Address;
                    // An address left at the IPAddress.Any default is stored as an empty string;
                    // any other address is stored as text.
                    selectedItem.IPAddress = dlg.IPAddress == IPAddress.Any ? string.Empty : dlg.IPAddress.ToString();
                    selectedItem.InterfaceType = dlg.SelectedModel;
                    selectedItem.Port = dlg.SelectedPort;
                    selectedItem.InterfaceName = dlg.InterfaceName;
                    selectedItem.DoorLockNumber = dlg.DoorLockNumber;
                    selectedItem.Router = dlg.Router;
                }
            }
        }

        /// <summary>
        /// Removal needs the DeleteAccessControlUnits privilege and at least one selected item, and
        /// every saved item selected must pass CanRemoveInterface.
        /// </summary>
        private void OnCommandRemoveCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (IsModifiedThroughBusWindow) {
                e.CanExecute = false;
                return;
            }

            var canExecute = Workspace.Privileges.HasPrivilege(AccessControlUnitGuid, Privilege.DeleteAccessControlUnits);
            if (m_lstChildInterfaces.SelectedItems == null || m_lstChildInterfaces.SelectedItems.Count <= 0 || !canExecute) {
                e.CanExecute = false;
                return;
            }
            
            e.CanExecute = true;
            
            // Items with an empty Guid were added in this session and have no stored entity, so
            // they need no check.
            foreach (var item in m_lstChildInterfaces.SelectedItems.OfType<InterfaceItem>()) {
                if (item.EntityGuid == Guid.Empty) {
                    continue;
                }

                var boItem = Workspace.Proxy.EntityManager.GetEntity<IBOInterfaceModule>(item.EntityGuid);

                if (!CanRemoveInterface(boItem)) {
                    e.CanExecute = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Marks each selected item for deletion. Unsaved items are dropped; saved ones move to
        /// m_deletedInterfaces so Configuration and AllInterfaces still carry them.
        /// </summary>
        private void OnCommandRemoveExecuted(object sender, ExecutedRoutedEventArgs e) {
            var lst = new List<InterfaceItem>();

            // Collected first because removing items from m_interfaces changes the list's
            // SelectedItems while it is being enumerated.
            foreach (var item in m_lstChildInterfaces.SelectedItems.Cast<InterfaceItem>().Where(item => item != null)) {
                item.ToBeDeleted = true;
                lst.Add(item);
            }

            // An empty ChildItemsIfChanged replaces any children held in memory for a removed
            // item.
            foreach (var item in lst) {
                m_interfaces.Remove(item);
                item.ChildItemsIfChanged = new List<InterfaceItem>();

                if (item.EntityGuid != Guid.Empty) {
                    m_deletedInterfaces.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns false when the entity or its unit cannot be loaded. Mercury bus interface types
        /// can be removed in any state; any other module needs a running unit and must not be
        /// running itself.
        /// </summary>
        private bool CanRemoveInterface(IBOInterfaceModule interfaceModule) {
            if (interfaceModule == null) {
                return false;
            }

            var unit = Workspace.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(interfaceModule.Unit);

            if (unit == null) {
                return false;
            }

            if (AccessControlInterfaceTypeHelper.MercuryBusInterfaceTypes.Contains(interfaceModule.InterfaceType)) {
                return true;
            }

            // Checked after the bus-type test, so only types that are not bus types depend on the
            // unit and module running states.
            if (!unit.Running) {
                return false;
            }

            if (interfaceModule.Running) {
                return false;
            }

            return true;
        }
    }
}
