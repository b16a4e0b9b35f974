/*
 * Builds, for one unit, a tree of the areas reached through its readers, and turns it into the
 * numeric area ids and antipassback flags a reader needs. A root node from GetUnivers holds every
 * area. AddReader looks up the door parents of the reader's access points, sorts their areas into
 * in, out and captive sides, drops areas that do not belong to this unit, records the reader's
 * entry and exit area, and links areas to the areas they include. SetAreaIds then hangs parentless
 * areas under the root and numbers the tree, after which Translate maps a reader's stored area
 * pair to ids. Conflicts such as readers in several areas on one side, and antipassback areas
 * spanning other units, are collected in public lists.
 */
using System;
using System.Collections.Generic;

using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public class AntipassbackArea
    {
        #region Fields

        public bool m_fAntipassback;
        /// <summary>
        /// Area entity this node stands for. Equals and GetHashCode use only this field, and the
        /// root keeps Guid.Empty.
        /// </summary>
        public Guid m_guidArea;
        /// <summary>
        /// Unit whose readers count as local when trimming areas; it is set only on the root.
        /// </summary>
        private Guid m_guidUnit;
        /// <summary>
        /// Counter for new ids. SetId always draws from the node it was called on, so all ids in
        /// the tree come from the root's counter.
        /// </summary>
        private byte m_nNextId;
        private IDatastoreProxy m_oProxy;
        /// <summary>
        /// First parent that linked this node. Later parents add it as a child but do not replace
        /// this value.
        /// </summary>
        public AntipassbackArea m_oParent;

        /// <summary>
        /// Every area node known to this root, keyed by area Guid; Translate looks ids up here.
        /// </summary>
        public Dictionary<Guid, AntipassbackArea> m_dicAreas = new Dictionary<Guid, AntipassbackArea>();
        public List<AntipassbackArea> m_lstChildren = new List<AntipassbackArea>();
        public List<byte> m_lstIn = new List<byte>();
        /// <summary>
        /// Antipassback areas whose perimeter doors lie partly on this unit and partly on other
        /// units.
        /// </summary>
        public List<Guid> m_lstInvalidAntipassbackAreas = new List<Guid>();
        /// <summary>
        /// (reader, area) pairs for readers found in more than one area on the in side. The out and
        /// captive lists below follow the same pattern.
        /// </summary>
        public List<KeyValuePair<Guid, Guid>> m_lstMultipleInReaders = new List<KeyValuePair<Guid, Guid>>();
        public List<KeyValuePair<Guid, Guid>> m_lstMultipleOutReaders = new List<KeyValuePair<Guid, Guid>>();
        public List<KeyValuePair<Guid, Guid>> m_lstMultipleCaptiveReaders = new List<KeyValuePair<Guid, Guid>>();
        public List<byte> m_lstOut = new List<byte>();

        /// <summary>
        /// Numeric area id; it stays -1 until SetAreaIds numbers the tree.
        /// </summary>
        public short m_nId = -1;

        // Key = UniqueId,
        // Value = Guid of the area from which one enters the reader, Guid of the area to which one exits.
        public Dictionary<uint, KeyValuePair<Guid, Guid>> m_dicReaders = new Dictionary<uint, KeyValuePair<Guid, Guid>>();
        #endregion


        #region Construction

        private AntipassbackArea(IDatastoreProxy proxy)
        {
            m_oProxy = proxy;
        }

        /// <summary>
        /// Creates the root node for a unit, with id 0. All other nodes are created internally
        /// while readers are added.
        /// </summary>
        public static AntipassbackArea GetUnivers(IDatastoreProxy proxy, Guid unit)
        {
            AntipassbackArea univers = new AntipassbackArea(proxy);
            univers.m_nId = 0;
            univers.m_guidUnit = unit;
            return univers;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Collects the reader's areas and records its perimeter, then adds those areas and the
        /// areas they include to the tree. Every reader must be added before SetAreaIds runs.
        /// </summary>
        public void AddReader(Guid guidReader, uint uniqueId)
        {
            List<Guid> lstAreas = ExtractAreas(guidReader, uniqueId);

            ValidateHierarchy(lstAreas);
        }

        /// <summary>
        /// Nodes are equal when they stand for the same area, which is how Contains keeps
        /// m_lstChildren free of duplicates.
        /// </summary>
        public override bool Equals(object obj)
        {
            AntipassbackArea antipassbackArea = obj as AntipassbackArea;
            if (antipassbackArea == null)
            {
                return false;
            }

            return m_guidArea.Equals(antipassbackArea.m_guidArea);
        }

        public override int GetHashCode()
        {
            return m_guidArea.GetHashCode();
        }

        /// <summary>
        /// Runs after all AddReader calls. Areas with no parent become children of this root. The
        /// root takes the next id (0 on a fresh root), and SetId numbers the rest depth first.
        /// </summary>
        internal void SetAreaIds()
        {
            foreach (AntipassbackArea area in m_dicAreas.Values)
            {
                if (area.m_oParent == null)
                {
                    area.m_oParent = this;
                    m_lstChildren.Add(area);
                }
            }

            m_nId = m_nNextId++;
            SetId(this);
        }

        /// <summary>
        /// Returns the reader's in, out and captive areas after trimming, and records the reader's
        /// in/out pair under uniqueId. The side lists are shared by all of the reader's access
        /// points, so a reader with two access points contributes areas from both.
        /// </summary>
        private List<Guid> ExtractAreas(Guid guidReader, uint uniqueId)
        {
            List<Guid> lstAreas = new List<Guid>();
            IBODevice reader = m_oProxy.EntityManager.GetEntity<IBODevice>(guidReader);
            List<Guid> lstInAreas = new List<Guid>();
            List<Guid> lstOutAreas = new List<Guid>();
            List<Guid> lstCaptives = new List<Guid>();

            Guid captiveArea = Guid.Empty;

            // An unknown reader yields no areas and is recorded with an empty pair, which
            // Translate turns into ids 0 and 0.
            if (reader != null)
            {
                foreach (Guid guidAccessPoint in reader.AccessPoint)
                {
                    IBOAccessPoint accessPoint = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guidAccessPoint);
                    if (accessPoint != null)
                    {
                        List<Guid> parents = new List<Guid>();
                        // Fills parents through GetAllParents; only parents that are door access
                        // points are used below.
                        accessPoint.GetAllParents(ref parents, true);
                        foreach (Guid parent in parents)
                        {
                            IBOAccessPoint ap = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(parent);
                            if (ap != null && ap.AccessPointType == AccessPointType.Door)
                            {
                                List<Guid> matchingSide = null;
                                // Each door side files its area into one list, once per area;
                                // sides other than In, Out and None are ignored.
                                if (ap.AccessPointSide == AccessPointSide.In)
                                {
                                    matchingSide = lstInAreas;
                                }
                                else if (ap.AccessPointSide == AccessPointSide.Out)
                                {
                                    matchingSide = lstOutAreas;
                                }
                                else if (ap.AccessPointSide == AccessPointSide.None)
                                {
                                    matchingSide = lstCaptives;
                                }

                                if (matchingSide != null && !matchingSide.Contains(ap.Area))
                                {
                                    matchingSide.Add(ap.Area);
                                }
                            }
                        }

                        // A single captive area is taken as it is. With several, the access
                        // point's direct parents decide: the first captive door area found wins,
                        // and any other is recorded as a multiple-captive conflict.
                        if (lstCaptives.Count > 0)
                        {
                            if (lstCaptives.Count == 1)
                            {
                                captiveArea = lstCaptives[0];
                            }
                            else
                            {
                                foreach (Guid guidParent in accessPoint.Parents)
                                {
                                    IBOAccessPoint ap = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(guidParent);

                                    if (ap != null && ap.AccessPointType == AccessPointType.Door && ap.AccessPointSide == AccessPointSide.None)
                                    {
                                        if (captiveArea == Guid.Empty || captiveArea == ap.Area)
                                        {
                                            captiveArea = ap.Area;
                                        }
                                        else
                                        {
                                            // There does not seem to be a rule that states that a reader cannot be in more than one captive area.
                                            KeyValuePair<Guid, Guid> keyValuePair = new KeyValuePair<Guid, Guid>(guidReader, ap.Area);
                                            if (!m_lstMultipleCaptiveReaders.Contains(keyValuePair))
                                            {
                                                m_lstMultipleCaptiveReaders.Add(keyValuePair);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Conflicts are checked before trimming, so an area that is later dropped as foreign
            // still counts here.
            if (lstInAreas.Count > 1)
            {
                foreach (Guid inArea in lstInAreas)
                {
                    KeyValuePair<Guid, Guid> keyValuePair = new KeyValuePair<Guid, Guid>(guidReader, inArea);
                    if (!m_lstMultipleInReaders.Contains(keyValuePair))
                    {
                        m_lstMultipleInReaders.Add(keyValuePair);
                    }
                }
            }

            if (lstOutAreas.Count > 1)
            {
                foreach (Guid outArea in lstOutAreas)
                {
                    KeyValuePair<Guid, Guid> keyValuePair = new KeyValuePair<Guid, Guid>(guidReader, outArea);
                    if (!m_lstMultipleOutReaders.Contains(keyValuePair))
                    {
                        m_lstMultipleOutReaders.Add(keyValuePair);
                    }
                }
            }

            // Drops areas that are missing, have no perimeter doors, or lie entirely on other
            // units.
            TrimInvalidAreas(lstInAreas);
            TrimInvalidAreas(lstOutAreas);
            TrimInvalidAreas(lstCaptives);

            lstAreas.AddRange(lstInAreas);
            lstAreas.AddRange(lstOutAreas);
            lstAreas.AddRange(lstCaptives);

            Guid inPerim = Guid.Empty;
            Guid outPerim = Guid.Empty;

            // An entry or exit area is set only when exactly one area remains on that side. With
            // two remaining, that side stays Guid.Empty.
            if (lstInAreas.Count == 1)
            {
                inPerim = lstInAreas[0];
            }

            if (lstOutAreas.Count == 1)
            {
                outPerim = lstOutAreas[0];
            }

            // A reader with no usable in or out area uses a captive area for both sides: the
            // chosen captive area if it survived trimming, otherwise the first remaining captive.
            // Example: captive A was chosen but trimmed away and B is left, which gives (B, B).
            if (inPerim == Guid.Empty && outPerim == Guid.Empty)
            {
                if (lstCaptives.Count > 0)
                {
                    inPerim = outPerim = (captiveArea == Guid.Empty || lstCaptives.Contains(captiveArea)) ? captiveArea : lstCaptives[0];
                }
            }

            // Only the first call for a uniqueId is recorded; a later reader with the same id
            // keeps the earlier pair.
            if (!m_dicReaders.ContainsKey(uniqueId))
            {
                m_dicReaders.Add(uniqueId, new KeyValuePair<Guid, Guid>(inPerim, outPerim));
            }

            return lstAreas;
        }

        /// <summary>
        /// An area counts as antipassback only in global, strict mode with a zero timeout.
        /// </summary>
        private bool IsAntipassback(IBOArea area)
        {
            return area.AntipassbackMode == AntipassbackMode.Global && area.AntipassbackStrict && area.AntipassbackTimeout == 0;
        }

        /// <summary>
        /// Visits the tree depth first, children in insertion order. An antipassback child gets a
        /// new id from this node's counter, and any other child shares its parent's id. Example:
        /// the root is 0, antipassback A gets 1, A's plain child B also gets 1, and a later
        /// antipassback C gets 2.
        /// </summary>
        private void SetId(AntipassbackArea antipassbackArea)
        {
            foreach (AntipassbackArea child in antipassbackArea.m_lstChildren)
            {
                if (child.m_fAntipassback)
                {
                    child.m_nId = m_nNextId++;
                }
                else
                {
                    child.m_nId = antipassbackArea.m_nId;
                }
                SetId(child);
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries not yet visited.
        /// </summary>
        private void TrimInvalidAreas(List<Guid> lstAreas)
        {
            for (int i = lstAreas.Count - 1; i >= 0; i--)
            {
                Guid guidArea = lstAreas[i];
                IBOArea area = m_oProxy.EntityManager.GetEntity<IBOArea>(guidArea);
                if (area == null)
                {
                    lstAreas.RemoveAt(i);
                    continue;
                }

                List<Guid> lstParameterters = area.PerimeterDoors;
                if (lstParameterters == null || lstParameterters.Count == 0)
                {
                    lstAreas.RemoveAt(i);
                    continue;
                }

                // Counts the perimeter doors that have at least one reader on another unit. Doors
                // that cannot be loaded count as local.
                int numberDoors = 0;
                foreach (Guid guidDoor in lstParameterters)
                {
                    IBODoor door = m_oProxy.EntityManager.GetEntity<IBODoor>(guidDoor);
                    if (door != null)
                    {
                        foreach (IBODevice reader in door.Readers)
                        {
                            if (reader.PhysicalParent != m_guidUnit)
                            {
                                ++numberDoors;
                                break;
                            }
                        }
                    }
                }

                // An area whose every perimeter door reaches another unit is dropped. With 3
                // doors, 3 foreign doors remove the area, while 2 foreign doors keep it.
                if (numberDoors == lstParameterters.Count)
                {
                    lstAreas.RemoveAt(i);
                    continue;
                }

                // A kept antipassback area that still has some foreign doors is recorded as
                // invalid, though it stays in the list.
                if (IsAntipassback(area))
                {
                    if (numberDoors != 0)
                    {
                        if (!m_lstInvalidAntipassbackAreas.Contains(area.EntityGuid))
                        {
                            m_lstInvalidAntipassbackAreas.Add(area.EntityGuid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds each area that loads as a node, creates nodes for its included areas too, and links
        /// them as children. Included areas that cannot be loaded are skipped.
        /// </summary>
        private void ValidateHierarchy(List<Guid> lstAreas)
        {
            // We do not have the information on children so we must search for all children.
            foreach (Guid area in lstAreas)
            {
                IBOArea guidArea = m_oProxy.EntityManager.GetEntity<IBOArea>(area);
                if (guidArea != null)
                {
                    if (!m_dicAreas.ContainsKey(area))
                    {
                        AntipassbackArea antipassbackArea = new AntipassbackArea(m_oProxy);
                        antipassbackArea.m_guidArea = area;
                        antipassbackArea.m_fAntipassback = IsAntipassback(guidArea);
                        m_dicAreas.Add(area, antipassbackArea);
                    }

                    AntipassbackArea antipassbackAreaParent = m_dicAreas[area];
                    foreach (Guid child in guidArea.IncludedAreas)
                    {
                        if (!m_dicAreas.ContainsKey(child))
                        {
                            IBOArea childArea = m_oProxy.EntityManager.GetEntity<IBOArea>(child);
                            if (childArea == null)
                            {
                                continue;
                            }

                            AntipassbackArea antipassbackArea = new AntipassbackArea(m_oProxy);
                            antipassbackArea.m_guidArea = child;
                            antipassbackArea.m_fAntipassback = IsAntipassback(childArea);
                            m_dicAreas.Add(child, antipassbackArea);
                        }

                        AntipassbackArea antipassbackAreaChild = m_dicAreas[child];
                        // A child keeps its first parent. An area included by two areas therefore
                        // hangs under whichever was processed first, but it is listed as a child
                        // of both.
                        if (antipassbackAreaChild.m_oParent == null)
                        {
                            antipassbackAreaChild.m_oParent = antipassbackAreaParent;
                        }

                        if (!antipassbackAreaParent.m_lstChildren.Contains(antipassbackAreaChild))
                        {
                            antipassbackAreaParent.m_lstChildren.Add(antipassbackAreaChild);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts a reader's (in, out) area pair into numeric ids. Each non-empty side must be in
        /// m_dicAreas or the indexer throws. SetAreaIds must already have run, since an unassigned
        /// id of -1 casts to 4294967295. Antipassback is on when either side's area has it.
        /// </summary>
        internal void Translate(KeyValuePair<Guid, Guid> keyValuePair, out uint inArea, out uint outArea, out bool enableAntipassback)
        {
            // Values returned when neither side is set.
            inArea = 0;
            outArea = 0;
            enableAntipassback = false;

            if (keyValuePair.Key == Guid.Empty && keyValuePair.Value == Guid.Empty)
            {
                // This is an unreferenced reader.
                return;
            }

            if (keyValuePair.Key != Guid.Empty && keyValuePair.Value != Guid.Empty)
            {
                inArea = (uint)m_dicAreas[keyValuePair.Key].m_nId;
                enableAntipassback |= m_dicAreas[keyValuePair.Key].m_fAntipassback;
                outArea = (uint)m_dicAreas[keyValuePair.Value].m_nId;
                enableAntipassback |= m_dicAreas[keyValuePair.Value].m_fAntipassback;

                // Both sides sharing one id, as when a plain area inherits its parent's id, means
                // no area change, so antipassback is turned off.
                if (outArea == inArea)
                {
                    enableAntipassback = false;
                    return;
                }
            }
            else if (keyValuePair.Key != Guid.Empty)
            {
                // With only an entry area, the exit id is its parent's id, or 0 when it has no
                // parent. The last branch mirrors this for a reader with only an exit area.
                inArea = (uint)m_dicAreas[keyValuePair.Key].m_nId;
                enableAntipassback |= m_dicAreas[keyValuePair.Key].m_fAntipassback;
                AntipassbackArea parent = m_dicAreas[keyValuePair.Key].m_oParent;
                if (parent != null)
                {
                    outArea = (uint)parent.m_nId;
                }
            }
            else
            {
                outArea = (uint)m_dicAreas[keyValuePair.Value].m_nId;
                enableAntipassback |= m_dicAreas[keyValuePair.Value].m_fAntipassback;
                AntipassbackArea parent = m_dicAreas[keyValuePair.Value].m_oParent;
                if (parent != null)
                {
                    inArea = (uint)parent.m_nId;
                }
            }
        }

        #endregion
    }
}
