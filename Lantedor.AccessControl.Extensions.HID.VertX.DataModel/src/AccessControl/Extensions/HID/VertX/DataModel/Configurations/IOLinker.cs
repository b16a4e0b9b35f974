/*
 * Parses the unit's IO linker rules file into named sections and rebuilds it from them. Analyze
 * splits the file read back at each "#### name" line, moves the door unlock section into its own
 * sorted table, and flags the file as corrupted for stray rules or unknown schedules. The
 * Overwrite and Clear methods replace one section each and set IsDirty only when its text changes.
 * ToString then joins the sections in a fixed order, and SaveConfig uploads the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The unit's IO linker rules file. Each job that writes rules (doors, SAS, event-to-action,
    /// input alarms, door unlock schedules, reader LEDs, elevator floors) owns one section, marked
    /// by a "#### name" line, and overwrites or clears only its own; ToString joins them. A file
    /// read back whose rules stand outside any section, or name a schedule the unit no longer knows,
    /// is corrupted: IsCorrupted is raised so the driver clears and rewrites everything.
    /// </summary>
    public sealed class IOLinker : ConfigurationFileBase
    {
        private const string SectionMarker = "#### ";
        private const string Zones = "Zones", Doors = "Doors", Sas = "Sas", Event2Action = "Event2Action", InputAlarms = "InputAlarms",
            DoorUnlockSchedules = "DoorUnlockSchedules", ReaderLeds = "ReaderLeds", ElevatorUnlock = "ElevatorUnlock";

        private static readonly GatewayTask[] s_usedByTasks = { GatewayTask.IOLinker };
        /// <summary>
        /// Captures the schedule number n of each "S(n)" reference, so Analyze can check it against
        /// the unit's schedules.
        /// </summary>
        private static readonly Regex s_scheduleReference = new Regex(@"S\((\d+)\)");

        /// <summary>
        /// Section name to rules text, where each rule ends in '\n'. An empty text stands for a
        /// cleared section.
        /// </summary>
        private readonly Dictionary<string, string> m_sections = new Dictionary<string, string>();

        /// <summary>Door unlock rules by the door lock output's unique id.</summary>
        private readonly SortedDictionary<string, string> m_autoUnlocks = new SortedDictionary<string, string>();

        public IOLinker(ConfigurationManagerBase oMgr) : base(oMgr)
        {
        }

        public event EventHandler IsCorrupted;

        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.IoLinkerRules;

        public override bool IsValid => true;

        /// <summary>The schedules the unit holds; rules naming another one are stale.</summary>
        public IEnumerable<ScheduleItem> SortedKnownSchedules { get; set; } = Enumerable.Empty<ScheduleItem>();

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // The IO linker task is queued for a restart only when the file was actually sent. An
            // unchanged file leaves the task running.
            bool saved = SaveConfigBase(out bool uploaded);
            if (uploaded)
            {
                AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
            }

            return saved;
        }

        protected override bool Analyze(string[] aStrings)
        {
            m_sections.Clear();
            m_autoUnlocks.Clear();
            string section = null;
            var content = new StringBuilder();
            bool corrupted = false;
            // A trailing marker line is added so the last real section is stored too. Without it,
            // the rules after the final "####" line would be lost.
            foreach (string line in aStrings.Concat(new[] { SectionMarker }))
            {
                if (line.StartsWith(SectionMarker))
                {
                    if (section != null)
                        m_sections[section] = content.ToString();
                    section = line.Substring(SectionMarker.Length).Trim();
                    content.Clear();
                }
                else if (section == null)
                {
                    // Before the first marker, only blank lines and "#" comments are allowed, such
                    // as the "# IO linker rules" header that ToString writes. Any other line is a
                    // rule outside a section.
                    corrupted |= !string.IsNullOrWhiteSpace(line) && !line.StartsWith("#");
                }
                else
                {
                    content.Append(line).Append('\n');
                }
            }

            // The file doesn't carry the output ids, so unlock rules read back are keyed by their
            // own text.
            if (m_sections.TryGetValue(DoorUnlockSchedules, out string unlocks))
            {
                m_sections.Remove(DoorUnlockSchedules);
                foreach (string rule in unlocks.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    m_autoUnlocks[rule] = rule;
            }

            var known = new HashSet<uint>(SortedKnownSchedules.Select(s => s.ScheduleId));
            // The check runs on the rebuilt text, so it also covers the unlock rules. It is
            // skipped when no schedules are known. For example, with known schedules {1, 2}, the
            // line "L(5)=S(1)|S(3)" names 3 and marks the file corrupted. Lines starting with "#"
            // are not scanned.
            corrupted |= known.Count > 0 && ToString().Split('\n').Where(l => !l.StartsWith("#"))
                .SelectMany(l => s_scheduleReference.Matches(l).Cast<Match>())
                .Any(m => !known.Contains(uint.Parse(m.Groups[1].Value)));
            if (corrupted)
            {
                IsCorrupted?.Invoke(this, EventArgs.Empty);
            }

            return !corrupted;
        }

        private void SetSection(string name, string rules)
        {
            rules = rules ?? string.Empty;
            // Adds a final '\n' so the text matches what Analyze stores. For example, "A" becomes
            // "A\n", which equals a parsed section holding "A". Without this, an unchanged section
            // would look changed and trigger a needless upload.
            if (rules.Length > 0 && !rules.EndsWith("\n"))
                rules += "\n";
            if (!m_sections.TryGetValue(name, out string old) || old != rules)
            {
                m_sections[name] = rules;
                IsDirty = true;
            }
        }

        /// <summary>The door rules the door manager computed (the timers it used are its own).</summary>
        public void OverwriteDoorRules(IDatastoreProxy proxy, IBOAccessControlUnit boUnit, string rules, HashSet<uint> usedTimers) =>
            SetSection(Doors, rules);

        /// <summary>Recomputes the door rules, whose maintenance mode variables follow the unit's lockdown.</summary>
        public void OverwriteMaintenanceModeRules(IDatastoreProxy proxy, IBOAccessControlUnit boUnit, bool lockdown)
        {
            var usedTimers = new HashSet<uint>();
            // The door manager computes the rules and fills usedTimers. Its text replaces the
            // Doors section.
            var manager = new DoorManager(proxy, boUnit, new TimerProvider(ConfigManager), ConfigManager.Extension);
            manager.Compute(usedTimers);
            OverwriteDoorRules(proxy, boUnit, manager.ToString(), usedTimers);
        }

        public void OverwriteSasRules(string rules) => SetSection(Sas, rules);

        /// <summary>The zones' rules, as the zone manager computed them.</summary>
        public void OverwriteZoneRules(string rules) => SetSection(Zones, rules);

        public void OverwriteEvent2ActionRules(Event2ActionIOLinkerRuleGenerator generator, HashSet<uint> usedTimers) =>
            SetSection(Event2Action, generator.Event2ActionRules);

        public void ClearEvent2ActionRules() => SetSection(Event2Action, string.Empty);

        /// <summary>The interface boards found on the bus, whose input alarms the IO linker reports.</summary>
        public void OverwriteInputAlarms(BoardType controllerType, DiscoverInterfaces discoveredInterfaces)
        {
            var sb = new StringBuilder();
            // A null result or a null board list leaves the section empty, which clears it.
            foreach (InterfaceBoard board in discoveredInterfaces?.InterfaceBoards ?? Enumerable.Empty<InterfaceBoard>())
            {
                // Each line starts with "#", so these lines are comments in the file and are
                // skipped by the schedule check.
                if (board.BoardFound)
                    sb.AppendFormat("# {0} interface {1} {2}\n", controllerType, board.InterfaceID, board.BoardType);
            }

            SetSection(InputAlarms, sb.ToString());
        }

        /// <summary>The door lock's schedule variable is set while one of its unlock schedules covers the time.</summary>
        public void SetAutoUnlock(OutputDescriptor output, IEnumerable<uint> scheduleIds, IDatastoreProxy proxy, Guid unitGuid)
        {
            uint logicalId = ConfigManager.Extension.VertxUniqueIdProvider.GetOutputScheduleLogicalId(output);
            // For example, logical id 40 and schedules 3 and 7 give "L(40)=S(3)|S(7)".
            string rule = $"L({logicalId})={string.Join("|", scheduleIds.Select(id => $"S({id})"))}";
            if (!m_autoUnlocks.TryGetValue(output.UniqueID, out string old) || old != rule)
            {
                m_autoUnlocks[output.UniqueID] = rule;
                IsDirty = true;
            }
        }

        public void ClearDoorUnlockSchedules()
        {
            // IsDirty is set only when there was something to remove.
            IsDirty |= m_autoUnlocks.Count > 0;
            m_autoUnlocks.Clear();
        }

        /// <summary>The green LED of each reader on a door lock's interface follows the lock's unlock schedule.</summary>
        public void OverwriteReaderLedsRules(IBOAccessControlUnit boUnit)
        {
            var sb = new StringBuilder();
            var provider = ConfigManager.Extension.VertxUniqueIdProvider;
            foreach (OutputExtension output in ConfigManager.Extension.OutputExtensions)
            {
                // Only outputs that already have an unlock rule in m_autoUnlocks are used. So
                // SetAutoUnlock must run before this method, or the section comes out empty.
                if (!(output.Descriptor is OutputDescriptor lockDescriptor) || !m_autoUnlocks.ContainsKey(lockDescriptor.UniqueID))
                    continue;
                foreach (ReaderExtension reader in ConfigManager.Extension.ReaderExtensions)
                {
                    // For example, interface 2, green LED code 5 and logical id 40 give
                    // "O(2,5)=L(40)".
                    if (reader.Descriptor is ReaderDescriptor readerDescriptor && readerDescriptor.InterfaceID == lockDescriptor.InterfaceID)
                        sb.AppendFormat("O({0},{1})=L({2})\n", readerDescriptor.InterfaceID, (int)readerDescriptor.GreenLedCode, provider.GetOutputScheduleLogicalId(lockDescriptor));
                }
            }

            SetSection(ReaderLeds, sb.ToString());
        }

        public void ClearReaderLeds() => SetSection(ReaderLeds, string.Empty);

        /// <summary>Each floor's relay is held while one of the floor's unlock schedules covers the time.</summary>
        public void OverwriteElevatorUnlock(IDatastoreProxy proxy, IBOElevator boElevator, Dictionary<Guid, HashSet<uint>> floorsUnlockSchedule, ReaderDescriptor cabinReader)
        {
            var sb = new StringBuilder();
            // Floors with no unlock schedule get no rule.
            foreach (var floor in floorsUnlockSchedule.Where(f => f.Value.Count > 0))
            {
                var relay = proxy.EntityManager.GetEntity<IBOAccessPoint>(floor.Key);
                // The floor's logical value id comes from the floor's Guid, and that value is the
                // one the rule sets.
                uint logicalId = ConfigManager.Extension.VertxUniqueIdProvider.GetId(VertXValues.NormalLogicalValue, floor.Key);
                sb.AppendFormat("L({0})={1}\n", logicalId, string.Join("|", floor.Value.Select(id => $"S({id})")));
            }

            SetSection(ElevatorUnlock, sb.ToString());
        }

        public void ClearElevatorUnlock() => SetSection(ElevatorUnlock, string.Empty);

        public override string ToString()
        {
            var sb = new StringBuilder("# IO linker rules\n");
            // Sections are written in this fixed order, and empty ones are left out entirely. Only
            // the names listed here are written.
            foreach (string name in new[] { Zones, Doors, Sas, Event2Action, InputAlarms, ReaderLeds, ElevatorUnlock })
            {
                if (m_sections.TryGetValue(name, out string rules) && rules.Length > 0)
                    sb.Append(SectionMarker).Append(name).Append('\n').Append(rules);
            }

            // Door unlock rules go last, in the key order of the sorted table, so the same set of
            // rules always gives the same text.
            if (m_autoUnlocks.Count > 0)
            {
                sb.Append(SectionMarker).Append(DoorUnlockSchedules).Append('\n');
                foreach (string rule in m_autoUnlocks.Values)
                    sb.Append(rule).Append('\n');
            }

            return sb.ToString();
        }
    }
}
