/*
 * Holds the advanced options of a Mercury interface as bindable dependency properties. These are
 * four sets of Active and Normal high/low integer thresholds, power input presence and meaning,
 * contact type, the selected model, and per-port baud rate items with a list of supported rates.
 * The copy constructor copies a source instance property by property and rebuilds the baud rate
 * items and supported-rate list as new collections. It then asks the datastore whether the target
 * access control unit supports four-state AD values, and sets IsUnitValid from the answer. The two
 * read-only list properties supply the fixed choices for the power input meaning and contact type
 * selectors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
{
    public class MercuryAdvancedSettings : DependencyObject
    {
        /// <summary>
        /// Within this class only the copy constructor adds items, and BaudRateItems hands out this
        /// same instance, so other code can add or remove items directly.
        /// </summary>
        private readonly ObservableCollection<BaudRateItem> m_baudRateItems = new ObservableCollection<BaudRateItem>();

        /// <summary>
        /// Fixed choices offered through PowerInputMeaningList: Strike and NotDetected, in that
        /// order.
        /// </summary>
        private readonly ObservableCollection<PowerInputMeaning> m_powerInputMeaning = new ObservableCollection<PowerInputMeaning> { PowerInputMeaning.Strike, PowerInputMeaning.NotDetected };
        /// <summary>
        /// Fixed choices offered through MercuryContactTypeList, Input1 through Input4.
        /// </summary>
        private readonly ObservableCollection<MercuryContactType> m_mercuryContactTypes =
            new ObservableCollection<MercuryContactType> { MercuryContactType.Input1, MercuryContactType.Input2, MercuryContactType.Input3, MercuryContactType.Input4 };
        /// <summary>
        /// Rates a view may offer for the per-port items; empty unless filled by the copy
        /// constructor or through SupportedBaudRates.
        /// </summary>
        private readonly ObservableCollection<uint> m_supportedBaudRates = new ObservableCollection<uint>();
        /// <summary>
        /// Returns the live collection, not a copy, so changes made through it change this
        /// instance.
        /// </summary>
        public ObservableCollection<BaudRateItem> BaudRateItems
        {
            get { return m_baudRateItems; }
        }

        public ObservableCollection<uint> SupportedBaudRates
        {
            get { return m_supportedBaudRates; }
        }
        /// <summary>
        /// All four threshold sets register the same defaults: ActiveHigh 2200, ActiveLow 1800,
        /// NormalHigh 1150, NormalLow 850. An instance reports these until a value is set, and the
        /// default constructor sets none of them.
        /// </summary>
        public static readonly DependencyProperty ActiveHighProperty = DependencyProperty.Register("ActiveHigh", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(2200));
        public static readonly DependencyProperty ActiveLowProperty = DependencyProperty.Register("ActiveLow", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1800));
        public static readonly DependencyProperty NormalHighProperty = DependencyProperty.Register("NormalHigh", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1150));
        public static readonly DependencyProperty NormalLowProperty = DependencyProperty.Register("NormalLow", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(850));
        public static readonly DependencyProperty ActiveHigh2Property = DependencyProperty.Register("ActiveHigh2", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(2200));
        public static readonly DependencyProperty ActiveLow2Property = DependencyProperty.Register("ActiveLow2", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1800));
        public static readonly DependencyProperty NormalHigh2Property = DependencyProperty.Register("NormalHigh2", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1150));
        public static readonly DependencyProperty NormalLow2Property = DependencyProperty.Register("NormalLow2", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(850));
        public static readonly DependencyProperty ActiveHigh3Property = DependencyProperty.Register("ActiveHigh3", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(2200));
        public static readonly DependencyProperty ActiveLow3Property = DependencyProperty.Register("ActiveLow3", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1800));
        public static readonly DependencyProperty NormalHigh3Property = DependencyProperty.Register("NormalHigh3", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1150));
        public static readonly DependencyProperty NormalLow3Property = DependencyProperty.Register("NormalLow3", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(850));
        public static readonly DependencyProperty ActiveHigh4Property = DependencyProperty.Register("ActiveHigh4", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(2200));
        public static readonly DependencyProperty ActiveLow4Property = DependencyProperty.Register("ActiveLow4", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1800));
        public static readonly DependencyProperty NormalHigh4Property = DependencyProperty.Register("NormalHigh4", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(1150));
        public static readonly DependencyProperty NormalLow4Property = DependencyProperty.Register("NormalLow4", typeof(int), typeof(MercuryAdvancedSettings), new PropertyMetadata(850));
        /// <summary>
        /// Power input is off by default, with Strike as its meaning and Input1 as the contact
        /// type.
        /// </summary>
        public static readonly DependencyProperty HasPowerInputProperty = DependencyProperty.Register("HasPowerInput", typeof(bool), typeof(MercuryAdvancedSettings), new PropertyMetadata(false));
        public static readonly DependencyProperty PowerInputMeaningProperty = DependencyProperty.Register("PowerInputMeaning", typeof(PowerInputMeaning), typeof(MercuryAdvancedSettings), new PropertyMetadata(PowerInputMeaning.Strike));
        public static readonly DependencyProperty MercuryContactTypeProperty = DependencyProperty.Register("MercuryContactType", typeof(MercuryContactType), typeof(MercuryAdvancedSettings), new PropertyMetadata(MercuryContactType.Input1));
        /// <summary>
        /// Starts false and is recomputed by CheckUnitVersion in the copy constructor; it is never
        /// copied from the source settings.
        /// </summary>
        public static readonly DependencyProperty IsUnitValidProperty = DependencyProperty.Register("IsUnitValid", typeof(bool), typeof(MercuryAdvancedSettings), new PropertyMetadata(false));
        /// <summary>
        /// The model defaults to AccessControlInterfaceType.Page.
        /// </summary>
        public static readonly DependencyProperty SelectedModelProperty = DependencyProperty.Register("SelectedModel", typeof(AccessControlInterfaceType), typeof(MercuryAdvancedSettings), new PropertyMetadata(AccessControlInterfaceType.Page));

        public AccessControlInterfaceType SelectedModel
        {
            get
            {
                return (AccessControlInterfaceType)GetValue(SelectedModelProperty);
            }
            set
            {
                SetValue(SelectedModelProperty, value);
            }
        }
        /// <summary>
        /// Threshold accessors for set one; the sets suffixed 2, 3 and 4 below repeat the pattern
        /// against their own registered properties. No range or ordering check is made, so any int
        /// is stored as given.
        /// </summary>
        public int ActiveHigh
        {
            get
            {
                return (int)GetValue(ActiveHighProperty);
            }
            set
            {
                SetValue(ActiveHighProperty, value);
            }
        }

        public int ActiveLow
        {
            get
            {
                return (int)GetValue(ActiveLowProperty);
            }
            set
            {
                SetValue(ActiveLowProperty, value);
            }
        }

        public int NormalHigh
        {
            get
            {
                return (int)GetValue(NormalHighProperty);
            }
            set
            {
                SetValue(NormalHighProperty, value);
            }
        }

        public int NormalLow
        {
            get
            {
                return (int)GetValue(NormalLowProperty);
            }
            set
            {
                SetValue(NormalLowProperty, value);
            }
        }

        public int ActiveHigh2
        {
            get
            {
                return (int)GetValue(ActiveHigh2Property);
            }
            set
            {
                SetValue(ActiveHigh2Property, value);
            }
        }

        public int ActiveLow2
        {
            get
            {
                return (int)GetValue(ActiveLow2Property);
            }
            set
            {
                SetValue(ActiveLow2Property, value);
            }
        }

        public int NormalHigh2
        {
            get
            {
                return (int)GetValue(NormalHigh2Property);
            }
            set
            {
                SetValue(NormalHigh2Property, value);
            }
        }

        public int NormalLow2
        {
            get
            {
                return (int)GetValue(NormalLow2Property);
            }
            set
            {
                SetValue(NormalLow2Property, value);
            }
        }

        public int ActiveHigh3
        {
            get
            {
                return (int)GetValue(ActiveHigh3Property);
            }
            set
            {
                SetValue(ActiveHigh3Property, value);
            }
        }

        public int ActiveLow3
        {
            get
            {
                return (int)GetValue(ActiveLow3Property);
            }
            set
            {
                SetValue(ActiveLow3Property, value);
            }
        }

        public int NormalHigh3
        {
            get
            {
                return (int)GetValue(NormalHigh3Property);
            }
            set
            {
                SetValue(NormalHigh3Property, value);
            }
        }

        public int NormalLow3
        {
            get
            {
                return (int)GetValue(NormalLow3Property);
            }
            set
            {
                SetValue(NormalLow3Property, value);
            }
        }

        public int ActiveHigh4
        {
            get
            {
                return (int)GetValue(ActiveHigh4Property);
            }
            set
            {
                SetValue(ActiveHigh4Property, value);
            }
        }

        public int ActiveLow4
        {
            get
            {
                return (int)GetValue(ActiveLow4Property);
            }
            set
            {
                SetValue(ActiveLow4Property, value);
            }
        }

        public int NormalHigh4
        {
            get
            {
                return (int)GetValue(NormalHigh4Property);
            }
            set
            {
                SetValue(NormalHigh4Property, value);
            }
        }

        public int NormalLow4
        {
            get
            {
                return (int)GetValue(NormalLow4Property);
            }
            set
            {
                SetValue(NormalLow4Property, value);
            }
        }

        public bool HasPowerInput
        {
            get
            {
                return (bool)GetValue(HasPowerInputProperty);
            }
            set
            {
                SetValue(HasPowerInputProperty, value);
            }
        }

        public PowerInputMeaning PowerInputMeaning
        {
            get
            {
                return (PowerInputMeaning)GetValue(PowerInputMeaningProperty);
            }
            set
            {
                SetValue(PowerInputMeaningProperty, value);
            }
        }

        public MercuryContactType MercuryContactType
        {
            get
            {
                return (MercuryContactType)GetValue(MercuryContactTypeProperty);
            }
            set
            {
                SetValue(MercuryContactTypeProperty, value);
            }
        }

        public bool IsUnitValid
        {
            get
            {
                return (bool) GetValue(IsUnitValidProperty);
            }
            set
            {
                SetValue(IsUnitValidProperty, value);
            }
        }

        /// <summary>
        /// Each call builds a new read-only wrapper around the same two-item list, so binding
        /// targets see the items but cannot add or remove them.
        /// </summary>
        public IList<PowerInputMeaning> PowerInputMeaningList
        {
            get
            {
                return new ReadOnlyObservableCollection<PowerInputMeaning>(m_powerInputMeaning);
            }
        }

        /// <summary>
        /// Like PowerInputMeaningList, a new read-only wrapper per call over the four fixed contact
        /// types.
        /// </summary>
        public IList<MercuryContactType> MercuryContactTypeList
        {
            get
            {
                return new ReadOnlyObservableCollection<MercuryContactType>(m_mercuryContactTypes);
            }
        }

        /// <summary>
        /// Leaves every dependency property at its registered default and both collections empty.
        /// </summary>
        public MercuryAdvancedSettings()
        {

        }

        /// <summary>
        /// Copies settings so that edits to the new instance's properties and collections do not
        /// reach the source. settings is read at once, so a null source throws; proxy is only used
        /// when accessControlUnitGuid is not empty.
        /// </summary>
        public MercuryAdvancedSettings(MercuryAdvancedSettings settings, IDatastoreProxy proxy, Guid accessControlUnitGuid) : this()
        {
            // All sixteen thresholds are copied, four per set, together with the power input,
            // contact type and model choices.
            NormalHigh = settings.NormalHigh;
            NormalLow = settings.NormalLow;
            ActiveHigh = settings.ActiveHigh;
            ActiveLow = settings.ActiveLow;
            NormalHigh2 = settings.NormalHigh2;
            NormalLow2 = settings.NormalLow2;
            ActiveHigh2 = settings.ActiveHigh2;
            ActiveLow2 = settings.ActiveLow2;
            NormalHigh3 = settings.NormalHigh3;
            NormalLow3 = settings.NormalLow3;
            ActiveHigh3 = settings.ActiveHigh3;
            ActiveLow3 = settings.ActiveLow3;
            NormalHigh4 = settings.NormalHigh4;
            NormalLow4 = settings.NormalLow4;
            ActiveHigh4 = settings.ActiveHigh4;
            ActiveLow4 = settings.ActiveLow4;
            PowerInputMeaning = settings.PowerInputMeaning;
            MercuryContactType = settings.MercuryContactType;
            HasPowerInput = settings.HasPowerInput;
            SelectedModel = settings.SelectedModel;
            // A readonly field may still be reassigned inside a constructor; the new collection
            // holds the source's rates, so the two instances never share this list.
            m_supportedBaudRates = new ObservableCollection<uint>(settings.SupportedBaudRates);
            foreach (BaudRateItem item in settings.BaudRateItems)
            {
                // A new BaudRateItem is built for each source item, keeping its Port and both
                // rates, so changing a rate in the copy leaves the source item unchanged. The
                // rates are cast to Bauds to fit that constructor, which casts them back to uint.
                m_baudRateItems.Add(new BaudRateItem(item.Port, (Bauds) item.BaudRate, (Bauds) item.RibbonBaudRate));
            }
            // Runs last, after every value is copied, so IsUnitValid reflects the datastore rather
            // than the source settings.
            CheckUnitVersion(proxy, accessControlUnitGuid);
        }

        private void CheckUnitVersion(IDatastoreProxy proxy, Guid accessControlUnitGuid)
        {
            // Reset first so that any early return or missing entity leaves the unit marked
            // invalid; for example, Guid.Empty yields false without touching proxy.
            IsUnitValid = false;

            if (accessControlUnitGuid == Guid.Empty)
                return;

            // A null result means the unit was not found; the check is skipped and IsUnitValid
            // stays false.
            var acuEntity = proxy.EntityManager.GetEntity<IBOAccessControlUnit>(accessControlUnitGuid);

            if (acuEntity != null)
            {
                // The descriptor is resolved from the unit's extension type and extension XML;
                // IsUnitValid becomes true only when it reports the FourStateADValues capability.
                var descriptor = DeviceExtensionManager.Instance.GetDescriptor(acuEntity.ExtensionType, acuEntity.SpecificExtensionXml);
                IsUnitValid = descriptor.IsSupported(SMCCapabilities.FourStateADValues);                
            }
        }
    }
}
