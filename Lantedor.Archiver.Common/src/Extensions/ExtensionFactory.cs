/*
 * Maps between extension GUIDs, OmnicastExtensionType values and concrete extension objects, and
 * keeps a collection of extensions with per-type uniqueness rules. Every Build overload funnels
 * into Build(type, discoveryPort): a GUID is first turned into a type by ToOmnicastExtensionType,
 * and an omitted port becomes 0. ToExtensionId is the reverse lookup, and unknown GUIDs or types
 * throw ArgumentOutOfRangeException instead of yielding null. ExtensionList wraps a single
 * serialized list; Add decides whether an extension may join it, Find looks entries up, and
 * ChangedExtensions diffs two lists by OmnicastGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Extension Factory class
    /// </summary>
    public static class ExtensionBuilder
    {
        #region Public Methods

        /// <summary>
        /// Creates the concrete extension
        /// </summary>
        /// <param name="ExtensionId">Id of concrete extension</param>
        /// <returns>Returns concrete extension depending on id</returns>
        public static IExtension Build(Guid ExtensionId)
        {
            // Port 0 is passed on. For Bosch this yields DiscoveryPort 0, and since Bosch allows
            // multiple instances, ExtensionList.Add will then refuse it, so Bosch extensions need
            // the overload that takes a port.
            return Build(ExtensionId, 0);
        }

        /// <summary>
        /// Creates the concrete extension
        /// </summary>
        /// <param name="ExtensionId">Id of concrete extension</param>
        /// <returns>Returns concrete extension depending on id</returns>
        public static IExtension Build(Guid ExtensionId, ushort discoveryPort)
        {
            // An unknown GUID throws inside ToOmnicastExtensionType, before any extension object
            // is constructed.
            return Build(ToOmnicastExtensionType(ExtensionId), discoveryPort);
        }

        /// <summary>
        /// Creates the concrete extension
        /// </summary>
        /// <param name="type">Type of concrete extension</param>
        /// <returns>Returns concrete extension depending on type</returns>
        public static IExtension Build(OmnicastExtensionType type)
        {
            // Same default as the GUID overload: port 0, which only matters for the types whose
            // constructors take a port.
            return Build(type, 0);
        }

        /// <summary>
        /// Creates the concrete extension
        /// </summary>
        /// <param name="type">Type of concrete extension</param>
        /// <returns>Returns concrete extension depending on type</returns>
        public static IExtension Build(OmnicastExtensionType type, ushort discoveryPort)
        {
            // The ushort port is widened to int for the constructors that accept it (Verint,
            // Bosch, GE, ACTi, GECamPlusIP); every other case ignores it.
            IExtension extension = null;
            switch (type)
            {
                case OmnicastExtensionType.Verint:
                    extension = new VerintExtension(discoveryPort);
                    break;

                case OmnicastExtensionType.Bosch:
                    // BoschExtension stores the port inside its serialized SpecificSettings, from
                    // which its DiscoveryPort property reads it back.
                    extension = new BoschExtension(discoveryPort);
                    break;

                case OmnicastExtensionType.Axis:
                    // AxisExtension sets its OmnicastGuid to its fixed ExtensionId, whereas
                    // ExtensionBase otherwise assigns a fresh random GUID per instance.
                    extension = new AxisExtension();
                    break;

                case OmnicastExtensionType.Generic:
                    extension = new GenericExtension();
                    break;

                case OmnicastExtensionType.GE:
                    extension = new GEMpeg4Extension(discoveryPort);
                    break;

                case OmnicastExtensionType.Sony:
                    extension = new SonyExtension();
                    break;

                case OmnicastExtensionType.GEDVMRE:
                    extension = new GEWaveletJpeg2000Extension();
                    break;

                case OmnicastExtensionType.ACTi:
                    extension = new ActiExtension(discoveryPort);
                    break;

                case OmnicastExtensionType.Vivotek:
                    extension = new VivotekExtension();
                    break;

                case OmnicastExtensionType.Arecont:
                    extension = new ArecontExtension();
                    break;

                case OmnicastExtensionType.Panasonic:
                    extension = new PanasonicExtension();
                    break;

                case OmnicastExtensionType.GECamPlusIP:
                    extension = new GECamPlusIPExtension(discoveryPort);
                    break;

                case OmnicastExtensionType.GEMegapixel:
                    extension = new GEMegapixelExtension();
                    break;

                case OmnicastExtensionType.Lantedor:
                    extension = new LantedorExtension();
                    break;

                case OmnicastExtensionType.AutoVu:
                    extension = new AutoVuExtension();
                    break;

                case OmnicastExtensionType.GECamPlus2IP:
                    extension = new GECamPlus2IPExtension();
                    break;

                case OmnicastExtensionType.Pelco:
                    extension = new PelcoExtension();
                    break;

                case OmnicastExtensionType.OpteleCOM:
                    extension = new OptelecomExtension();
                    break;

                case OmnicastExtensionType.GenericPlus:
                    extension = new GenericPlusExtension();
                    break;

                case OmnicastExtensionType.IQEye:
                    extension = new IQEyeExtension();
                    break;
                // UPnP and ZeroConf have no case here, so building them, by type or by their
                // GUIDs, lands in this default and throws even though both conversion methods
                // accept them.
                default:
                    throw new ArgumentOutOfRangeException("OmnicastExtensionType", type, "Unknown extension type");
            }
            return extension;
        }

        /// <summary>
        /// Converts an Extension Guid into an OmnicastExtensionType type
        /// </summary>
        public static OmnicastExtensionType ToOmnicastExtensionType(Guid ExtensionId)
        {
            OmnicastExtensionType extensionType;
            // GUIDs are tested one after another and the first match wins. Adding an extension
            // type requires an entry here, in ToExtensionId and, to be buildable, in Build.
            if (ExtensionId == VerintExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Verint;
            }
            else if (ExtensionId == BoschExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Bosch;
            }
            else if (ExtensionId == AxisExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Axis;
            }
            else if (ExtensionId == GenericExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Generic;
            }
            else if (ExtensionId == SonyExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Sony;
            }
            else if (ExtensionId == ActiExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.ACTi;
            }
            else if (ExtensionId == VivotekExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Vivotek;
            }
            else if (ExtensionId == ArecontExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Arecont;
            }
            else if (ExtensionId == PanasonicExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Panasonic;
            }
            else if (ExtensionId == LantedorExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Lantedor;
            }
            else if (ExtensionId == AutoVuExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.AutoVu;
            }
            else if (ExtensionId == PelcoExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.Pelco;
            }
            else if (ExtensionId == OptelecomExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.OpteleCOM;
            }
            else if (ExtensionId == GenericPlusExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.GenericPlus;
            }
            else if (ExtensionId == IQEyeExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.IQEye;
            }
            else if (ExtensionId == GEMpeg4Extension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.GE;
            }
            else if (ExtensionId == GEMegapixelExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.GEMegapixel;
            }
            else if (ExtensionId == GEWaveletJpeg2000Extension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.GEDVMRE;
            }
            else if (ExtensionId == GECamPlusIPExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.GECamPlusIP;
            }
            else if (ExtensionId == GECamPlus2IPExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.GECamPlus2IP;
            }
            else if (ExtensionId == UPnPExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.UPnP;
            }
            else if (ExtensionId == ZeroconfExtension.ExtensionId)
            {
                extensionType = OmnicastExtensionType.ZeroConf;
            }
            else
            {
                // No comparison matched, so the GUID belongs to no known extension class and the
                // caller receives an exception, not a default type.
                throw new ArgumentOutOfRangeException("Guid", ExtensionId, "Unknown extension");
            }
            return extensionType;
        }

        /// <summary>
        /// Converts an OmnicastExtensionType type into an Extension GUID
        /// </summary>
        public static Guid ToExtensionId(OmnicastExtensionType type)
        {
            Guid extensionId;
            // Inverse of ToOmnicastExtensionType: each type listed there maps back to the same
            // class's ExtensionId, so converting a GUID to a type and back returns the original
            // GUID.
            switch (type)
            {
                case OmnicastExtensionType.Verint:
                    extensionId = VerintExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Bosch:
                    extensionId = BoschExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Axis:
                    extensionId = AxisExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Generic:
                    extensionId = GenericExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.GE:
                    extensionId = GEMpeg4Extension.ExtensionId;
                    break;

                case OmnicastExtensionType.Sony:
                    extensionId = SonyExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.GEDVMRE:
                    extensionId = GEWaveletJpeg2000Extension.ExtensionId;
                    break;

                case OmnicastExtensionType.ACTi:
                    extensionId = ActiExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Vivotek:
                    extensionId = VivotekExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Arecont:
                    extensionId = ArecontExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Panasonic:
                    extensionId = PanasonicExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.GECamPlusIP:
                    extensionId = GECamPlusIPExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.GEMegapixel:
                    extensionId = GEMegapixelExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Lantedor:
                    extensionId = LantedorExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.AutoVu:
                    extensionId = AutoVuExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.GECamPlus2IP:
                    extensionId = GECamPlus2IPExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.Pelco:
                    extensionId = PelcoExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.OpteleCOM:
                    extensionId = OptelecomExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.GenericPlus:
                    extensionId = GenericPlusExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.IQEye:
                    extensionId = IQEyeExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.UPnP:
                    extensionId = UPnPExtension.ExtensionId;
                    break;

                case OmnicastExtensionType.ZeroConf:
                    extensionId = ZeroconfExtension.ExtensionId;
                    break;

                default:
                    // Any enum value without a case, including values cast from out-of-range
                    // integers, throws here.
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown extension type");
            }
            return extensionId;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Maintains list of extensions supported by extension
    /// </summary>
    [DataContract]
    public class ExtensionList : IEnumerable<IExtension>, IEquatable<ExtensionList>
    {
        #region Public Methods

        /// <summary>
        /// Adds new extension if possible
        /// </summary>
        /// <param name="extension">Extensions to add</param>
        /// <returns>True if extension was added successfully</returns>
        public bool Add(IExtension extension)
        {
            // if canHaveMultipleInstance is true, discovery port can't be invalid (0)
            if (extension.CanHaveMultipleInstance && extension.DiscoveryPort == 0)
            {
                // A multi-instance type is told apart only by its discovery port, so port 0 cannot
                // identify it. A Bosch extension built with Build(OmnicastExtensionType.Bosch)
                // fails here before the list is scanned.
                return false;
            }

            // Number of instance of this extension type
            // so we don't create more than a certain number of extension (to crash the system)
            var count = 0;

            // Linear scan over existing entries; only those with the same ExtensionType as the
            // incoming one affect the outcome.
            foreach (var installedExtension in m_list)
            {
                if (installedExtension.ExtensionType == extension.ExtensionType)
                {
                    if (extension.CanHaveMultipleInstance && installedExtension.DiscoveryPort == extension.DiscoveryPort)
                    {
                        // Multi-instance types may repeat only on distinct ports: adding a second
                        // Bosch on port 1800 when one on 1800 exists returns false.
                        return false;
                    }
                    // Single-instance types are rejected as soon as any entry of the same type
                    // exists, so each such type occurs at most once.
                    if (!extension.CanHaveMultipleInstance)
                    {
                        return false;
                    }
                    count++;
                }
            }
            //we don't allow more than 9 instances of the same type of discovery provider
            if (count > 9)
            {
                // count is the number of same-type entries already present. With 9 present, count
                // is 9, the check passes and the list reaches 10; with 10 present, count is 10 and
                // Add fails, so a type never exceeds 10 entries.
                return false;
            }

            // Insertion order is kept, which decides which entry Find(type) returns later.
            m_list.Add(extension);
            return true;
        }

        /// <summary>
        /// Defines if we have the same items
        /// </summary>
        /// <param name="other">other item to compare to</param>
        /// <returns/>
        public bool Equals(ExtensionList other)
        {
            // Differing sizes short-circuit to false without comparing items.
            if (Count != other.Count)
            {
                return false;
            }

            foreach (var extension in m_list)
            {
                // Only checks that each entry of this list is contained in the other, using
                // List.Contains. Duplicates are not counted, so with equal sizes [A, A] and [A, B]
                // compare equal in this direction.
                if (!other.m_list.Contains(extension))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Find extension by type
        /// </summary>
        /// <param name="type">Extension to look for</param>
        /// <returns>Extension object if found, otherwise return default value for given type</returns>
        public IExtension Find(OmnicastExtensionType type)
        {
            // List.Find returns the first match or null. For a multi-instance type such as Bosch
            // this is the earliest added entry, regardless of port.
            return m_list.Find(extension => extension.ExtensionType == type);
        }

        /// <summary>
        /// Find Extension by GUid
        /// </summary>
        /// <param name="extensionId">Extension find</param>
        /// <returns>Extension object if found, otherwise null</returns>
        public IExtension Find(Guid extensionId)
        {
            // Matches each instance's OmnicastGuid, not the class-wide ExtensionId, so the two
            // only coincide for classes whose constructor copies the ExtensionId into
            // OmnicastGuid, as AxisExtension does.
            return m_list.Find(extension => extension.OmnicastGuid == extensionId);
        }

        /// <summary>Returns an enumerator that iterates through a collection.</summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        /// <filterpriority>2</filterpriority>
        IEnumerator<IExtension> IEnumerable<IExtension>.GetEnumerator()
        {
            // Explicit generic implementation; LINQ queries over ExtensionList, such as those in
            // ChangedExtensions, bind to this one and see items typed as IExtension.
            return m_list.GetEnumerator();
        }

        /// <summary>Returns an enumerator that iterates through a collection.</summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        /// <filterpriority>2</filterpriority>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // A plain foreach over an ExtensionList binds to this public non-generic method, so
            // its loop variable is typed object unless cast.
            return m_list.GetEnumerator();
        }

        /// <summary>
        /// Compares two extension list to find changed extensions
        /// </summary>
        /// <param name="extensions">list of extension</param>
        /// <returns>list of changed extension guid</returns>
        public List<Guid> ChangedExtensions(ExtensionList extensions)
        {
            // The result lists removed GUIDs first, then added ones, then changed ones. A GUID
            // present in only one list is never also reported as changed.
            var changedExtensions = new List<Guid>();
            // Each step below has its own catch, so an exception in one step skips only that
            // step's contributions, and whatever earlier steps added is still returned.
            try
            {
                // In common
                var extensionInCommon = (
                    from thisExtension in m_list
                    join newExtension in extensions on thisExtension.OmnicastGuid equals newExtension.OmnicastGuid
                    select thisExtension.OmnicastGuid).ToList();

                // Removed extension
                try
                {
                    // Removed: GUIDs in this list with no counterpart in the argument. If the join
                    // matched a GUID, it is excluded here even if the counts differ.
                    changedExtensions.AddRange(from extension in this where !extensionInCommon.Contains(extension.OmnicastGuid) select extension.OmnicastGuid);
                }
                catch (Exception)
                {
                }

                // Added extension
                try
                {
                    // Added: GUIDs only in the argument list. Example: this {A, B}, argument {B,
                    // C}, common {B}, so A is reported first, then C.
                    changedExtensions.AddRange(from extension in extensions
                                               where !extensionInCommon.Contains(extension.OmnicastGuid)
                                               select extension.OmnicastGuid);
                }
                catch (Exception)
                {
                }

                // Change extension
                try
                {
                    // ToDictionary throws if either list holds two entries with the same
                    // OmnicastGuid; the catch below then drops the whole changed-extension step.
                    var thisDict = this.ToDictionary(extension => extension.OmnicastGuid);
                    var extDict = extensions.ToDictionary(extension => extension.OmnicastGuid);
                    // Pairs entries sharing a GUID and reports the GUID when Equals says they
                    // differ. For ExtensionBase-derived entries this compares settings strings,
                    // RefuseUnsecureAuthentication, type and GUID.
                    changedExtensions.AddRange(extensionInCommon.Where(extension => !thisDict[extension].Equals(extDict[extension])));
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            { }
            // Never null; an empty list means no removed, added or changed GUIDs were detected.
            return changedExtensions;
        }

        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Gets the number of element in the container
        /// </summary>
        public int Count { get { return m_list.Count; } }

        /// <summary>
        /// Gets an element of this container
        /// </summary>
        /// <param name="index">Index of element to get</param>
        /// <returns>The element</returns>
        public IExtension this[int index]
        {
            // Index checks are left to List, so an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            get { return m_list[index]; }
        }

        #endregion Properties

        /// <summary>
        /// This private field is the only data member, so the list's whole serialized state is the
        /// sequence of extensions it holds.
        /// </summary>
        [DataMember]
        private readonly List<IExtension> m_list = new List<IExtension>();
    }
}
