/*
 * Keeps a map from interface ID to board type for a gateway's interface file, and produces that
 * file's text. Analyze fills the map from file lines of the form "ID letter ...", and IsValid
 * checks the map against the boards in a DiscoverInterfaces response. OverwriteInterfaces rebuilds
 * both the map and the file text from the discovered boards and a firmware table. ToString returns
 * that text, so it depends on OverwriteInterfaces having run first. SaveConfig logs the text and
 * flags tasks for restart when an upload happened.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// This class holds the list of the interface added to a gateway and does all
    /// the interpretation between the DiscoverInterfaceBoard response and the content of 
    /// the Interface file used by our applications.
    /// </summary>
    public sealed class InterfaceBoards : ConfigurationFileBase
    {
        //+-----------------------------------------------------------------------------------------
        // | Constants and static members
        //+-----------------------------------------------------------------------------------------
        #region Constants and static members

        private static readonly GatewayTask[] s_usedByTasks = { GatewayTask.FirmwareUploader, GatewayTask.Authenticator };

        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Variables
        //+-----------------------------------------------------------------------------------------
        #region Variables

        private readonly Dictionary<byte, BoardType> m_mapInterfaces = new Dictionary<byte, BoardType>();
        /// <summary>
        /// Set through DiscoveredInterfaces. While it is null, IsValid reports true and
        /// OverwriteInterfaces produces empty text.
        /// </summary>
        private DiscoverInterfaces m_oDiscoveredInterfaces = null;
        /// <summary>
        /// Built only by OverwriteInterfaces and returned by ToString.
        /// </summary>
        private StringBuilder m_sbValue = null;

        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Public Properties
        //+-----------------------------------------------------------------------------------------
        #region Public Properties

        // See description in base class
        public override ConfigurationFile ConfigurationFileType
        {
            get { return ConfigurationFile.InterfaceBoards; }
        }

        // See description in base class
        public override bool IsValid
        {
            get
            {
                // With no discovery response there is nothing to compare against, so the
                // configuration counts as valid.
                if (null != m_oDiscoveredInterfaces)
                {
                    int nNbOfValidInterface = 0;
                    foreach (InterfaceBoard board in m_oDiscoveredInterfaces.InterfaceBoards)
                    {
                        // Monitor, Expander, SEE and Virtual boards are neither compared nor
                        // counted.
                        if (BoardType.Monitor != board.BoardType && BoardType.Expander != board.BoardType && BoardType.SEE != board.BoardType && BoardType.Virtual != board.BoardType)
                        {
                            nNbOfValidInterface++;
                            // Each counted board must be in the map with the same type; a missing
                            // ID or a different type fails at once.
                            if (m_mapInterfaces.ContainsKey(board.InterfaceID))
                            {
                                if (m_mapInterfaces[board.InterfaceID] != board.BoardType)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    // This catches map entries that no discovered board matched. For example, a
                    // map of {1: Access, 2: Integra} against a single discovered Access board on
                    // interface 1 gives a count of 1 against 2, so the result is false.
                    if (nNbOfValidInterface != m_mapInterfaces.Count)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public DiscoverInterfaces DiscoveredInterfaces
        {
            get { return m_oDiscoveredInterfaces; }
            set { m_oDiscoveredInterfaces = value; }
        }

        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Constructor(s)
        //+-----------------------------------------------------------------------------------------
        #region Constructor(s)

        /// <summary>
        /// Create a new instance of an InterfaceBoards
        /// </summary>
        /// <param name="oConfigManager"></param>
        public InterfaceBoards(ConfigurationManagerBase oConfigManager) : base(oConfigManager) { }

        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Public Methods
        //+-----------------------------------------------------------------------------------------
        #region Public Methods

        // See description in base class
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            bool fValueWasUploaded;
            // SaveConfigBase reports whether saving succeeded and, through the out flag, whether
            // content was actually uploaded.
            if (SaveConfigBase(out fValueWasUploaded))
            {
                if (fValueWasUploaded)
                {
                    m_logger.TraceDebug(new Diagnostics.Logging.TraceEntry
                    {
                        Message = "Content of the InterfaceBoards file that will be uploaded is...",
                        DetailedMessage = ToString()
                    });

                    // Only an actual upload marks FirmwareUploader and Authenticator for restart;
                    // a successful save with no upload leaves the set unchanged.
                    AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get a list of all the interfaces in the gateway that are headed by the specified board type.
        /// </summary>
        /// <param name="boardType">a board type</param>
        /// <returns>List of interfaces [1-7]</returns>
        public List<byte> GetAllInterfaces(BoardType boardType)
        {
            // A linear scan of the map returns every ID whose type matches, in dictionary
            // enumeration order. It returns an empty list when none match.
            List<byte> interfaces = new List<byte>();

            foreach (KeyValuePair<byte, BoardType> pair in m_mapInterfaces)
            {
                if (pair.Value == boardType)
                {
                    interfaces.Add(pair.Key);
                }
            }

            return interfaces;
        }
        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Private Methods
        //+-----------------------------------------------------------------------------------------
        #region Private Methods

        /// <summary>
        /// Get the Edge Evo module type from the string found in the interface file format.
        /// </summary>
        /// <param name="moduleName">Name of the module (EVM, EWM, EIM, EDM or ELM)</param>
        /// <returns></returns>
        private EdgeEvoModuleType GetModuleTypeFromString(string moduleName)
        {
            // The match is exact and case-sensitive, so "edm" or any other text throws
            // ArgumentException.
            switch (moduleName)
            {
                case "EDM":
                    return EdgeEvoModuleType.Door;

                case "EIM":
                    return EdgeEvoModuleType.Input;

                case "ELM":
                    return EdgeEvoModuleType.Elevator;

                case "EVM":
                    return EdgeEvoModuleType.Reader;

                case "EWM":
                    return EdgeEvoModuleType.Wiegand;

                default:
                    throw new ArgumentException("Unknown module: " + moduleName, "moduleName");
            }
        }

        // See description in base class
        protected override bool Analyze(string[] aStrings)
        {
            // The map is not cleared here, so entries from earlier calls stay and the first type
            // seen for an ID is kept.
            IsDirty = false;

            char[] aSeparator = { ' ' };
            foreach (string strLine in aStrings)
            {
                string strLineTrimmed = strLine.Trim();

                // Lines whose trimmed text starts with "#" are skipped. Blank lines split into
                // zero words and are skipped too.
                if (!strLineTrimmed.StartsWith("#"))
                {
                    string[] aWords = strLineTrimmed.Split(aSeparator, StringSplitOptions.RemoveEmptyEntries);
                    if (aWords.Length > 0)
                    {

                        // Each remaining line needs at least two words, and the first must parse
                        // as a byte (0–255). For example, "3 a file 38400" yields interface 3 with
                        // type Access.
                        byte nInterfaceID = byte.Parse(aWords[0]);
                        BoardType eBoardType = BoardType.Unknown;
                        // Any letter other than a, i or o leaves the type as Unknown, and it is
                        // still stored.
                        switch (aWords[1])
                        {
                            case "a":
                                eBoardType = BoardType.Access;
                                break;

                            case "i":
                                eBoardType = BoardType.Integra;
                                break;

                            case "o":
                                eBoardType = BoardType.Output;
                                break;
                        }
                        // A repeated interface ID is ignored, but it is still traced below.
                        if (!m_mapInterfaces.ContainsKey(nInterfaceID))
                        {
                            m_mapInterfaces.Add(nInterfaceID, eBoardType);
                        }

                        OnTrace(string.Format(" Found board {0} on interface {1}", DeviceHelper.ConvertBoardTypeToString(eBoardType), nInterfaceID));
                    }
                }
            }

            // The result is true whatever the lines contained; parse failures surface as
            // exceptions instead.
            return true;
        }
        #endregion

        public void OverwriteInterfaces(Dictionary<BoardType, BoardFirmwareLocation> lstFirmware)
        {
            m_sbValue = new StringBuilder();
            // With no discovery response the text stays empty and the map keeps its previous
            // entries.
            if (null != m_oDiscoveredInterfaces)
            {
                // We need to Recreate the dictionary to compare the Firmwares, the driver might be corrupted and send a "BoardType.upload"
                // and then upload the firmware file upgrading it
                m_mapInterfaces.Clear();

                foreach (InterfaceBoard board in m_oDiscoveredInterfaces.InterfaceBoards)
                {
                    if (BoardType.Monitor != board.BoardType && BoardType.Expander != board.BoardType && BoardType.SEE != board.BoardType && BoardType.Virtual != board.BoardType)
                    {
                        // A board whose type has no entry in lstFirmware is left out of both the
                        // map and the text.
                        if (lstFirmware.ContainsKey(board.BoardType))
                        {
                            BoardFirmwareLocation fwLocation = lstFirmware[board.BoardType];

                            // Dictionary.Add throws if two counted discovered boards share an
                            // interface ID.
                            m_mapInterfaces.Add(board.InterfaceID, board.BoardType);

                            // Only Access, Integra and Output boards produce a line. Any other
                            // type with a firmware entry goes into the map but gets no line. For
                            // example, an Access board on interface 2 with EEPROM file X writes "2
                            // a X 38400\n", which Analyze reads back as interface 2, Access.
                            switch (board.BoardType)
                            {
                                case BoardType.Access:
                                    m_sbValue.AppendFormat("{0} a {1} 38400\n", board.InterfaceID, fwLocation.EEPROMFile);
                                    break;

                                case BoardType.Integra:
                                    m_sbValue.AppendFormat("{0} i {1} 38400\n", board.InterfaceID, fwLocation.EEPROMFile);
                                    break;

                                case BoardType.Output:
                                    m_sbValue.AppendFormat("{0} o {1} 38400\n", board.InterfaceID, fwLocation.EEPROMFile);
                                    break;
                            }
                        }
                    }
                }
            }
        }


        public override string ToString()
        {
            // Returns the text built by the most recent OverwriteInterfaces call.
            return m_sbValue.ToString();
        }
    }
}
