/*
 * Parses the text returned by an interface discovery command into a list of interface boards, then
 * checks a second text of module revisions against per-type minimums and attaches each accepted
 * module to the board whose type and interface number it belongs to. ParseInterfaces must run
 * first, through the public constructor or directly, because InterpretInterfaceInfo reads the
 * board list it fills and appends module entries onto those same board objects. The outcome of the
 * latest parse decides whether Merge accepts another instance's boards. Clone copies the list but
 * keeps sharing the boards and the outcome object.
 */
#pragma warning disable CA1716

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;

    public class DiscoverInterfaces : ICloneable
    {
        #region Fields

        /// <summary>
        /// Boards kept by the last parse; Merge, AddInterface and InterpretInterfaceInfo read or
        /// grow this list in place.
        /// </summary>
        private List<InterfaceBoard> m_lstInterfaces;
        /// <summary>
        /// Result of the last ParseInterfaces call; it stays null until a parse runs.
        /// </summary>
        private InterfaceBoardParsingOutcome m_outcome;

        #endregion

        #region Internal Types

        /// <summary>
        /// Code and message pair set by ParseInterfaces; Message holds the rejected input only for
        /// garbage input and is empty otherwise.
        /// </summary>
        public class InterfaceBoardParsingOutcome
        {
            public InterfaceBoardParsingOutcomeCode Code;
            public string Message;
        }

        /// <summary>List of possible revision errors when trying to find the HiO modules.</summary>
        public enum HiOModuleVersionsErrorType
        {
            /// <summary>Default value for non set property.</summary>
            Unknown = 0,

            /// <summary>The command executed on the device didn't succeed or the output is empty.</summary>
            NoModuleFound,

            /// <summary>The module found on the device is lower than the required minimum revision.</summary>
            RevisionTooOld,

            /// <summary>A found group is invalid.</summary>
            InvalidGroup,

            /// <summary>Unknown <see cref="EdgeEvoModuleType"/>.</summary>
            UnknownType,

            /// <summary>DISCOVERY discovered the interface boards but no interfaces.</summary>
            FoundModulesButNoInterfaces,

            /// <summary>Unable to assign a HiO module to an interface.</summary>
            UnableToAssignModuleToInterface,

            /// <summary>EDM Grp 1 and ELM Grp 1 cannot cohabit</summary>
            EdmGrp1AndElmGrp1CannotCohabit
        }

        /// <summary>
        /// One problem found while reading module revisions; constructors that take no module data
        /// set Type to Unknown, Group to -1 and Revision to null.
        /// </summary>
        public class HiOModuleVersionsError
        {
            #region Constructors

            /// <summary>
            /// Used for errors that concern the input or the board set as a whole rather than one
            /// module.
            /// </summary>
            public HiOModuleVersionsError(HiOModuleVersionsErrorType errorType)
                : this(EdgeEvoModuleType.Unknown, -1, null, errorType)
            {
            }

            /// <summary>
            /// Used for RevisionTooOld so the error reports both the found and the required
            /// revision.
            /// </summary>
            public HiOModuleVersionsError(EdgeEvoModuleType type, int group, Version actualRevision, Version minReqRevision, HiOModuleVersionsErrorType errorType)
                : this(type, group, actualRevision, errorType)
            {
                MinimumRequiredRevision = minReqRevision;
            }

            /// <summary>
            /// Leaves MinimumRequiredRevision null.
            /// </summary>
            public HiOModuleVersionsError(EdgeEvoModuleType type, int group, Version revision, HiOModuleVersionsErrorType errorType)
            {
                Type = type;
                Group = group;
                Revision = revision;
                ErrorType = errorType;
            }

            #endregion

            #region Public Properties

            /// <summary>Model of the module.</summary>
            public EdgeEvoModuleType Type { get; private set; }

            /// <summary>Group of the module.</summary>
            public int Group { get; private set; }

            /// <summary>Revision that has been found on the device.</summary>
            public Version Revision { get; private set; }

            /// <summary>Type of all possible <see cref="HiOModuleVersionsError"/> error.</summary>
            public HiOModuleVersionsErrorType ErrorType { get; private set; }

            /// <summary>The minimum required firmware revision.</summary>
            public Version MinimumRequiredRevision { get; private set; }

            /// <summary>
            /// Free text set after construction; InterpretInterfaceInfo stores the caught exception
            /// text here.
            /// </summary>
            public string Note { get; set; }

            #endregion
        }

        #endregion

        #region Constructor / Destructor

        private DiscoverInterfaces()
        {
        }

        /// <summary>
        /// Parses at once, so Outcome and InterfaceBoards are ready as soon as the constructor
        /// returns.
        /// </summary>
        public DiscoverInterfaces(String input) : this()
        {
            ParseInterfaces(input);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Falls back to an empty list only when no parse has set the field.
        /// </summary>
        public IEnumerable<InterfaceBoard> InterfaceBoards => m_lstInterfaces ?? new List<InterfaceBoard>(0);

        public InterfaceBoardParsingOutcome Outcome => m_outcome;

        /// <summary>Assosciate the minimum required firmware that a HiO modules must have.</summary>
        private readonly Dictionary<EdgeEvoModuleType, Version> EdgeEvoModulesMinRev = new Dictionary<EdgeEvoModuleType, Version>
        {
            { EdgeEvoModuleType.EDM, new Version(0, 5, 6) },
            { EdgeEvoModuleType.Ism, new Version(0, 5, 5) },
            { EdgeEvoModuleType.Oio, new Version(0, 7, 9) },
            { EdgeEvoModuleType.ELM, new Version(1, 0, 9) }
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends the other instance's boards only when its parse succeeded; garbage or empty
        /// input there leaves this list unchanged. The board objects are shared, not copied.
        /// </summary>
        public void Merge(DiscoverInterfaces rhs)
        {
            if (rhs.Outcome.Code != InterfaceBoardParsingOutcomeCode.Success)
            {
                return;
            }

            m_lstInterfaces.AddRange(rhs.m_lstInterfaces);
        }

        public void AddInterface(InterfaceBoard interfaceBoard)
        {
            m_lstInterfaces.Add(interfaceBoard);
        }

        #region Input parsing

        /// <summary>
        /// Every path replaces both the outcome and the board list, so an earlier parse result is
        /// discarded even when the new input is rejected.
        /// </summary>
        public void ParseInterfaces(String interfaces)
        {
            if (String.IsNullOrEmpty(interfaces))
            {
                m_outcome = new InterfaceBoardParsingOutcome
                {
                    Code = InterfaceBoardParsingOutcomeCode.InputWasEmpty,
                    Message = String.Empty
                };
                m_lstInterfaces = new List<InterfaceBoard>(0);
                return;
            }

            // Each entry is a one- or two-digit interface number, a status of 1 or -1, an
            // eight-character lowercase hex id and a type letter a, i, o or ?, followed by a
            // colon. For example "4 1 0a1b2c3d a:" yields interface 4, status 1, type a. Text
            // between entries is ignored.
            MatchCollection matches = Regex.Matches(interfaces, "(?<if>\\d{1,2})\\s(?<success>-?1)\\s(?<iid>[0-9a-f]{8})\\s(?<type>[aio?]):\\s*");
            if (matches.Count == 0)
            {
                m_outcome = new InterfaceBoardParsingOutcome
                {
                    Code = InterfaceBoardParsingOutcomeCode.InputWasGarbage,
                    Message = $"Garbage input: \"{interfaces}\""
                };
                m_lstInterfaces = new List<InterfaceBoard>(0);
                return;
            }

            var found = new List<InterfaceBoard>();

            foreach (Match match in matches)
            {
                if (!match.Success)
                {
                    continue;
                }

                // At most two digits, so the value fits in a byte; numbers above 31 are dropped
                // below.
                var interfaceId = byte.Parse(match.Groups["if"].Value);
                if (interfaceId > 0x1F)
                {
                    continue;
                }

                // A status of -1 drops the entry.
                var isStatusSuccess = int.Parse(match.Groups["success"].Value);
                if (isStatusSuccess == -1)
                {
                    continue;
                }

                var internalId = match.Groups["iid"].Value;
                // An id of all zeros drops the entry.
                if (internalId == "00000000")
                {
                    continue;
                }

                var boardTypeStr = match.Groups["type"].Value;
                // An unknown type letter drops the entry.
                if (boardTypeStr == "?")
                {
                    continue;
                }

                // The regex allows only a, i, o or ? and ? was skipped, so any letter other than a
                // and i maps to an OSDP board.
                found.Add(new InterfaceBoard
                {
                    BoardFound = true,
                    BoardType = boardTypeStr == "a"
                        ? BoardType.AcrelInterfaceBoard
                        : boardTypeStr == "i"
                            ? BoardType.IoInterfaceBoard
                            : BoardType.OsdpInterfaceBoard,
                    InterfaceID = interfaceId,
                    InternalID = internalId
                });
            }

            // Success is reported even when every entry was dropped and the list ends up empty.
            m_outcome = new InterfaceBoardParsingOutcome
            {
                Code = InterfaceBoardParsingOutcomeCode.Success,
                Message = String.Empty
            };
            m_lstInterfaces = found;
        }

        #endregion

        #region Revision parsing

        /// <summary>
        /// Converts string revision into <see cref="Version"/> and validate revision according to the required minimum revision.
        /// Associate each properly formatted module to the found interfaces.
        /// </summary>
        /// <param name="hiOModuleVersions">String containing the Discover output.</param>
        /// <param name="errors">List of the module having lower revision than the required one.</param>
        /// <returns><see cref="bool"/> whether or not the revisions are proper.</returns>
        public bool InterpretInterfaceInfo(String hiOModuleVersions, out IEnumerable<HiOModuleVersionsError> errors)
        {
            var lstErrors = new List<HiOModuleVersionsError>();
            // The out parameter is assigned before any check, so callers get a list on every
            // return path, including the early ones.
            errors = lstErrors;

            if (string.IsNullOrEmpty(hiOModuleVersions))
            {
                lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.NoModuleFound));
                return false;
            }

            // Each module is a type of E, one or two capitals and M, then one group digit, a
            // semicolon and a three-part revision. For example "EDM0;0.5.6" gives type EDM, group
            // digit 0 and revision 0.5.6. Parts of a revision may be empty, which makes the
            // Version constructor throw below.
            MatchCollection matches = Regex.Matches(hiOModuleVersions, "(?:(?<type>E[A-Z]{1,2}M)(?<group>\\d);(?<revision>\\d*\\.\\d*\\.\\d*))");
            if (matches.Count == 0)
            {
                lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.NoModuleFound));
                return false;
            }

            // Requires ParseInterfaces to have run; with no boards there is nothing to attach
            // modules to.
            if (m_lstInterfaces.Any() == false)
            {
                lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.FoundModulesButNoInterfaces));
                return false;
            }

            var zeroModuleGroup1 = new
            {
                ModuleType = EdgeEvoModuleType.Unknown,
                Group = 1
            };

            // The prototype only fixes the anonymous element type so the list can be typed; Clear
            // removes it before any module is added.
            var modules = new[] { zeroModuleGroup1 }.ToList();
            modules.Clear();

            // Validate each module against the minimum revision
            foreach (Match match in matches)
            {
                try
                {
                    var type = (EdgeEvoModuleType)Enum.Parse(typeof(EdgeEvoModuleType), match.Groups["type"].Value);
                    // The group digit is shifted by one, so "EDM0" becomes group 1 and "EDM1"
                    // group 2, matching the group numbers tested below.
                    var group = int.Parse(match.Groups["group"].Value) + 1;
                    var revision = new Version(match.Groups["revision"].Value);

                    // Compared against the table of minimums. For EDM at 0.5.5 against 0.5.6 the
                    // module is reported as RevisionTooOld and left out of the list, but the loop
                    // continues with the other modules.
                    if (revision < EdgeEvoModulesMinRev[type])
                    {
                        lstErrors.Add(new HiOModuleVersionsError(type, group, revision, EdgeEvoModulesMinRev[type], HiOModuleVersionsErrorType.RevisionTooOld));
                        continue;
                    }

                    modules.Add(new
                    {
                        ModuleType = type,
                        Group = group
                    });
                }
                catch (Exception ex)
                {
                    // A type text that is not an enum name, a type with no minimum in the table,
                    // or an unparsable revision ends here. The exception text goes into Note and
                    // the whole call fails at once.
                    lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.Unknown)
                    {
                        Note = $"{ex}"
                    });
                    return false;
                }
            }

            // If every module was too old, those errors are already listed; NoModuleFound is added
            // only when the list is still empty.
            if (modules.Any() == false)
            {
                if (lstErrors.Count == 0)
                {
                    lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.NoModuleFound));
                }
                return false;
            }

            // switch on BoardType and InterfaceID to enumerate valid HiO module associations
            foreach (InterfaceBoard board in m_lstInterfaces)
            {
                // Modules are appended to the shared board objects as they are matched. An early
                // return further down leaves the boards already handled with their new entries.
                switch (board.BoardType)
                {
                    case BoardType.AcrelInterfaceBoard:
                        switch (board.InterfaceID)
                        {
                            // Interface 0 of an Acrel board takes every Oio module in any group,
                            // plus either EDM group 1 or ELM group 1.
                            case 0x00:
                                foreach (var module in modules.FindAll(mod => mod.ModuleType == EdgeEvoModuleType.Oio))
                                {
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = module.ModuleType,
                                        Group = module.Group
                                    });
                                }

                                // Optional on interface 00
                                var hasElmGrp1 = false; // check for error that EDM Grp1 and ELM Grp1 cannot cohabit on interface 00
                                // hasElmGrp1 is set here when EDM group 1 is added; the ELM check
                                // below reads it to refuse a second group-1 module.
                                var edmGrp1 = modules.FirstOrDefault(mod => mod.ModuleType == EdgeEvoModuleType.EDM && mod.Group == 1);
                                if (edmGrp1 != null)
                                {
                                    hasElmGrp1 = true;
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = edmGrp1.ModuleType,
                                        Group = edmGrp1.Group
                                    });
                                }

                                var elmGrp1 = modules.FirstOrDefault(mod => mod.ModuleType == EdgeEvoModuleType.ELM && mod.Group == 1);
                                if (elmGrp1 != null)
                                {
                                    // Both group-1 modules found means failure, after the Oio and
                                    // EDM entries were already added to this board.
                                    if (hasElmGrp1)
                                    {
                                        lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.EdmGrp1AndElmGrp1CannotCohabit));
                                        return false;
                                    }
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = elmGrp1.ModuleType,
                                        Group = elmGrp1.Group
                                    });
                                }
                                break;
                            // Interface 4 of an Acrel board takes only ELM group 2. Other Acrel
                            // interface numbers get no module.
                            case 0x04:
                                var elmGrp2 = modules.FirstOrDefault(mod => mod.ModuleType == EdgeEvoModuleType.ELM && mod.Group == 2);
                                if (elmGrp2 != null)
                                {
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = elmGrp2.ModuleType,
                                        Group = elmGrp2.Group
                                    });
                                }
                                break;
                        }
                        break;

                    case BoardType.IoInterfaceBoard:
                        // IO boards map interface 1 to EDM group 2, interface 2 to Ism group 1 and
                        // interface 3 to Ism group 2. Other numbers, and OSDP boards, get no
                        // module.
                        switch (board.InterfaceID)
                        {
                            case 0x01:
                                var edmGrp2 = modules.FirstOrDefault(mod => mod.ModuleType == EdgeEvoModuleType.EDM && mod.Group == 2);
                                if (edmGrp2 != null)
                                {
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = edmGrp2.ModuleType,
                                        Group = edmGrp2.Group
                                    });
                                }
                                break;

                            case 0x02:
                                var ismGrp1 = modules.FirstOrDefault(mod => mod.ModuleType == EdgeEvoModuleType.Ism && mod.Group == 1);
                                if (ismGrp1 != null)
                                {
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = ismGrp1.ModuleType,
                                        Group = ismGrp1.Group
                                    });
                                }
                                break;

                            case 0x03:
                                var ismGrp2 = modules.FirstOrDefault(mod => mod.ModuleType == EdgeEvoModuleType.Ism && mod.Group == 2);
                                if (ismGrp2 != null)
                                {
                                    board.EvoModulesInfo.Add(new Descriptor.EvoModuleInfo
                                    {
                                        ModuleType = ismGrp2.ModuleType,
                                        Group = ismGrp2.Group
                                    });
                                }
                                break;
                        }
                        break;
                }
            }

            // Any board left without a module fails the whole call. This includes boards whose
            // type or interface number has no mapping above, and boards that held no entries
            // before this call.
            if (m_lstInterfaces.Any(b => b.EvoModulesInfo.Count == 0))
            {
                lstErrors.Add(new HiOModuleVersionsError(HiOModuleVersionsErrorType.UnableToAssignModuleToInterface));
                return false;
            }

            // Revision errors collected earlier still make the result false even when every board
            // received a module.
            return lstErrors.Count == 0;
        }

        #endregion
        #endregion

        #region Clone

        /// <summary>
        /// Uses the private constructor, so no parsing runs; both fields are set by hand.
        /// </summary>
        public object Clone()
        {
            // The clone gets a new list but shares the same InterfaceBoard objects, so module
            // assignments on one are seen by the other. The Outcome object is shared as well.
            var result = new DiscoverInterfaces();
            result.m_outcome = m_outcome;
            var intfLst = new List<InterfaceBoard>();
            intfLst.AddRange(m_lstInterfaces);
            result.m_lstInterfaces = intfLst;
            return result;
        }

        #endregion
    }

    public static class InterfaceBoardParsingOutcomeCodeExtensions
    {
        /// <summary>
        /// Failure is read as a bit mask: a code counts as a failure only when every bit of Failure
        /// is also set in it.
        /// </summary>
        public static bool IsFailure(this InterfaceBoardParsingOutcomeCode code)
        {
            return (code & InterfaceBoardParsingOutcomeCode.Failure) == InterfaceBoardParsingOutcomeCode.Failure;
        }
    }
}
