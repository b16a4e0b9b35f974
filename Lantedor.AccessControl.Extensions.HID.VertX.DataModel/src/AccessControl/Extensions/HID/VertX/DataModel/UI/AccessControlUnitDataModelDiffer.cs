/*
 * Turns an access control unit's XML into a tree of differ elements and decides which elements of
 * two such trees belong together. IBOAccessControlUnitDiffer.Build creates the root UnitElement.
 * Each constructor passes the XML child names it expects, together with a nested class for each,
 * to BODifferUtil.Generate, so the class nesting mirrors the XML nesting. The Find overrides take
 * an element and return the child of this element that corresponds to it. Single settings pair by
 * name alone, while repeatable sections and their entries pair by key values such as Type and
 * InterfaceID, Address, or ModuleType and Group. Change records one difference and keeps the old
 * element, the new one or both, depending on its ChangeDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI;
public partial class IBOAccessControlUnitDiffer
{
    /// <summary>
    /// Root of one unit's tree; Build creates it with a null parent. Its Find override picks a
    /// pairing rule per child name, while each nested Find override handles a single kind of entry.
    /// </summary>
    private class UnitElement : ElementWithChildren
    {
        /// <summary>
        /// Seventeen single settings are generated with minOccurrences: 1, then the four sections
        /// ADValue, EEPROM, LocalA2D and LocalDebounce without it. Children holds them in this
        /// order. Because Find returns the first child with a setting's name, a second child with
        /// the same setting name would never be returned.
        /// </summary>
        internal UnitElement(Element parent, XElement element) : base(parent, element)
        {
            Children.AddRange(BODifferUtil.Generate(this, element, "AppVersion", typeof(AppVersionElement), minOccurrences: 1));
            Children.AddRange(BODifferUtil.Generate(this, element, "BoardType", typeof(BoardTypeElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "DHCPNameResolution", typeof(DHCPNameResolutionElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "DiscoveryPort", typeof(DiscoveryPortElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "Gateway", typeof(GatewayElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "InternalID", typeof(InternalIDElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "IsDHCP", typeof(IsDHCPElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "MixedMode", typeof(MixedModeElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "MonitorACFailed", typeof(MonitorACFailedElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "MonitorBatFailed", typeof(MonitorBatFailedElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "Name", typeof(NameElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "NetMask", typeof(NetMaskElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "OfflineScheduleTypes",typeof(OfflineScheduleTypesElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "SerialNumber", typeof(SerialNumberElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "SharedSeed", typeof(SharedSeedElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "StaticIP", typeof(StaticIPElement), minOccurrences:1));
            Children.AddRange(BODifferUtil.Generate(this, element, "TranslatedHostAddress", typeof(TranslatedHostAddressElement), minOccurrences:1));

            Children.AddRange(BODifferUtil.Generate(this, element, "ADValue", typeof(ADValueElement))); //no min occurrences
            Children.AddRange(BODifferUtil.Generate(this, element, "EEPROM", typeof(EEPROMElement))); //no min occurrences
            Children.AddRange(BODifferUtil.Generate(this, element, "LocalA2D", typeof(LocalA2DElement))); //no min occurrences
            Children.AddRange(BODifferUtil.Generate(this, element, "LocalDebounce", typeof(LocalDebounceElement))); //no min occurrences
        }

        /// <summary>
        /// Returns the counterpart of element among this unit's children, or null when there is
        /// none. EEPROM and ADValue sections are told apart by their Type and InterfaceID values,
        /// LocalA2D and LocalDebounce by their Address value, and every other name by the name
        /// alone.
        /// </summary>
        public override Element? Find(Element element)
        {
            Element? child;
            if (element.Name == "EEPROM" || element.Name == "ADValue")
            {
                // The key values come from the incoming element's first Type and InterfaceID
                // children.
                var type = element.Children.Where(e => e.Name == "Type").Select(e => e.Value).FirstOrDefault();
                var ifid = element.Children.Where(e => e.Name == "InterfaceID").Select(e => e.Value).FirstOrDefault();

                // A candidate needs the same name and exactly one Type child and exactly one
                // InterfaceID child with the matching values. Because of Count() == 1, a candidate
                // with two matching Type children is skipped. Example: an incoming EEPROM with
                // Type "2" and InterfaceID "0" matches the first EEPROM child with those values,
                // never an ADValue child with the same keys.
                child = Children.Where(e => e.Name == element.Name
                        && e.Children.Where(f => f.Name == "Type" && f.Value == type).Count() == 1
                        && e.Children.Where(f => f.Name == "InterfaceID" && f.Value == ifid).Count() == 1)
                    .FirstOrDefault();
            }
            else if (element.Name == "LocalA2D" || element.Name == "LocalDebounce")
            {
                var address = element.Children.Where(e => e.Name == "Address").Select(e => e.Value).FirstOrDefault();

                // Same rule keyed on Address alone; because the names must also match, a LocalA2D
                // at Address "5" is never paired with a LocalDebounce at Address "5".
                child = Children.Where(e => e.Name == element.Name
                        && e.Children.Where(f => f.Name == "Address" && f.Value == address).Count() == 1)
                    .FirstOrDefault();
            }
            else
            {
                // For settings the name is the whole key.
                child = Children.Where(e => e.Name == element.Name).FirstOrDefault();
            }

            return child;
        }

        /// <summary>
        /// This and the other classes derived from ElementWithoutChildren only forward to the base
        /// constructor; each one gives Generate a distinct type for its child name.
        /// </summary>
        class AppVersionElement : ElementWithoutChildren
        {
            public AppVersionElement(Element parent, XElement element) : base(parent, element) { }
        }

        class BoardTypeElement : ElementWithoutChildren
        {
            public BoardTypeElement(Element parent, XElement element) : base(parent, element) { }
        }

        class DHCPNameResolutionElement : ElementWithoutChildren
        {
            public DHCPNameResolutionElement(Element parent, XElement element) : base(parent, element) { }
        }

        class DiscoveryPortElement : ElementWithoutChildren
        {
            public DiscoveryPortElement(Element parent, XElement element) : base(parent, element) { }
        }

        class GatewayElement : ElementWithoutChildren
        {
            public GatewayElement(Element parent, XElement element) : base(parent, element) { }
        }

        class InternalIDElement : ElementWithoutChildren
        {
            public InternalIDElement(Element parent, XElement element) : base(parent, element) { }
        }

        class IsDHCPElement : ElementWithoutChildren
        {
            public IsDHCPElement(Element parent, XElement element) : base(parent, element) { }
        }

        class MixedModeElement : ElementWithoutChildren
        {
            public MixedModeElement(Element parent, XElement element) : base(parent, element) { }
        }

        class MonitorACFailedElement : ElementWithoutChildren
        {
            public MonitorACFailedElement(Element parent, XElement element) : base(parent, element) { }
        }

        class MonitorBatFailedElement : ElementWithoutChildren
        {
            public MonitorBatFailedElement(Element parent, XElement element) : base(parent, element) { }
        }

        class NameElement : ElementWithoutChildren
        {
            public NameElement(Element parent, XElement element) : base(parent, element) { }
        }

        class NetMaskElement : ElementWithoutChildren
        {
            public NetMaskElement(Element parent, XElement element) : base(parent, element) { }
        }

        class OfflineScheduleTypesElement : ElementWithoutChildren
        {
            public OfflineScheduleTypesElement(Element parent, XElement element) : base(parent, element) { }
        }

        class SerialNumberElement : ElementWithoutChildren
        {
            public SerialNumberElement(Element parent, XElement element) : base(parent, element) { }
        }

        class SharedSeedElement : ElementWithoutChildren
        {
            public SharedSeedElement (Element parent, XElement element) : base(parent, element) { }
        }

        class StaticIPElement : ElementWithoutChildren
        {
            public StaticIPElement(Element parent, XElement element) : base(parent, element) { }
        }

        class TranslatedHostAddressElement : ElementWithoutChildren
        {
            public TranslatedHostAddressElement (Element parent, XElement element) : base(parent, element) { }
        }

        /// <summary>
        /// One ADValue section, paired by UnitElement.Find on its Type and InterfaceID values; its
        /// ADValues child holds the individual pairs.
        /// </summary>
        class ADValueElement : ElementWithUniqueChildren
        {
            public ADValueElement(Element parent, XElement element) : base(parent, element)
            {
                Children.AddRange(BODifferUtil.Generate(this, element, "Type", typeof(TypeElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "InterfaceID", typeof(InterfaceIDElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "ADValues", typeof(ADValuesElement), minOccurrences: 1));
            }

            /// <summary>
            /// Nesting it inside ADValueElement keeps its name from clashing with the TypeElement
            /// and InterfaceIDElement classes nested in EEPROMElement.
            /// </summary>
            class TypeElement : ElementWithoutChildren
            {
                public TypeElement(Element parent, XElement element) : base(parent, element) { }
            }

            class InterfaceIDElement : ElementWithoutChildren
            {
                public InterfaceIDElement(Element parent, XElement element) : base(parent, element) { }
            }

            /// <summary>
            /// List of ADValuePair entries. All of them share one name, so its Find pairs them by
            /// their Address value.
            /// </summary>
            class ADValuesElement : ElementWithRepeatingChildren
            {
                public ADValuesElement(Element parent, XElement element) : base(parent, element)
                {
                    Children.AddRange(BODifferUtil.Generate(this, element, "ADValuePair", typeof(ADValuePairElement)));
                }

                /// <summary>
                /// Returns null without searching when the incoming entry has no Address child.
                /// Otherwise it returns the first entry with any Address child of that value;
                /// unlike UnitElement.Find, Any also accepts an entry that carries more than one
                /// Address. Example: an incoming pair at Address "16" matches the first pair here
                /// at Address "16", whatever its Value.
                /// </summary>
                public override Element? Find(Element element)
                {
                    var address = element.Children.Where(e => e.Name == "Address").Select(e => e.Value).FirstOrDefault();
                    if (address == null)
                        return null;

                    return Children.Where(child => child.Children.Any(childchild => childchild.Name == "Address" && childchild.Value == address)).FirstOrDefault();
                }

                class ADValuePairElement : ElementWithUniqueChildren
                {
                    public ADValuePairElement(Element parent, XElement element) : base(parent, element)
                    {
                        Children.AddRange(BODifferUtil.Generate(this, element, "Address", typeof(AddressElement), minOccurrences: 1));
                        Children.AddRange(BODifferUtil.Generate(this, element, "Value", typeof(ValueElement), minOccurrences: 1));
                    }

                    class AddressElement : ElementWithoutChildren
                    {
                        public AddressElement(Element parent, XElement element) : base(parent, element) { }
                    }

                    class ValueElement : ElementWithoutChildren
                    {
                        public ValueElement(Element parent, XElement element) : base(parent, element) { }
                    }
                }
            }
        }

        /// <summary>
        /// One EEPROM section, paired by UnitElement.Find on Type and InterfaceID; EvoModules and
        /// Settings are lists with their own Find rules.
        /// </summary>
        class EEPROMElement : ElementWithUniqueChildren
        {
            public EEPROMElement(Element parent, XElement element) : base(parent, element)
            {
                Children.AddRange(BODifferUtil.Generate(this, element, "Type", typeof(TypeElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "InterfaceID", typeof(InterfaceIDElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "EvoModules", typeof(EvoModulesElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "Settings", typeof(SettingsElement), minOccurrences: 1));
            }

            class TypeElement : ElementWithoutChildren
            {
                public TypeElement(Element parent, XElement element) : base(parent, element) { }
            }

            class InterfaceIDElement : ElementWithoutChildren
            {
                public InterfaceIDElement(Element parent, XElement element) : base(parent, element) { }
            }

            /// <summary>
            /// List of EvoModuleInfo entries, keyed on the ModuleType and Group pair.
            /// </summary>
            class EvoModulesElement : ElementWithRepeatingChildren
            {
                public EvoModulesElement(Element parent, XElement element) : base(parent, element)
                {
                    Children.AddRange(BODifferUtil.Generate(this, element, "EvoModuleInfo", typeof(EvoModuleInfoElement)));
                }

                /// <summary>
                /// If either key is missing on the incoming entry, null is returned. Both values
                /// must sit on the same candidate: ModuleType "3" with Group "1" matches an entry
                /// with ModuleType 3 and Group 1, but not one with ModuleType 3 and Group 2.
                /// </summary>
                public override Element? Find(Element element)
                {
                    var moduleType = element.Children.Where(e => e.Name == "ModuleType").Select(e => e.Value).FirstOrDefault();
                    var group = element.Children.Where(e => e.Name == "Group").Select(e => e.Value).FirstOrDefault();
                    if (moduleType == null)
                        return null;
                    if (group == null)
                        return null;

                    return Children.Where(child => child.Children.Any(childchild => childchild.Name == "ModuleType" && childchild.Value == moduleType)
                                                    && child.Children.Any(childchild => childchild.Name == "Group" && childchild.Value == group)).FirstOrDefault();
                }

                class EvoModuleInfoElement : ElementWithUniqueChildren
                {
                    public EvoModuleInfoElement(Element parent, XElement element) : base(parent, element)
                    {
                        Children.AddRange(BODifferUtil.Generate(this, element, "ModuleType", typeof(ModuleTypeElement), minOccurrences: 1));
                        Children.AddRange(BODifferUtil.Generate(this, element, "Group", typeof(GroupElement), minOccurrences: 1));
                    }

                    class ModuleTypeElement : ElementWithoutChildren
                    {
                        public ModuleTypeElement(Element parent, XElement element) : base(parent, element) { }
                    }

                    class GroupElement : ElementWithoutChildren
                    {
                        public GroupElement(Element parent, XElement element) : base(parent, element) { }
                    }
                }
            }

            /// <summary>
            /// List of EEPROMPair entries, paired by Address as in ADValuesElement. Value and
            /// Disabled are not part of the key, so an entry at the same Address is still found
            /// after its Value changes.
            /// </summary>
            class SettingsElement : ElementWithRepeatingChildren
            {
                public SettingsElement(Element parent, XElement element) : base(parent, element)
                {
                    var children = BODifferUtil.Generate(this, element, "EEPROMPair", typeof(EEPROMPairElement));
                    Children.AddRange(children);
                }

                /// <summary>
                /// Null when the incoming pair lacks an Address; otherwise the first pair having an
                /// Address child with that value.
                /// </summary>
                public override Element? Find(Element element)
                {
                    var address = element.Children.Where(e => e.Name == "Address").Select(e => e.Value).FirstOrDefault();
                    if (address == null)
                        return null;

                    return Children.Where(child => child.Children.Any(childchild => childchild.Name == "Address" && childchild.Value == address)).FirstOrDefault();
                }

                class EEPROMPairElement : ElementWithUniqueChildren
                {
                    public EEPROMPairElement(Element parent, XElement element) : base(parent, element)
                    {
                        Children.AddRange(BODifferUtil.Generate(this, element, "Address", typeof(AddressElement), minOccurrences: 1));
                        Children.AddRange(BODifferUtil.Generate(this, element, "Value", typeof(ValueElement), minOccurrences: 1));
                        Children.AddRange(BODifferUtil.Generate(this, element, "Disabled", typeof(DisabledElement), minOccurrences: 1));
                    }

                    class AddressElement : ElementWithoutChildren
                    {
                        public AddressElement(Element parent, XElement element) : base(parent, element) { }
                    }

                    class ValueElement : ElementWithoutChildren
                    {
                        public ValueElement(Element parent, XElement element) : base(parent, element) { }
                    }

                    class DisabledElement : ElementWithoutChildren
                    {
                        public DisabledElement(Element parent, XElement element) : base(parent, element) { }
                    }
                }
            }
        }

        /// <summary>
        /// One LocalA2D entry, paired by UnitElement.Find on Address; the four limit values and
        /// Disabled are not part of its key.
        /// </summary>
        class LocalA2DElement : ElementWithUniqueChildren
        {
            public LocalA2DElement(Element parent, XElement element) : base(parent, element)
            {
                Children.AddRange(BODifferUtil.Generate(this, element, "Address", typeof(AddressElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "HRUL", typeof(HRULElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "HRLL", typeof(HRLLElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "LRUL", typeof(LRULElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "LRLL", typeof(LRLLElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "Disabled", typeof(DisabledElement), minOccurrences: 1));
            }

            class AddressElement : ElementWithoutChildren
            {
                public AddressElement(Element parent, XElement element) : base(parent, element) { }
            }

            class HRULElement : ElementWithoutChildren
            {
                public HRULElement(Element parent, XElement element) : base(parent, element) { }
            }

            class HRLLElement : ElementWithoutChildren
            {
                public HRLLElement(Element parent, XElement element) : base(parent, element) { }
            }

            class LRULElement : ElementWithoutChildren
            {
                public LRULElement(Element parent, XElement element) : base(parent, element) { }
            }

            class LRLLElement : ElementWithoutChildren
            {
                public LRLLElement(Element parent, XElement element) : base(parent, element) { }
            }

            class DisabledElement : ElementWithoutChildren
            {
                public DisabledElement(Element parent, XElement element) : base(parent, element) { }
            }
        }

        /// <summary>
        /// One LocalDebounce entry, keyed by Address in UnitElement.Find like LocalA2DElement.
        /// </summary>
        class LocalDebounceElement : ElementWithUniqueChildren
        {
            public LocalDebounceElement(Element parent, XElement element) : base(parent, element)
            {
                Children.AddRange(BODifferUtil.Generate(this, element, "Address", typeof(AddressElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "Value", typeof(ValueElement), minOccurrences: 1));
                Children.AddRange(BODifferUtil.Generate(this, element, "Disabled", typeof(DisabledElement), minOccurrences: 1));
            }

            class AddressElement : ElementWithoutChildren
            {
                public AddressElement(Element parent, XElement element) : base(parent, element) { }
            }

            class ValueElement : ElementWithoutChildren
            {
                public ValueElement(Element parent, XElement element) : base(parent, element) { }
            }

            class DisabledElement : ElementWithoutChildren
            {
                public DisabledElement(Element parent, XElement element) : base(parent, element) { }
            }
        }
    }
}

/// <summary>
/// One difference between two trees. Which element properties are set depends on ChangeDescription,
/// so OldElement or NewElement can be null.
/// </summary>
public class Change
{
    public BODiffer.Element OldElement { get; private set; }
    public BODiffer.Element NewElement { get; private set; }
    public ChangeDescription ChangeDescription { get; private set; }

    /// <summary>
    /// Used for additions and removals; it passes null as the new element, and the main constructor
    /// files the single element under NewElement or OldElement.
    /// </summary>
    public Change(BODiffer.Element element, ChangeDescription changeDescription) : this(element, null, changeDescription) { }
    
    /// <summary>
    /// ValueUpdated keeps both elements, ChildElementAdded keeps only the first argument and
    /// ChildElementRemoved keeps only oldElement. Any other description leaves both properties
    /// null.
    /// </summary>
    public Change(BODiffer.Element oldElement, BODiffer.Element newElement, ChangeDescription changeDescription)
    {
        switch (changeDescription)
        {
            case ChangeDescription.ValueUpdated:
                OldElement = oldElement;
                NewElement = newElement;
                break;
            case ChangeDescription.ChildElementAdded:
                // The single-element constructor passes the added element as oldElement, so it is
                // stored as NewElement here.
                NewElement = oldElement;
                break;
            case ChangeDescription.ChildElementRemoved:
                OldElement = oldElement;
                break;
        }
        ChangeDescription = changeDescription;
    }

    /// <summary>
    /// Added and removed changes print only the element they hold; every other description prints
    /// both sides.
    /// </summary>
    public override string ToString()
    {
        switch (ChangeDescription)
        {
            case ChangeDescription.ChildElementAdded:
                return $"{ChangeDescription}{Environment.NewLine}    New={NewElement}{Environment.NewLine}";

            case ChangeDescription.ChildElementRemoved:
                return $"{ChangeDescription}{Environment.NewLine}    Old={OldElement}{Environment.NewLine}";

            default:
                // Casting to object gives both operands of ?? a type they share with the string,
                // so a null side prints as "[ Removed ]". Unlike the two branches above, this text
                // ends without a newline.
                return $"{ChangeDescription}{Environment.NewLine}    Lhs(Old)={OldElement as object ?? "[ Removed ]"}{Environment.NewLine}    Rhs(New)={NewElement as object ?? "[ Removed ]"}";
        }
    }
}
