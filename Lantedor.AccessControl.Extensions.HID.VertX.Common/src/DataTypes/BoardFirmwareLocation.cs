using System.Collections.Generic;
using System.Text.RegularExpressions;
using Lantedor.Diagnostics;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes
{
    /// <summary>
    /// Class for holding an interface type and the eeprom and program files.
    /// </summary>
    public class BoardFirmwareLocation
    {
        /// <summary>
        /// The private parameterless constructor and the static builder set these fields directly
        /// through object initializers, without going through the property setters.
        /// </summary>
        private BoardType m_eBoardType;
        private string m_strEEPROMFile;
        private string m_strProgramFile;

        /// <summary>
        /// The expected path to all board programs on the controller.
        /// </summary>
        public static string BoardFirmwareBasePath
        {
            // The base path ends with a slash because file names from the listing are appended to
            // it without a separator. For example, "V100x.hex" becomes
            // "/mnt/flash/config/interfaces/V100x.hex".
            get { return @"/mnt/flash/config/interfaces/"; }
        }

        /// <summary>
        /// Interface type of the program and eeprom file
        /// </summary>
        public BoardType BoardType
        {
            get { return m_eBoardType; }
            set { m_eBoardType = value; }
        }

        /// <summary>
        /// The eeprom file associated with the board type
        /// </summary>
        public string EEPROMFile
        {
            get { return m_strEEPROMFile; }
            set { m_strEEPROMFile = value; }
        }

        /// <summary>
        /// The program file associated with the board type
        /// </summary>
        public string ProgramFile
        {
            get { return m_strProgramFile; }
            set { m_strProgramFile = value; }
        }

        /// <summary>
        /// Only the static builder in this class can use this constructor. Outside code has to
        /// supply all three values through the public constructor.
        /// </summary>
        private BoardFirmwareLocation()
        {
        }

        /// <summary>
        /// Constructor for the BoardFirmwareLocation class.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="programFile"></param>
        /// <param name="eepromFile"></param>
        public BoardFirmwareLocation(BoardType type, string programFile, 
            string eepromFile)
        {
            // The values are stored as given. Null or empty file names are not rejected here.
            this.BoardType = type;
            this.ProgramFile = programFile;
            this.EEPROMFile = eepromFile;
        }

        /// <summary>
        /// Returns the firmware locations of every board type for which both a 
        /// program file and an eeprom file are found in the listing.
        /// </summary>
        /// <param name="strListing"></param>
        /// <returns></returns>
        public static Dictionary<BoardType, BoardFirmwareLocation> BuildFirmwareLocationFromDirectoryListing(string strListing)
        {
            // A board type appears in the result only when both of its files are found, so callers
            // must treat a missing key as "firmware not present". An empty listing gives an empty
            // dictionary.
            Dictionary<BoardType, BoardFirmwareLocation> dic =
                new Dictionary<BoardType, BoardFirmwareLocation>();

            // The program pattern requires the character right after "V100" to be something other
            // than e or E. The EEPROM pattern requires one or more e or E characters there. This
            // split keeps a single listing from matching the same name as both file kinds.
            Regex rxV100ProgramFile = new Regex(@"(V100[^eE]\S*\.hex)", RegexOptions.Singleline);
            Regex rxV100EpromFile = new Regex(@"(V100[eE]+\S*\.hex)", RegexOptions.Singleline);

            // \S* stops at whitespace, so a file name containing a space cannot be matched in
            // full.
            Regex rxV200ProgramFile = new Regex(@"(V200[^eE]\S*\.hex)", RegexOptions.Singleline);
            Regex rxV200EpromFile = new Regex(@"(V200[eE]+\S*\.hex)", RegexOptions.Singleline);

            Regex rxV300ProgramFile = new Regex(@"(V300[^eE]\S*\.hex)", RegexOptions.Singleline);
            Regex rxV300EpromFile = new Regex(@"(V300[eE]+\S*\.hex)", RegexOptions.Singleline);

            // Match returns only the first occurrence. If the listing holds several files for one
            // board, the earlier one in the text wins.
            Match v100Program = rxV100ProgramFile.Match(strListing);
            Match v200Program = rxV200ProgramFile.Match(strListing);
            Match v300Program = rxV300ProgramFile.Match(strListing);

            Match v100Eprom = rxV100EpromFile.Match(strListing);
            Match v200Eprom = rxV200EpromFile.Match(strListing);
            Match v300Eprom = rxV300EpromFile.Match(strListing);

            // Adding to the dictionary is safe here because each board type is added at most once
            // in this method.
            if (v100Program.Success && v100Eprom.Success)
            {
                // Group 1 holds just the matched file name; the full path is formed by prefixing
                // the base path.
                BoardFirmwareLocation v100 = new BoardFirmwareLocation()
                {
                    m_eBoardType = BoardType.V100,
                    m_strProgramFile = BoardFirmwareBasePath + v100Program.Groups[1].Value,
                    m_strEEPROMFile = BoardFirmwareBasePath + v100Eprom.Groups[1].Value
                };

                dic.Add(BoardType.V100, v100);
            }

            if (v200Program.Success && v200Eprom.Success)
            {
                BoardFirmwareLocation v200 = new BoardFirmwareLocation()
                {
                    m_eBoardType = BoardType.V200,
                    m_strProgramFile = BoardFirmwareBasePath + v200Program.Groups[1].Value,
                    m_strEEPROMFile = BoardFirmwareBasePath + v200Eprom.Groups[1].Value
                };

                dic.Add(BoardType.V200, v200);
            }

            if (v300Program.Success && v300Eprom.Success)
            {
                BoardFirmwareLocation v300 = new BoardFirmwareLocation()
                {
                    m_eBoardType = BoardType.V300,
                    m_strProgramFile = BoardFirmwareBasePath + v300Program.Groups[1].Value,
                    m_strEEPROMFile = BoardFirmwareBasePath + v300Eprom.Groups[1].Value
                };

                dic.Add(BoardType.V300, v300);
            }

            return dic;
        }
    }
}
