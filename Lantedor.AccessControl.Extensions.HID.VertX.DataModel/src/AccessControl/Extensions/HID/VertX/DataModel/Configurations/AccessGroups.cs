/*
 * Holds the access-group lines of one configuration file and renders them back to text. Groups
 * come either from Analyze, which parses existing file lines and keeps only the valid ones, or
 * from OverwriteAccessGroups, which empties the list and rebuilds it from the model's cardholder
 * access levels through AddAccessGroup. Dirty and valid states are computed from the groups on
 * each read. Saving asks for a restart of the access task only when an upload took place.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public sealed class AccessGroups : ConfigurationFileBase
    {
        /// <summary>
        /// Gateway tasks that are queued for restart after this file is uploaded.
        /// </summary>
        private static readonly GatewayTask[] s_usedByTasks = { GatewayTask.TaskAccess };

        private readonly List<AccessGroup> m_lstAccessGroups = new List<AccessGroup>();

        public AccessGroups(ConfigurationManagerBase oConfigManager)
            : base(oConfigManager)
        {
        }

        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.AccessGroups;

        /// <summary>
        /// Dirty when any group is dirty; an empty list reads as clean. Setting the value pushes it
        /// to every current group, so groups added afterwards keep their own flag.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                foreach (AccessGroup oAGroup in m_lstAccessGroups)
                {
                    if (oAGroup.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }

            protected set
            {
                foreach (AccessGroup oAGroup in m_lstAccessGroups)
                {
                    oAGroup.IsDirty = value;
                }
            }
        }

        /// <summary>
        /// Valid when no group is invalid; an empty list is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                foreach (AccessGroup oAGroup in m_lstAccessGroups)
                {
                    if (!oAGroup.IsValid)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public List<AccessGroup> Items { get { return m_lstAccessGroups; } }

        public DateTime IsValidUntil { get; set; }

        /// <summary>
        /// Turns one cardholder group access level into one or more consecutive group lines. Pairs
        /// fill the group whose id is the level's UniqueId. When AddMapping reports the line is
        /// full, that group is stored and a new one with the next id starts with the pair that did
        /// not fit. AccessGroupIncrement caps the number of ids: with an increment of 2 and id 10,
        /// group 10 fills and group 11 takes over. If group 11 also fills, it is stored, the trace
        /// is written and the remaining pairs are dropped. Duplicate pairs (null) are skipped.
        /// </summary>
        public void AddAccessGroup(Action<string> Trace, Model oModel, CardholderGroupAccessLevel oCGAL)
        {
            uint nAccessGroupIncrement = oModel.AccessGroupIncrement;
            AccessGroup oAGroup = new AccessGroup(oCGAL.UniqueId);
            foreach (var oKvp in oCGAL.ReaderScheduleGroups)
            {
                var eResult = oAGroup.AddMapping(oKvp.Key, oKvp.Value.UniqueId);
                if (eResult != null && eResult.Value == false)
                {
                    m_lstAccessGroups.Add(oAGroup);
                    // Counts every group line stored for this level.
                    oCGAL.AccessGroupIdsUsed++;
                    if (--nAccessGroupIncrement > 0)
                    {
                        oAGroup = new AccessGroup((ushort)(oAGroup.AccessGroupID + 1));
                        oAGroup.AddMapping(oKvp.Key, oKvp.Value.UniqueId);
                    }
                    else
                    {
                        oAGroup = null;
                        Trace("AccessGroups line character limit busted.");
                        break;
                    }
                }
            }

            // Stores the last, partly filled group unless the loop gave up or the group stayed
            // empty.
            if (oAGroup != null && oAGroup.DoorScheduleList.Count > 0)
            {
                m_lstAccessGroups.Add(oAGroup);
                oCGAL.AccessGroupIdsUsed++;
            }
        }

        public override void Normalize()
        {
            foreach (AccessGroup oAGroup in m_lstAccessGroups)
            {
                oAGroup.Normalize();
            }
        }

        public void OverwriteAccessGroups(IDatastoreProxy oProxy, Model oModel)
        {
            // Starts from an empty list, so groups parsed earlier are replaced rather than merged.
            m_lstAccessGroups.Clear();
            foreach (CardholderGroupAccessLevel oCGAL in oModel.CardholderAccessLevels)
            {
                AddAccessGroup(OnTrace, oModel, oCGAL);
            }
        }

        /// <summary>
        /// Writes two header comment lines, then one line per valid group. Invalid groups stay in
        /// the list but are not written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder oStringBuilder = new StringBuilder();
            oStringBuilder.Append("# Access Groups configuration file\n" +
                                  "# accgrp d1 s1 d2 s2 d3 s3 d4 s4 d5 s5 d6 s6 d7 s7 d8 s8 d9 s9\n");

            foreach (AccessGroup oAgroup in m_lstAccessGroups)
            {
                if (oAgroup.IsValid)
                {
                    oStringBuilder.Append(oAgroup.ToString());
                }
            }

            return oStringBuilder.ToString();
        }

        /// <summary>
        /// This overload always throws; the overload that reports uploadedToVertX must be called
        /// instead.
        /// </summary>
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            throw new Exception("SHOULD USE METHOD WITH out bool uploadedToVertX");
        }

        /// <summary>
        /// Returns the base save result. The access task is added to tasksToBeRestarted only when
        /// the save also reports an upload.
        /// </summary>
        public bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted, out bool uploadedToVertX)
        {
            if (SaveConfigBase(out uploadedToVertX))
            {
                if (uploadedToVertX)
                    AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses each line that does not start with "#" after trimming. Lines that fail
        /// AccessGroup parsing, blank ones included, are traced but not kept, and the trace shows
        /// id 0 when parsing stopped before the id. The result is IsValid over the whole list,
        /// including any groups already in it.
        /// </summary>
        protected override bool Analyze(string[] aStrings)
        {
            foreach (string s in aStrings)
            {
                string sTrimmed = s.Trim();
                if (!sTrimmed.StartsWith("#"))
                {
                    AccessGroup oAGroup = new AccessGroup(sTrimmed);
                    if (oAGroup.IsValid)
                    {
                        m_lstAccessGroups.Add(oAGroup);
                    }

                    OnTrace($"  Found access group {oAGroup.AccessGroupID} ({oAGroup.DoorScheduleList.Count} key-value pairs).");
                }
            }

            return IsValid;
        }
    }
}
