/*
 * Works out antipassback area numbers for one reader device and records why a reader can't take
 * part. ReaderAntipassbackData gets the reader's ID through a translate delegate. Its Validate
 * method sorts the In and Out door sides above the reader's single access point and adds a
 * localized error when a side is ambiguous or the access point count isn't one.
 * AreaIDManager.Generate then finds or creates an AreaID for each side, numbers new ones from a
 * static counter that each new manager resets, and writes those numbers into AreaIn and AreaOut.
 * Validate must run before Generate, because Generate reads the side lists that Validate fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Holds one reader's antipassback state; a side it has no area number for yet stays null, so
    /// it can be told apart from a real number.
    /// </summary>
    public class ReaderAntipassbackData
    {
        private const byte c_nReaderDeviceType = 3;

        private readonly List<string> m_lstErrors = new List<string>();

        private readonly IBODevice m_boDevice;
        private readonly IDatastoreProxy m_oProxy;
        private readonly UInt16 m_nReaderId;
        /// <summary>
        /// Null means the side is not yet assigned; Generate and SetUndefinedArea fill it.
        /// </summary>
        private byte? m_nAreaIn = null;
        private byte? m_nAreaOut = null;
        /// <summary>
        /// Set by Validate only when at most one door side of that direction was found; it stays
        /// null when the side was ambiguous or the count check failed.
        /// </summary>
        private List<Guid> m_listInAccessPoints;
        private List<Guid> m_listOutAccessPoints;

        public byte AreaIn
        {
            // An unset side reads as 0, so callers use HasAreaIn to tell "unset" from a real 0.
            get => m_nAreaIn ?? 0;
            internal set => m_nAreaIn = value;
        }

        public bool HasAreaIn => m_nAreaIn != null;

        public byte AreaOut
        {
            get => m_nAreaOut ?? 0;
            internal set => m_nAreaOut = value;
        }

        public bool HasAreaOut => m_nAreaOut != null;

        public List<string> Errors => m_lstErrors;

        public UInt16 ReaderId => m_nReaderId;

        public ReaderAntipassbackData(
            IBODevice boDevice,
            IDatastoreProxy proxy,
            AccessGroupComputation.TranslateDeviceIdDelegate delTranslate)
        {
            if (boDevice == null)
                throw new ArgumentNullException(nameof(boDevice));

            if (proxy == null)
                throw new ArgumentNullException(nameof(proxy));

            if (delTranslate == null)
                throw new ArgumentNullException(nameof(delTranslate));

            m_boDevice = boDevice;
            m_oProxy = proxy;
            // The reader is looked up in the device's XmlData with the reader device type
            // constant; the delegate's result is then narrowed to UInt16.
            m_nReaderId = (UInt16)delTranslate.Invoke(DeviceExtensionManager.Instance.GetReader(c_nReaderDeviceType, m_boDevice.XmlData));
        }

        /// <summary>
        /// Returns true only if Errors is empty, and Errors also keeps any earlier entries, since
        /// the list is never cleared.
        /// </summary>
        public bool Validate()
        {
            List<Guid> accessPoints = m_boDevice.AccessPoint;
            // The checks need exactly one access point; a count of zero or more than one goes to
            // the else branch.
            if (accessPoints.Count == 1)
            {
                List<Guid> guids_in = new List<Guid>();
                List<Guid> guids_out = new List<Guid>();
                IList<Guid> parents = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(accessPoints[0]).Parents;
                // The order of items in Parents list is critical; keep it that way
                foreach (Guid guid_ap_parent in parents)
                {
                    IBOAccessPoint ap = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guid_ap_parent);
                    // Parents that aren't door sides, or that can't be loaded, are skipped; sides
                    // other than In and Out go to neither list.
                    if (ap != null &&
                        ap.AccessPointType == AccessPointType.DoorSide)
                    {
                        if (ap.AccessPointSide == AccessPointSide.In)
                        {
                            guids_in.Add(guid_ap_parent);
                        }
                        else if (ap.AccessPointSide == AccessPointSide.Out)
                        {
                            guids_out.Add(guid_ap_parent);
                        }
                    }
                }

                // Two or more In sides can't be mapped to a single area, so the error names the
                // area of each side, taken from that side's first parent.
                if (guids_in.Count > 1)
                {
                    var sbInAreaNames = new StringBuilder();
                    foreach (Guid guid in guids_in)
                    {
                        IBOAccessPoint apIn = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guid);
                        if (apIn != null)
                        {
                            IList<Guid> listApParents = apIn.Parents;
                            if (listApParents.Count > 0)
                            {
                                IBOEntity inArea = m_oProxy.EntityManager.GetEntity<IBOEntity>(listApParents[0]);
                                if (sbInAreaNames.Length == 0)
                                    sbInAreaNames.Append(inArea.Name);
                                else
                                    sbInAreaNames.AppendFormat(", {0}", inArea.Name);
                            }
                        }
                    }
                    m_lstErrors.Add(
                        string.Format(
                            TLanguage.GetString(TID.HID_VertX_Err_Antipassback_AmbiguousInArea), sbInAreaNames.ToString(), m_boDevice.Name));
                }
                else
                {
                    // A list of zero or one item is kept; Generate acts only when it holds exactly
                    // one.
                    m_listInAccessPoints = guids_in;
                }

                if (guids_out.Count > 1)
                {
                    var sbOutAreaNames = new StringBuilder();
                    foreach (Guid guid in guids_out)
                    {
                        IBOAccessPoint apOut = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guid);
                        if (apOut != null)
                        {
                            IList<Guid> listApParents = apOut.Parents;
                            if (listApParents.Count > 0)
                            {
                                IBOEntity inArea = m_oProxy.EntityManager.GetEntity<IBOEntity>(listApParents[0]);
                                if (sbOutAreaNames.Length == 0)
                                    sbOutAreaNames.Append(inArea.Name);
                                else
                                    sbOutAreaNames.AppendFormat(", {0}", inArea.Name);
                            }
                        }
                    }
                    m_lstErrors.Add(
                        string.Format(
                            TLanguage.GetString(TID.HID_VertX_Err_Antipassback_AmbiguousOutArea), sbOutAreaNames.ToString(), m_boDevice.Name));
                }
                else
                {
                    m_listOutAccessPoints = guids_out;
                }
            }
            else
            {
                // The error message for a wrong access point count lists the name of every parent
                // group that isn't an Area, across all access points; with zero access points the
                // list of names is empty.
                var sbAreaNames = new StringBuilder();
                foreach (Guid guidAp in accessPoints)
                {
                    IBOAccessPoint ap = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guidAp);
                    List<Guid> parents = new List<Guid>();
                    ap.GetAllParents(ref parents, true);
                    foreach (Guid guidParent in parents)
                    {
                        IBOAccessPointGroup apGrp = m_oProxy.EntityManager.GetEntity<IBOAccessPointGroup>(guidParent);
                        if (apGrp != null &&
                            apGrp.Type != EntityType.Area)
                        {
                            if (sbAreaNames.Length == 0)
                                sbAreaNames.Append(apGrp.Name);
                            else
                                sbAreaNames.AppendFormat(", {0}", apGrp.Name);
                        }
                    }
                }
                m_lstErrors.Add(
                    string.Format(
                        TLanguage.GetString(TID.HID_VertX_Err_Antipassback_FewerOrManyAccessPoints), sbAreaNames.ToString(), m_boDevice.Name));
            }
            // A reader with one valid side and one ambiguous side still fails, because either
            // branch's error makes Errors non-empty.
            return (Errors.Count == 0);
        }

        /// <summary>
        /// True if any In or Out door side among all of the reader access point's ancestors belongs
        /// to an area with timed, strict antipassback and a timeout of zero or less.
        /// </summary>
        public bool Qualifies()
        {
            List<Guid> accessPoints = m_boDevice.AccessPoint;
            if (accessPoints.Count == 1)
            {
                IBOAccessPoint apReader = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(accessPoints[0]);
                if (apReader != null)
                {
                    var parentAreaGuids = new List<Guid>();
                    // Nothing qualifies when GetAllParents reports false.
                    if (apReader.GetAllParents(ref parentAreaGuids, true))
                    {
                        foreach (Guid guidAp in parentAreaGuids)
                        {
                            IBOAccessPoint ap = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guidAp);
                            if (ap != null &&
                                ap.AccessPointType == AccessPointType.DoorSide)
                            {
                                if (ap.AccessPointSide == AccessPointSide.In ||
                                    ap.AccessPointSide == AccessPointSide.Out)
                                {
                                    IBOArea area = m_oProxy.EntityManager.GetEntity<IBOArea>(ap.Area);
                                    if (area != null &&
                                        area.AntipassbackMode == AntipassbackMode.Timed &&
                                        area.AntipassbackStrict == true &&
                                        area.AntipassbackTimeout <= 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the In side first, then the Out side, one per call; if both are set the call does
        /// nothing. For example, with In set to 4 and Out unset, a call with 9 sets Out to 9.
        /// </summary>
        public void SetUndefinedArea(byte areaID)
        {
            if (m_nAreaIn == null)
            {
                m_nAreaIn = areaID;
            }
            else if (m_nAreaOut == null)
            {
                m_nAreaOut = areaID;
            }
        }

        /// <summary>
        /// Stands for one area, identified by its In and Out door sides, with a number the VertX
        /// uses; each reader attached to it has a door side on this area.
        /// </summary>
        public class AreaID
        {
            private readonly List<ReaderAntipassbackData> m_lstAttachedAPBData = new List<ReaderAntipassbackData>();

            private IDatastoreProxy m_dsProxy;
            private Guid m_guidArea;
            private Guid m_guidAreaIn;
            private Guid m_guidAreaOut;

            /// <summary>
            /// Shared by every AreaID and guarded by the lock below, so numbers stay unique across
            /// instances until the next reset.
            /// </summary>
            private static Int32 s_areaIDCounter = 1;
            private static readonly Object s_lockAreaIDCounter = new object();

            public byte VertXAreaID { get; set; }

            /// <summary>
            /// Builds a new list on each call, keeping duplicates if the same reader was attached
            /// more than once.
            /// </summary>
            public List<UInt16> Readers =>
                m_lstAttachedAPBData.Select(dataAPB => dataAPB.ReaderId).ToList();

            public static byte NextAreadID
            {
                get
                {
                    lock (s_lockAreaIDCounter)
                    {
                        // Values 1 to 255 are handed out. After 255 is returned the counter is
                        // 256, so the next request throws instead of wrapping a byte around to 0.
                        if (s_areaIDCounter > 255)
                        {
                            throw new OfflineSyncException(TLanguage.GetString(TID.HID_VertX_Err_Antipassback_AreaIDOurOfRange));
                        }
                        return (byte)(s_areaIDCounter++);
                    }
                }
            }

            public AreaID(IDatastoreProxy dsProxy, Guid guidAreaIn, Guid guidAreaOut)
            {
                m_dsProxy = dsProxy;
                // Every construction uses up a number, even if the instance is thrown away later.
                VertXAreaID = NextAreadID;
                m_guidAreaIn = guidAreaIn;
                m_guidAreaOut = guidAreaOut;
                IBOAccessPoint apIn = m_dsProxy.EntityManager.GetEntity<IBOAccessPoint>(guidAreaIn);
                // The area is taken from the In side, so guidAreaIn must resolve to an access
                // point.
                m_guidArea = apIn.Area;
            }

            /// <summary>
            /// AreaIDManager calls this in its constructor, so each manager numbers its areas again
            /// from 1.
            /// </summary>
            public static void ResetAreaIDCounter()
            {
                lock (s_lockAreaIDCounter)
                {
                    s_areaIDCounter = 1;
                }
            }

            /// <summary>
            /// Both sides of the same area match, so readers at either door side of an area share
            /// one AreaID.
            /// </summary>
            public bool IsMatch(Guid guidAreaSide)
            {
                return (m_guidAreaIn.Equals(guidAreaSide) || m_guidAreaOut.Equals(guidAreaSide));
            }

            public void AttachAntipassbackData(ReaderAntipassbackData dataAPB)
            {
                m_lstAttachedAPBData.Add(dataAPB);
            }

            /// <summary>
            /// Gives every attached reader's unset side the value from GenerateOutsideID, through
            /// SetUndefinedArea's In-then-Out order.
            /// </summary>
            public void FinalizeAreaIds(AreaIDManager mgr)
            {
                var uOutAreaID = GenerateOutsideID(mgr);
                foreach (ReaderAntipassbackData dataPB in m_lstAttachedAPBData)
                {
                    dataPB.SetUndefinedArea(uOutAreaID);
                }
            }

            public bool UsesReader(UInt16 readerID)
            {
                foreach (ReaderAntipassbackData dataAPB in m_lstAttachedAPBData)
                {
                    if (dataAPB.ReaderId == readerID)
                        return true;
                }
                return false;
            }

            private byte GenerateOutsideID(AreaIDManager mgr)
            {
                return 0;
            }
        }

        /// <summary>
        /// Collects the AreaIDs made for all readers in one run and gives readers that share a door
        /// side the same number.
        /// </summary>
        public class AreaIDManager
        {
            private readonly IDatastoreProxy m_dsProxy;
            private readonly List<AreaID> m_listAreas = new List<AreaID>();

            public AreaIDManager(IDatastoreProxy dsProxy)
            {
                m_dsProxy = dsProxy;
                AreaID.ResetAreaIDCounter();
            }

            /// <summary>
            /// Reuses an AreaID that already holds the side; otherwise it creates one. When
            /// GenerateAreaID finds no opposite side it returns null, and that side of the reader
            /// stays unset.
            /// </summary>
            public void Generate(ReaderAntipassbackData dataAPB)
            {
                AreaID intAreaID = null;
                AreaID extAreaID = null;
                // Assumes Validate has set both lists; a reader whose list is still null can't go
                // through here.
                if (dataAPB.m_listInAccessPoints.Count == 1)
                {
                    intAreaID = FindMatch(dataAPB.m_listInAccessPoints[0]) ?? GenerateAreaID(dataAPB.m_listInAccessPoints[0]);
                    // The reader is attached once for each side, so one reader can belong to two
                    // AreaIDs. GroupAdjacentAreas relies on this to link areas.
                    intAreaID?.AttachAntipassbackData(dataAPB);
                }

                if (dataAPB.m_listOutAccessPoints.Count == 1)
                {
                    extAreaID = FindMatch(dataAPB.m_listOutAccessPoints[0]) ?? GenerateAreaID(dataAPB.m_listOutAccessPoints[0]);
                    extAreaID?.AttachAntipassbackData(dataAPB);
                }

                // Assign IDs
                if (intAreaID != null)
                {
                    dataAPB.AreaIn = intAreaID.VertXAreaID;
                }
                if (extAreaID != null)
                {
                    dataAPB.AreaOut = extAreaID.VertXAreaID;
                }
            }

            /// <summary>
            /// Call this after Generate has run for every reader, so that each area knows all its
            /// readers before unset sides are filled.
            /// </summary>
            public void FinalizeAreaIds()
            {
                foreach (AreaID areaID in m_listAreas)
                {
                    areaID.FinalizeAreaIds(this);
                }
            }

            /// <summary>
            /// Gathers, by depth-first search, every area reachable through shared readers into
            /// mapAreas, keyed by number. For example, if area 1 uses reader 5, area 2 uses readers
            /// 5 and 7, and area 3 uses reader 7, starting at 1 yields {1, 2, 3}.
            /// </summary>
            public void GroupAdjacentAreas(AreaID areaID, ref Dictionary<byte, AreaID> mapAreas)
            {
                List<UInt16> readerIDs = areaID.Readers;
                var listGroupAreas = new List<AreaID>();
                foreach (UInt16 readerID in readerIDs)
                {
                    foreach (AreaID otherAreaID in m_listAreas)
                    {
                        // The same neighbor can be added once per shared reader; the ContainsKey
                        // check further down drops the repeats.
                        if (otherAreaID.VertXAreaID != areaID.VertXAreaID && otherAreaID.UsesReader(readerID))
                            listGroupAreas.Add(otherAreaID);
                    }
                }

                if (!mapAreas.ContainsKey(areaID.VertXAreaID))
                {
                    mapAreas.Add(areaID.VertXAreaID, areaID);
                }

                foreach (AreaID groupArea in listGroupAreas)
                {
                    // The recursion only goes into areas not yet in the map, which stops it from
                    // cycling between areas that share readers.
                    if (!mapAreas.ContainsKey(groupArea.VertXAreaID))
                    {
                        mapAreas.Add(groupArea.VertXAreaID, groupArea);
                        GroupAdjacentAreas(groupArea, ref mapAreas);
                    }
                }
            }

            /// <summary>
            /// Pairs the given door side with another door side of its area: a defined, different
            /// side among the area's children. The first match wins.
            /// </summary>
            private AreaID GenerateAreaID(Guid guidAreaSide)
            {
                var apSide = m_dsProxy.EntityManager.GetEntity<IBOAccessPoint>(guidAreaSide);
                if (apSide != null)
                {
                    var area = m_dsProxy.EntityManager.GetEntity<IBOArea>(apSide.Area);
                    if (area != null)
                    {
                        IBOAccessPoint outSide = null;
                        foreach (Guid guid in area.Children)
                        {
                            if (guid != guidAreaSide)
                            {
                                IBOAccessPoint otherSide = m_dsProxy.EntityManager.GetEntity<IBOAccessPoint>(guid);
                                if (otherSide != null &&
                                    otherSide.AccessPointType == AccessPointType.DoorSide &&
                                    otherSide.AccessPointSide != AccessPointSide.Undefined &&
                                    otherSide.AccessPointSide != apSide.AccessPointSide)
                                {
                                    outSide = otherSide;
                                    break;
                                }
                            }
                        }

                        // For example, if the given side is Out and an In child is found, the
                        // AreaID becomes (In child, given Out side). Any side that isn't In,
                        // including Undefined, is put in the Out slot.
                        IBOAccessPoint guidAreaIn = null, guidAreaOut = null;
                        if (apSide.AccessPointSide == AccessPointSide.In)
                        {
                            guidAreaIn = apSide;
                            guidAreaOut = outSide;
                        }
                        else
                        {
                            guidAreaIn = outSide;
                            guidAreaOut = apSide;
                        }

                        // Without both sides no AreaID is made or counted, so the counter moves on
                        // only for complete pairs.
                        if (guidAreaIn != null && guidAreaOut != null)
                        {
                            var areaID = new AreaID(m_dsProxy, guidAreaIn.EntityGuid, guidAreaOut.EntityGuid);
                            m_listAreas.Add(areaID);
                            return areaID;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// A linear search in creation order; the first AreaID whose In or Out side equals the
            /// given side is returned.
            /// </summary>
            private AreaID FindMatch(Guid guidAreaSide)
            {
                foreach (AreaID areaID in m_listAreas)
                {
                    if (areaID.IsMatch(guidAreaSide))
                    {
                        return areaID;
                    }
                }
                return null;
            }
        }
    }
}
