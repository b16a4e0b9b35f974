/*
 * Caches the EEPROM settings, local A2D limits and local debounce counts of a controller board,
 * and converts them to and from XML through three array properties. EEPROM values, their disabled
 * flags and Evo module lists are kept per interface under a "BoardType|InterfaceID" string key,
 * while A2D limits and debounce values are keyed by V1000LocalA2DAddress. The public writers,
 * clear methods and property setters share one lock and never edit a stored SortedList in place.
 * They either copy it, change the copy and store the copy, or swap in a whole new dictionary, so
 * the lock-free readers see either the old list or the new one. The XML setters rebuild the maps
 * from deserialized arrays, the getters flatten them back, and Clone copies every map into a new
 * instance.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using LocalA2DLimits = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor.LocalA2DLimits;
using EEPROMPair = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor.EEPROMPair;
using EEPROMInterface = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor.EEPROMInterface;
using EvoModuleInfo = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor.EvoModuleInfo;

namespace Lantedor.AccessControl.Extensions.HID.VertX
{
    /// <summary>
    /// Descriptor for EEPROM / LocalA2D / LocalDebounce
    /// </summary>
    [Serializable]
    [XmlRoot("Unit")]
    public class EepromDescriptor : ICloneable
    {
        // Dictionary for caching purpose
        private readonly object m_dictionaryUpdateLock = new object();
        /// <summary>
        /// Per-interface EEPROM values keyed "BoardType|InterfaceID", for example "Haven|2", each
        /// mapping an address to its value in ascending address order; once a list is stored here
        /// it is replaced, never edited.
        /// </summary>
        private ConcurrentDictionary<string, SortedList<ushort, ushort>> m_EEPROMValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
        /// <summary>
        /// A2D limits per local address; ClearCachedSettings empties this map only when the board
        /// is a Haven.
        /// </summary>
        private ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits> m_V1000LocalA2DLimits = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>();
        /// <summary>
        /// Debounce counts stored as address/value pairs per local address; like the A2D map,
        /// ClearCachedSettings empties it only for Haven boards.
        /// </summary>
        private ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair> m_V1000LocalDebounce = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>();
        /// <summary>
        /// Disabled flags under the same keys and addresses as m_EEPROMValues; an address missing
        /// here reads as not disabled.
        /// </summary>
        private ConcurrentDictionary<string, SortedList<ushort, bool>> m_EEPROMDisabledInputs = new ConcurrentDictionary<string, SortedList<ushort, bool>>();
        /// <summary>
        /// Evo module lists per interface key; entries are added by SetEvoModuleInfo,
        /// SetEvoModulesInformation and Clone, and none of the Clear methods empties this map.
        /// </summary>
        private ConcurrentDictionary<string, IEnumerable<EvoModuleInfo>> m_EvoModulesInformation = new ConcurrentDictionary<string, IEnumerable<EvoModuleInfo>>();

        /// <summary>
        /// Board Type
        /// </summary>
        [XmlElement("BoardType")]
        public BoardType BoardType { get; set; }

        internal bool IsEdgeEvo => BoardType == BoardType.EdgeEVO;

        /// <summary>
        /// Copy a SortedList.
        /// </summary>
        /// <typeparam name="T">Key type</typeparam>
        /// <typeparam name="U">Value type</typeparam>
        /// <param name="list"><see cref="SortedList{TKey,TValue}"/> to copy</param>
        /// <returns>Copy of the <paramref name="list"/></returns>
        public static SortedList<T, U> CopySortedList<T, U>(SortedList<T, U> list)
        {
            // The copy uses the default comparer for T, not the source list's comparer; an empty
            // source yields an empty copy.
            var copySortedList = new SortedList<T, U>();

            foreach (var entry in list) copySortedList.Add(entry.Key, entry.Value);
            return copySortedList;
        }

        /// <summary>
        /// Replaces the cache with a new dictionary whose inner lists are copies, so later changes
        /// to the caller's lists do not reach this instance; unlike the public writers, no lock is
        /// taken here.
        /// </summary>
        internal void SetEEPROMValues(ConcurrentDictionary<string, SortedList<ushort, ushort>> EEPROMValues)
        {
            m_EEPROMValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>(EEPROMValues.ToDictionary(entry => entry.Key,
                                                                                                                     entry => CopySortedList(entry.Value)));
        }

        /// <summary>
        /// Copies the dictionary itself, but each limits entry is taken as it is rather than
        /// rebuilt.
        /// </summary>
        internal void SetV1000LocalA2DLimits(ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits> V1000LocalA2DLimits)
        {
            m_V1000LocalA2DLimits = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>(V1000LocalA2DLimits.ToDictionary(entry => entry.Key,
                                                                                                                                    entry => entry.Value));
        }

        /// <summary>
        /// Same shallow copy as SetV1000LocalA2DLimits, applied to the debounce map.
        /// </summary>
        internal void SetV1000LocalDebounce(ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair> V1000LocalDebounce)
        {
            m_V1000LocalDebounce = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>(V1000LocalDebounce.ToDictionary(entry => entry.Key,
                                                                                                                              entry => entry.Value));
        }

        /// <summary>
        /// Copies each flag list, as SetEEPROMValues does for the value lists.
        /// </summary>
        internal void SetEEPROMDisabledInputs(ConcurrentDictionary<string, SortedList<ushort, bool>> EEPROMDisabledInputs)
        {
            m_EEPROMDisabledInputs = new ConcurrentDictionary<string, SortedList<ushort, bool>>(EEPROMDisabledInputs.ToDictionary(entry => entry.Key,
                                                                                                                                  entry => CopySortedList(entry.Value)));
        }

        /// <summary>
        /// The module sequences are stored as the caller's own objects, without copying or
        /// materializing them.
        /// </summary>
        internal void SetEvoModulesInformation(ConcurrentDictionary<string, IEnumerable<EvoModuleInfo>> EvoModulesInformation)
        {
            m_EvoModulesInformation = new ConcurrentDictionary<string, IEnumerable<EvoModuleInfo>>(EvoModulesInformation.ToDictionary(entry => entry.Key,
                                                                                                                                  entry => entry.Value));
        }

        /// <summary>
        /// Try to get the EEPROM setting at the specified address
        /// </summary>
        /// <param name="boardType">Board Type</param>
        /// <param name="interfaceID">InterfaceID</param>
        /// <param name="address">Address</param>
        /// <param name="currentSetting">Current Setting on successful retrieval; otherwise it will be zero</param>
        /// <param name="errorMsg">Empty if true is returned; otherwise Error Message</param>
        /// <returns>true is success; otherwise false</returns>
        public bool TryGetEEPROMSetting(BoardType boardType, int interfaceID, ushort address, out ushort currentSetting, out string errorMsg)
        {
            // Outputs are reset first, so a failed lookup reports zero and the error text is
            // filled only on failure.
            currentSetting = 0;
            errorMsg = string.Empty;

            // Must match the key the writers build; BoardType Haven with interface 2 gives
            // "Haven|2".
            var strKey = string.Format("{0}|{1}", boardType, interfaceID);

            // Read without the lock because writers replace lists rather than editing them, so the
            // list found here cannot change during the lookup.
            if (m_EEPROMValues.TryGetValue(strKey, out var values) &&
                values.ContainsKey(address))
            {
                currentSetting = values[address];
                return true;
            }

            // The address is printed as four uppercase hex digits; address 10 appears as "0x000A".
            errorMsg = string.Format("Unknown address (BoardType {0}, InterfaceID {1}, Address 0x{2:X4})", boardType, interfaceID, address);
            return false;
        }

        /// <summary>
        /// Try to get the LocalA2D limits for the specified address
        /// </summary>
        /// <param name="eA2DAddress">Local A2DAddress</param>
        /// <param name="bHRUL">HRUL</param>
        /// <param name="bHRLL">HRLL</param>
        /// <param name="bLRUL">LRUL</param>
        /// <param name="bLRLL">LRLL</param>
        /// <param name="disabled"> Indicate if the input is disabled.</param>
        /// <returns>true if succeed; otherwise false.</returns>
        public bool TryGetLocalA2DLimits(V1000LocalA2DAddress eA2DAddress, out byte bHRUL, out byte bHRLL, out byte bLRUL, out byte bLRLL, out bool disabled)
        {
            // Reset
            bHRUL = 0;
            bHRLL = 0;
            bLRUL = 0;
            bLRLL = 0;
            disabled = false;

            // For an unknown address, every limit stays zero, disabled stays false, and false is
            // returned.
            if (m_V1000LocalA2DLimits.TryGetValue(eA2DAddress, out var limit))
            {
                bHRUL = limit.HRUL;
                bHRLL = limit.HRLL;
                bLRUL = limit.LRUL;
                bLRLL = limit.LRLL;
                disabled = limit.Disabled;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Try to get the LocalDebunce
        /// </summary>
        /// <param name="eA2DAddress">EA2D address</param>
        /// <param name="debounceIterations">Debounced Iteration</param>
        /// <returns>true if success; otherwise false</returns>
        public bool TryGetLocalDebounce(V1000LocalA2DAddress eA2DAddress, out byte debounceIterations)
        {
            debounceIterations = 0;
            if (!m_V1000LocalDebounce.TryGetValue(eA2DAddress, out var localDebounce)) return false;
            // Values stored by SetLocalDebounce come from a byte and return unchanged; values
            // loaded through the LocalDebounce property are cast down to a byte here.
            debounceIterations = (byte)localDebounce.Value;
            return true;
        }

        /// <summary>
        /// Returns true only when the interface key exists, the address is present and its flag is
        /// set; any missing piece reads as not disabled.
        /// </summary>
        public bool GetDisabledInputs(BoardType boardType, int interfaceId, ushort usAddress)
        {
            var strKey = string.Format("{0}|{1}", boardType, interfaceId);
            return m_EEPROMDisabledInputs.TryGetValue(strKey, out var disabled) &&
                   disabled.ContainsKey(usAddress) &&
                   disabled[usAddress];
        }

        /// <summary>
        /// Set an EEPROM address and its value
        /// </summary>
        /// <param name="eBoardType">Board TYpe</param>
        /// <param name="nInterfaceID">InterfaceID</param>
        /// <param name="usAddress">Address</param>
        /// <param name="usValue">Value at the specified address</param>
        public void SetEEPROMSetting(BoardType eBoardType, int nInterfaceID, ushort usAddress, ushort usValue)
        {
            // Passes disabled as false, so this overload also resets any disabled flag already
            // stored for the address.
            SetEEPROMSetting(eBoardType, nInterfaceID, usAddress, usValue, false);
        }

        /// <summary>
        /// Set an EEPROM address and its value
        /// </summary>
        /// <param name="eBoardType">Board TYpe</param>
        /// <param name="nInterfaceID">InterfaceID</param>
        /// <param name="usAddress">Address</param>
        /// <param name="usValue">Value at the specified address</param>
        /// <param name="disabled">Boolean indicating if the input is disabled</param>
        public void SetEEPROMSetting(BoardType eBoardType, int nInterfaceID, ushort usAddress, ushort usValue, bool disabled)
        {
            // When the helper rejects the interface/address pair, the call returns without storing
            // anything and without reporting an error.
            if (!DeviceHelper.IsValidInterfaceAndAddressForEeprom(nInterfaceID, usAddress)) return;
            lock (m_dictionaryUpdateLock)
            {
                var strKey = $"{eBoardType}|{nInterfaceID}";
                SortedList<ushort, ushort> eepromValues;
                if (!m_EEPROMValues.TryGetValue(strKey, out var oldEepromValues))
                {
                    eepromValues = new SortedList<ushort, ushort>();
                }
                else
                {
                    // Copy-on-write: the new list starts as a copy of the current one, so readers
                    // already holding the old list never see it change.
                    eepromValues = new SortedList<ushort, ushort>(oldEepromValues);
                }
                eepromValues[usAddress] = usValue;
                // Storing the copy under the same key swaps the old list for the new one in a
                // single assignment.
                m_EEPROMValues[strKey] = eepromValues;

                SortedList<ushort, bool> eepromDisabled;
                if (!m_EEPROMDisabledInputs.TryGetValue(strKey, out var oldEepromDisabled))
                {
                    eepromDisabled = new SortedList<ushort, bool>();
                }
                else
                {
                    eepromDisabled = new SortedList<ushort, bool>(oldEepromDisabled);
                }
                // The flag is written on every set, keeping the disabled map in step with the
                // value map for this address.
                eepromDisabled[usAddress] = disabled;
                m_EEPROMDisabledInputs[strKey] = eepromDisabled;
            }
        }

        /// <summary>
        /// Set the LocalA2D limits for the specified address
        /// </summary>
        /// <param name="eA2DAddress">Local A2DAddress</param>
        /// <param name="bHRUL">HRUL</param>
        /// <param name="bHRLL">HRLL</param>
        /// <param name="bLRUL">LRUL</param>
        /// <param name="bLRLL">LRLL</param>
        /// <param name="disabled">Indicate if the input is disabled</param>
        public void SetLocalA2DLimits(V1000LocalA2DAddress eA2DAddress, byte bHRUL, byte bHRLL, byte bLRUL, byte bLRLL, bool disabled)
        {
            lock (m_dictionaryUpdateLock)
            {
                // Address keeps the enum's integer value so the LocalA2D setter can cast it back
                // to the dictionary key after deserialization.
                var values = new LocalA2DLimits
                    { Address = (int)eA2DAddress, HRUL = bHRUL, HRLL = bHRLL, LRUL = bLRUL, LRLL = bLRLL, Disabled = disabled };
                m_V1000LocalA2DLimits[eA2DAddress] = values;
            }
        }

        /// <summary>
        /// Set Local Debounce value.
        /// </summary>
        /// <param name="eA2DAddress">EA2D address.</param>
        /// <param name="nIterations">Debounce Iteration.</param>
        public void SetLocalDebounce(V1000LocalA2DAddress eA2DAddress, byte nIterations)
        {
            lock (m_dictionaryUpdateLock)
            {
                // Address holds the enum value as a ushort so the LocalDebounce setter can cast it
                // back to the key.
                var localDebounce = new EEPROMPair
                    { Address = (ushort)eA2DAddress, Value = nIterations };
                m_V1000LocalDebounce[eA2DAddress] = localDebounce;
            }
        }

        private void SetEvoModuleInfo(BoardType boardType, int interfaceID, IEnumerable<EvoModuleInfo> modules)
        {
            // Null or empty module lists are ignored, so they never overwrite modules already
            // stored for the interface.
            if (modules == null)
                return;

            // Materializes the sequence once, so a lazy query is not rerun whenever the stored
            // value is enumerated; an existing array is kept as it is.
            var evoModules = modules as EvoModuleInfo[] ?? modules.ToArray();
            if (!evoModules.Any())
                return;

            var strKey = $"{boardType}|{interfaceID}";
            // Also called from the EEPROMInterfaces setter while that method already holds this
            // lock; C# lock is reentrant on the same thread, so the nested lock does not block.
            lock (m_dictionaryUpdateLock)
            {
                m_EvoModulesInformation[strKey] = evoModules;
            }
        }

        /// <summary>
        /// Clear all cached values
        /// </summary>
        public void ClearCachedSettings()
        {
            // A2D limits and debounce are cleared only for Haven boards, while EEPROM values are
            // cleared for every board type.
            if (BoardType == BoardType.Haven)
            {
                ClearLocalA2D();
                ClearLocalDebounce();
            }
            ClearEEPROM();
        }

        /// <summary>
        /// Clear the LocalA2D the cache
        /// </summary>
        public void ClearLocalA2D()
        {
            lock (m_dictionaryUpdateLock)
            {
                // Swapping in a new dictionary instead of clearing it lets readers that already
                // hold the old one finish with it unchanged.
                m_V1000LocalA2DLimits = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>();
            }
        }

        /// <summary>
        /// Clear the LocalDebounce cache
        /// </summary>
        public void ClearLocalDebounce()
        {
            lock (m_dictionaryUpdateLock)
            {
                m_V1000LocalDebounce = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>();
            }
        }

        /// <summary>
        /// Clear EEPROM cache
        /// </summary>
        public void ClearEEPROM()
        {
            lock (m_dictionaryUpdateLock)
            {
                // Only the value map is replaced; the disabled flags and Evo module entries keep
                // their contents.
                m_EEPROMValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
            }
        }

        /// <summary>
        /// Clear EEPROM setting at the specified address
        /// </summary>
        /// <param name="boardType">Board Type</param>
        /// <param name="interfaceId">Interface ID</param>
        /// <param name="address">EEPROM address</param>
        public void ClearEEPROMSetting(BoardType boardType, int interfaceId, ushort address)
        {
            var strKey = $"{boardType}|{interfaceId}";
            // These checks run before the lock and are repeated inside it, so the lists copied
            // later are the current ones.
            var isValuesChanged = m_EEPROMValues.TryGetValue(strKey, out var values) && values.ContainsKey(address);
            var isDisabledChanged = m_EEPROMDisabledInputs.TryGetValue(strKey, out var disabled) && disabled.ContainsKey(address);
            // When neither map holds the address, the method returns without taking the lock.
            if (isDisabledChanged || isValuesChanged)
            {
                lock (m_dictionaryUpdateLock)
                {
                    isValuesChanged = m_EEPROMValues.TryGetValue(strKey, out values) && values.ContainsKey(address);
                    isDisabledChanged = m_EEPROMDisabledInputs.TryGetValue(strKey, out disabled) && disabled.ContainsKey(address);
                    if (isValuesChanged)
                    {
                        // The list is copied before the removal for the same copy-on-write reason
                        // as in SetEEPROMSetting; a list left empty stays under its key and later
                        // appears as an interface with no settings.
                        var newValues = new SortedList<ushort, ushort>(values);
                        newValues.Remove(address);
                        m_EEPROMValues[strKey] = newValues;
                    }

                    if (isDisabledChanged)
                    {
                        var newDisabled = new SortedList<ushort, bool>(disabled);
                        newDisabled.Remove(address);
                        m_EEPROMDisabledInputs[strKey] = newDisabled;
                    }
                }
            }
        }

        /// <summary>
        /// Clear LocalA2D limits for the specified address
        /// </summary>
        public void ClearLocalA2DLimits(V1000LocalA2DAddress eA2DAddress)
        {
            lock (m_dictionaryUpdateLock)
            {
                // Removing an address that is not present does nothing.
                m_V1000LocalA2DLimits.TryRemove(eA2DAddress, out _);
            }
        }

        /// <summary>
        /// Clear LocalDebounce value at the specified address
        /// </summary>
        /// <param name="eA2DAddress">Iteration</param>
        public void ClearLocalDebounce(V1000LocalA2DAddress eA2DAddress)
        {
            lock (m_dictionaryUpdateLock)
            {
                m_V1000LocalDebounce.TryRemove(eA2DAddress, out _);
            }
        }

        /// <summary>
        /// Get EEPROM setting as <see cref="EEPROMInterface"/>
        /// </summary>
        public IEnumerable<EEPROMInterface> GetEEPROMInterfaces()
        {
            // The property getter builds a fresh array, and ToList copies it again, so the caller
            // owns the result.
            return EEPROMInterfaces.ToList();
        }

        /// <summary>
        /// Get local A2D descriptor as <see cref="LocalA2DLimits"/>
        /// </summary>
        public IEnumerable<LocalA2DLimits> GetLocalA2DLimits()
        {
            return LocalA2D.ToList();
        }

        /// <summary>
        /// Get local debounce value as <see cref="EEPROMPair"/>
        /// </summary>
        public IEnumerable<EEPROMPair> GetLocalDebounceValues()
        {
            return LocalDebounce.ToList();
        }

        /// <summary>
        /// The EEPROM value and address
        /// </summary>
        [XmlElement(ElementName = "EEPROM")]
        public EEPROMInterface[] EEPROMInterfaces
        {
            get
            {
                // The array size and the loop both use one snapshot of the dictionary.
                var eepromValues = m_EEPROMValues.ToArray();
                // One output element per interface key in the snapshot.
                var arrReturned = new EEPROMInterface[eepromValues.Length];
                var nCntr = 0;
                foreach (var entry in eepromValues)
                {
                    // Splitting "Haven|2" gives "Haven" and "2", which are parsed back into the
                    // board type and the interface id; this depends on the key format the writers
                    // build.
                    var strKeys = entry.Key.Split('|');
                    // Interfaces with no stored modules get an empty module array rather than
                    // null.
                    if (!m_EvoModulesInformation.TryGetValue(entry.Key, out var modules))
                        modules = new List<EvoModuleInfo>();

                    arrReturned[nCntr].Type = (BoardType)Enum.Parse(typeof(BoardType), strKeys[0]);
                    arrReturned[nCntr].InterfaceID = int.Parse(strKeys[1]);
                    arrReturned[nCntr].EvoModules = modules.ToArray();
                    // One slot per stored address, filled in ascending address order because
                    // SortedList enumerates by key.
                    arrReturned[nCntr].Settings = new EEPROMPair[entry.Value.Count];

                    if (!m_EEPROMDisabledInputs.TryGetValue(entry.Key, out var disabled))
                    {
                        disabled = new SortedList<ushort, bool>();
                    }

                    var nCntr2 = 0;
                    foreach (var eeprom in entry.Value)
                    {
                        arrReturned[nCntr].Settings[nCntr2].Address = eeprom.Key;
                        arrReturned[nCntr].Settings[nCntr2].Value = eeprom.Value;
                        // When no flag is stored, isDisabled keeps its default of false.
                        disabled.TryGetValue(eeprom.Key, out var isDisabled);
                        arrReturned[nCntr].Settings[nCntr2].Disabled = isDisabled;
                        ++nCntr2;
                    }
                    ++nCntr;
                }
                return arrReturned;
            }
            set
            {
                // Builds both maps off to the side and publishes them only at the end, so readers
                // never see a half-filled map; a null array leaves both caches empty.
                lock (m_dictionaryUpdateLock)
                {
                    var eepromValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
                    var disabledValues = new ConcurrentDictionary<string, SortedList<ushort, bool>>();
                    if (value != null)
                    {
                        foreach (var eepromInterface in value)
                        {
                            var strKey = $"{eepromInterface.Type}|{eepromInterface.InterfaceID}";
                            var newValues = new SortedList<ushort, ushort>();
                            var newDisabled = new SortedList<ushort, bool>();
                            // A second interface with the same type and id replaces the lists of
                            // the first.
                            eepromValues[strKey] = newValues;
                            disabledValues[strKey] = newDisabled;
                            foreach (var eepromPair in eepromInterface.Settings)
                            {
                                // SortedList.Add throws ArgumentException if one interface lists
                                // the same address twice.
                                newValues.Add(eepromPair.Address, eepromPair.Value);
                                newDisabled.Add(eepromPair.Address, eepromPair.Disabled);
                            }

                            // Module information is merged into the existing map rather than
                            // rebuilt, so entries for interfaces missing from this array remain.
                            SetEvoModuleInfo(eepromInterface.Type, eepromInterface.InterfaceID,
                                eepromInterface.EvoModules);
                        }
                    }
                    m_EEPROMValues = eepromValues;
                    m_EEPROMDisabledInputs = disabledValues;
                }
            }
        }

        /// <summary>
        /// Local A2D
        /// </summary>
        [XmlElement(ElementName = "LocalA2D")]
        public LocalA2DLimits[] LocalA2D
        {
            get
            {
                // Values come out in the dictionary's enumeration order, which is not sorted by
                // address.
                var arrReturned = new LocalA2DLimits[m_V1000LocalA2DLimits.Count];
                m_V1000LocalA2DLimits.Values.CopyTo(arrReturned, 0);
                return arrReturned;
            }
            set
            {
                lock (m_dictionaryUpdateLock)
                {
                    var descriptors = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>();
                    if (value != null)
                    {
                        foreach (var limits in value)
                        {
                            // If the input repeats an address, the last entry wins.
                            descriptors[(V1000LocalA2DAddress)limits.Address] = limits;
                        }
                    }
                    m_V1000LocalA2DLimits = descriptors;
                }
            }
        }

        /// <summary>
        /// Local Debounce; Applies to Haven product ONLY
        /// </summary>
        [XmlElement(ElementName = "LocalDebounce")]
        public EEPROMPair[] LocalDebounce
        {
            get
            {
                var arrReturned = new EEPROMPair[m_V1000LocalDebounce.Count];
                m_V1000LocalDebounce.Values.CopyTo(arrReturned, 0);
                return arrReturned;
            }
            set
            {
                lock (m_dictionaryUpdateLock)
                {
                    var descriptors = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>();
                    if (value != null)
                    {
                        foreach (var pair in value)
                        {
                            // If the input repeats an address, the last pair wins.
                            descriptors[(V1000LocalA2DAddress)pair.Address] = pair;
                        }
                    }
                    m_V1000LocalDebounce = descriptors;
                }
            }
        }

        /// <inheritdoc cref="ICloneable"/>
        public object Clone()
        {
            // Only BoardType and the five maps are copied; each SortedList is rebuilt so the
            // clone's lists are independent of this instance.
            var eepromDescriptorCopy = new EepromDescriptor {BoardType = BoardType};
            foreach (var entry in m_EEPROMValues)
            {
                // Sized to the source count, so filling it needs no resizing.
                var newValues = new SortedList<ushort, ushort>(entry.Value.Count);
                foreach (var address in entry.Value)
                {
                    newValues.Add(address.Key, address.Value);
                }
                // string.Clone returns the same string instance, so the clone reuses the key
                // object.
                var clone = entry.Key.Clone() as string;
                eepromDescriptorCopy.m_EEPROMValues[clone] = newValues;
            }

            foreach (var entry in m_EEPROMDisabledInputs)
            {
                var newValues = new SortedList<ushort, bool>(entry.Value.Count);
                foreach (var address in entry.Value)
                {
                    newValues.Add(address.Key, address.Value);
                }
                eepromDescriptorCopy.m_EEPROMDisabledInputs[(string)entry.Key.Clone()] = newValues;
            }

            foreach (var entry in m_EvoModulesInformation)
            {
                // The module sequences are shared by reference with the original, not copied.
                eepromDescriptorCopy.m_EvoModulesInformation[entry.Key] = entry.Value;
            }

            foreach (var entry in m_V1000LocalA2DLimits)
            {
                // Limits and debounce entries are assigned directly, with no per-entry copying
                // code.
                eepromDescriptorCopy.m_V1000LocalA2DLimits[entry.Key] = entry.Value;
            }

            foreach (var entry in m_V1000LocalDebounce)
            {
                eepromDescriptorCopy.m_V1000LocalDebounce[entry.Key] = entry.Value;
            }

            return eepromDescriptorCopy;
        }

    }
}
