namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

    ///<summary>
    ///	A <see cref="ConfigurationFileBase"/> implementation dedicated to the handling of the <b>dgConfig.txt</b> file.
    ///</summary>
    public sealed class DoorGroups : ConfigurationFileBase
    {
        #region Fields

        ///<summary>
		///	holds the list of the door groups
		///</summary>
		private List<DoorGroup> m_lstDoorGroups = new List<DoorGroup>();

        #endregion

        #region Overridden Properties
        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.DoorGroups;

        ///<summary>
        ///	Gets a value indicating whether this configuration is valid.
        ///</summary>
        public override bool IsValid
        {
            get
            {
                // An empty list is valid, so a file with no groups still counts as a valid
                // configuration.
                foreach (var doorGroup in this.m_lstDoorGroups)
                {
                    if (!doorGroup.IsValid)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        ///<summary>
        ///	Gets or sets a value indicating whether this instance is dirty.
        ///</summary>
        public override bool IsDirty
        {
            get
            {
                // Dirtiness is taken only from the groups. The base m_fDirty field is not used.
                // After OverwriteDoorGroups on an empty reader list, IsDirty stays false.
                foreach (var currentReader in this.m_lstDoorGroups)
                {
                    if (currentReader.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }

            // Setting this flag marks every current group. SaveConfigBase relies on it to mark all
            // groups clean after a successful upload.
            protected set
            {
                foreach (var currentReader in this.m_lstDoorGroups)
                {
                    currentReader.IsDirty = value;
                }
            }
        }
        #endregion

        public List<DoorGroup> Items => this.m_lstDoorGroups;

        public DoorGroups(ConfigurationManagerBase oConfigManager) : base(oConfigManager)
        {
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // The base overload always throws. Callers must use the overload that reports
            // uploadedToVertX.
            throw new Exception("SHOULD USE METHOD WITH out bool uploadedToVertX");
        }

        /// <summary>
        /// 	Uploads the configuration file to the VertX,
        ///		overwriting the dgConfig.txt file
        /// </summary>
        /// <param name="tasksToBeRestarted">contains all the <see cref="GatewayTask"/>that need to be restarted</param>
        /// <param name="uploadedToVertX">flag indicates wether the file is uploaded to VertX</param>
        /// <returns>true if successful, false otherwise.</returns>
        public bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted, out bool uploadedToVertX)
        {
            if (this.SaveConfigBase(out uploadedToVertX))
            {
                if (uploadedToVertX)
                {
                    // The HID service is queued for restart only when the file actually reached
                    // the controller, not merely when the save succeeded.
                    this.AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 	Returns a <b>String</b> that contains the content of the SaveConfig.
        /// </summary>
        /// <returns> a String that contains the content of the SaveConfig. </returns>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            // This header is rewritten on every save. Each group line follows in the form "dgid
            // count rdr1 rdr2 ...".
            stringBuilder.Append(
                "" + "# Door Groups configuration file\n" + "# dgid NumReaders RdrID1 RdrID2 RdrID3 ...\n"
                );
            foreach (var doorGroup in this.m_lstDoorGroups)
            {
                // Invalid groups are dropped from the saved file, so the upload can hold fewer
                // groups than Items.
                if (doorGroup.IsValid)
                {
                    stringBuilder.Append(doorGroup.ToString());
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 	Normalizes the door group so count reader match.
        /// </summary>
        public override void Normalize()
        {
            foreach (var doorGroup in this.m_lstDoorGroups)
            {
                if (!doorGroup.IsValid)
                {
                    doorGroup.Normalize();
                }
            }
        }

        /// <summary>
        /// 	Overwrites all door groups with the current known readers.
        /// </summary>
        public void OverwriteDoorGroups()
        {
            // This rebuilds one group per known reader, with the group id equal to the reader id.
            // Any existing groups are discarded.
            this.m_lstDoorGroups.Clear();
            foreach (var currentReader in this.ConfigManager.ReadersConfig.Items)
            {
                this.m_lstDoorGroups.Add(new DoorGroup(currentReader.ReaderID));
            }

            this.IsDirty = true;
        }

        protected override bool Analyze(string[] aStrings)
        {
            // This performs no parsing. The lines read from the file are never turned into groups,
            // so Items holds only groups that were added or rebuilt.
            return this.IsValid;
        }
        
        #region Static Fields

        private static readonly GatewayTask[] s_usedByTasks = {
                                                                  GatewayTask.HID ,
                                                              };

        #endregion
        #region DoorGroup struct

        public sealed class DoorGroup
        {
            #region membres

            private bool m_fCountMatch;

            private bool m_fParsed;

            private bool m_fIsDirty;

            /// <summary>
            /// 	the HID Door Group ID (DGID)
            /// </summary>
            private ushort m_nDoorGroupId;

            /// <summary>
            /// 	Returns a <b>String</b> that contains the content of the DoorGroup.
            /// </summary>
            /// <returns> a String that contains the content of the DoorGroup. </returns>
            public override string ToString()
            {
                if (this.m_lstReaders.Count > 0)
                {
                    var stringBuilder = new StringBuilder();
                    // Example: group 5 with readers 1 and 2 is written as "5 2 1 2 \n". The count
                    // written is always the actual reader count.
                    stringBuilder.AppendFormat("{0} {1} ", this.m_nDoorGroupId, this.m_lstReaders.Count);
                    foreach (var rdrId in this.m_lstReaders)
                    {
                        stringBuilder.AppendFormat("{0} ", rdrId);
                    }

                    stringBuilder.Append("\n");
                    return stringBuilder.ToString();
                }

                return string.Empty;
            }

            private List<uint> m_lstReaders = new List<uint>();

            #endregion

            #region ctors

            ///<summary>
            ///	Builds a new instance of the <see cref="DoorGroup"/> class.
            ///</summary>
            ///<param name="sLine">the configuration line.</param>
            public DoorGroup(string sLine)
            {
                this.m_fIsDirty = false;
                if (sLine == null)
                {
                    throw new ArgumentNullException();
                }

                string[] aTokens = sLine.Split(
                    new[]
                    {
                        ' '
                    },
                    StringSplitOptions.RemoveEmptyEntries);
                // A line needs at least a group id, a count and one reader.
                if (aTokens.Length < 3)
                {
                    throw new ArgumentException();
                }

                try
                {
                    // If the group id is not a valid ushort, Parse throws. The catch below
                    // swallows it, leaving m_fParsed false, so the group is invalid.
                    this.m_nDoorGroupId = ushort.Parse(aTokens[0]); // dgid
                    var nbRdrs = 0;
                    var nbRdrsIsParsed = int.TryParse(aTokens[1], out nbRdrs);
                    // Reads at most nbRdrs readers. Tokens that are not numbers are skipped, which
                    // leaves the count short. Example: "3 2 10 x" gives one reader, and the count
                    // no longer matches.
                    for (var i = 0; i < aTokens.Length - 2 && i < nbRdrs; ++i)
                    {
                        // readers
                        uint nRdrId = 0;
                        if (uint.TryParse(aTokens[i + 2], out nRdrId))
                        {
                            this.m_lstReaders.Add(nRdrId);
                        }
                    }

                    // A count that is larger, unparsable or negative makes the count not match.
                    // The group then stays invalid until Normalize is called.
                    this.m_fCountMatch = nbRdrsIsParsed && this.m_lstReaders.Count == nbRdrs;
                    this.m_fParsed = true;
                }
                catch { }
            }

            /// <summary>
            /// 	Constructs a new instance of the <see cref="DoorGroup"/> class.
            /// </summary>
            /// <param name="nReaderId">the reader id to create the door group to create.</param>
            public DoorGroup(ushort nReaderId)
            {
                this.m_fCountMatch = true;
                this.m_fParsed = true;
                this.m_fIsDirty = true;
                // Reader ids are ushort here but stored as uint. A reader id above 65535 cannot
                // reach this constructor.
                this.m_nDoorGroupId = nReaderId;
                this.m_lstReaders.Add(nReaderId);
            }
            #endregion

            #region Props

            ///<summary>
            /// Gets or sets if the door group is dirty.
            ///</summary>
            public bool IsDirty
            {
                get { return this.m_fIsDirty; }
                set { this.m_fIsDirty = value; }
            }

            ///<summary>
            ///	Gets if the door group is valid.
            ///</summary>
            public bool IsValid => this.m_fParsed && this.m_fCountMatch && this.m_lstReaders.Count > 0;

            /// <summary>
            /// 	Gets the door group id.
            /// </summary>
            public ushort DoorGroupID => this.m_nDoorGroupId;

            /// <summary>
            /// 	Gets the readers collection.
            /// </summary>
            public List<uint> Readers => this.m_lstReaders;

            #endregion

            #region methods

            /// <summary>
            /// 	Normalizes the door group.
            /// </summary>
            public void Normalize()
            {
                // This only accepts the readers that were actually parsed. The saved count is then
                // their real number. A group with no readers stays invalid.
                if (!this.m_fCountMatch)
                {
                    this.m_fCountMatch = true;
                    this.m_fIsDirty = true;
                }
            }
            #endregion
        }
        #endregion
    }
}
