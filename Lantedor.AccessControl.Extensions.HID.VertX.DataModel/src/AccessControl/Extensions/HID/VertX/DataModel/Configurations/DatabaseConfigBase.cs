using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Credentials;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The unit's card database (its ident and access files): the credentials the unit knows, built
    /// from the access groups of a synchronisation, compiled by the card builder into the unit's new
    /// database files, sent to the unit and switched to by a changeover. Each driver compiles and
    /// dumps the files through its own API (BuildCards, DumpFile).
    /// </summary>
    /// <remarks>
    /// The card builder's input file holds one credential a line:
    /// <c>uniqueId;cardNumber;bitLength;active;extendedGrantTime;antipassbackExemption;elevatorGroup;group,group,...</c>
    /// (flags as 0 or 1); a dumped database comes back in the same form.
    /// </remarks>
    public abstract class DatabaseConfigBase : ConfigurationFileBase
    {
        /// <summary>One credential of the unit's database.</summary>
        public class Credential
        {
            public Credential(int uniqueNumericId, string cardNumber, byte bitLength, uint elevatorAccessGroup,
                bool extendedGrantTime, bool antipassbackExemption, bool isActive)
            {
                InternalId = (uint)uniqueNumericId;
                CardNumber = cardNumber;
                BitLength = bitLength;
                ElevatorAccessGroup = elevatorAccessGroup;
                ExtendedGrantTime = extendedGrantTime;
                AntipassbackExemption = antipassbackExemption;
                IsActive = isActive;
            }

            public uint InternalId { get; }
            public string CardNumber { get; }
            public byte BitLength { get; }
            public uint ElevatorAccessGroup { get; set; }
            public bool ExtendedGrantTime { get; set; }
            public bool AntipassbackExemption { get; set; }
            public bool IsActive { get; set; }
            public List<uint> AccessGroups { get; } = new List<uint>();

            /// <summary>The platform's credentials this record stands for: the card, then its PIN when there is one.</summary>
            public List<ICredential> SynergisCredentials { get; } = new List<ICredential>();

            public override string ToString() =>
                string.Join(";", InternalId, CardNumber, BitLength, IsActive ? 1 : 0, ExtendedGrantTime ? 1 : 0,
                    AntipassbackExemption ? 1 : 0, ElevatorAccessGroup, string.Join(",", AccessGroups));

            /// <summary>A record in the form ToString writes; null when the line is not one.</summary>
            public static Credential Parse(string line)
            {
                string[] tokens = line.Split(';');
                if (tokens.Length < 8 || !int.TryParse(tokens[0], out int id) || !byte.TryParse(tokens[2], out byte bits)
                    || !uint.TryParse(tokens[6], out uint elevatorGroup))
                {
                    return null;
                }

                var credential = new Credential(id, tokens[1], bits, elevatorGroup, tokens[4] == "1", tokens[5] == "1", tokens[3] == "1");
                credential.AccessGroups.AddRange(tokens[7].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse));
                return credential;
            }
        }

        /// <summary>The credentials by their unique id on the unit.</summary>
        private readonly Dictionary<uint, Credential> m_credentials = new Dictionary<uint, Credential>();

        protected readonly IVertXCardBuilder m_vertxCardBuilder;

        protected DatabaseConfigBase(IVertXCardBuilder cardBuilder, ConfigurationManagerBase oConfigManager)
            : base(oConfigManager)
        {
            m_vertxCardBuilder = cardBuilder;
        }

        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.IdentDB;

        public override bool IsValid => DatabaseReady;

        /// <summary>Set once the unit's database has been read back (or built) in this process.</summary>
        public bool DatabaseReady { get; private set; }

        public int CredentialCount
        {
            get { lock (m_credentials) return m_credentials.Count; }
        }

        /// <summary>
        /// How many credentials the unit can hold. No file of the tree gives a unit's capacity (with or without an
        /// expansion card or the pre-index commands), so none is assumed: the limit is the largest count.
        /// </summary>
        public static int CredentialsLimit(ExpansionType expansionType, bool usePreIndexAndReloadDbCommands) => int.MaxValue;

        /// <summary>Dumps the unit's database into a readable file; the path, or null when it can't be had.</summary>
        protected abstract string DumpFile();

        /// <summary>Compiles the card builder's input into the unit's new ident and access files.</summary>
        protected abstract int BuildCards(IVertXCardBuilder cardBuilder, string sInputFileContents, out string sIdentFilePath, out string sAccessFilePath);

        /// <summary>Refuses files the unit has no room for (by default the unit is not asked).</summary>
        protected virtual void CheckEnoughSpaceRemainig(string identFilePath, string accessFilePath)
        {
        }

        /// <summary>
        /// Whether both files fit in the free bytes the unit reports for its main partition (the flash one); with no such
        /// partition reported, in the largest one it reports.
        /// </summary>
        protected static bool EnoughSpaceRemaining(List<KeyValuePair<string, int>> availableMemory, string identFilePath, string accessFilePath)
        {
            var partitions = availableMemory ?? new List<KeyValuePair<string, int>>();
            var main = partitions.Where(p => p.Key.StartsWith("/dev/flash2") || p.Key.StartsWith("ubi0")).ToList();
            long free = (main.Count > 0 ? main : partitions).Select(p => (long)p.Value).DefaultIfEmpty(0).Max();
            return new FileInfo(identFilePath).Length + new FileInfo(accessFilePath).Length <= free;
        }

        /// <summary>Writes the card formats and card sets the card builder reads beside the input file.</summary>
        protected void WriteFormatFiles()
        {
            File.WriteAllText(Path.Combine(ConfigManager.TempFolder, "Formats"), ReadUnitFile(ConfigurationFile.Fmts));
            File.WriteAllText(Path.Combine(ConfigManager.TempFolder, "CardSets"), ReadUnitFile(ConfigurationFile.CardSets));
        }

        private string ReadUnitFile(ConfigurationFile file)
        {
            var location = ConfigManager.FileLocationManager[file];
            string path = location == null || !location.IsValid ? null : ConfigManager.GetFile(location.Folder, location.FileName);
            return path != null && File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>Reads the unit's database back through a dump.</summary>
        public override bool RetrieveConfig()
        {
            string path = DumpFile();
            if (path == null)
            {
                return false;
            }

            return Analyze(ReadFile(path));
        }

        public override System.Threading.Tasks.Task<bool> RetrieveConfigAsync(System.Threading.CancellationToken token) =>
            System.Threading.Tasks.Task.Run(() => RetrieveConfig(), token);

        protected override bool Analyze(string[] aStrings)
        {
            lock (m_credentials)
            {
                m_credentials.Clear();
                foreach (Credential credential in aStrings.Select(Credential.Parse).Where(c => c != null))
                {
                    m_credentials[credential.InternalId] = credential;
                }
            }

            DatabaseReady = true;
            return true;
        }

        public Credential GetCredential(uint uniqueId)
        {
            lock (m_credentials)
                return m_credentials.TryGetValue(uniqueId, out Credential credential) ? credential : null;
        }

        public void AddCredential(Credential credential)
        {
            lock (m_credentials)
                m_credentials[credential.InternalId] = credential;
            IsDirty = true;
        }

        /// <summary>The unit's id of a platform credential; 0 when the unit does not hold it.</summary>
        public uint GetUniqueNumericId(ICredential credential)
        {
            lock (m_credentials)
                return m_credentials.Values.FirstOrDefault(c => c.SynergisCredentials.Any(s => s.DebugString == credential?.DebugString))?.InternalId ?? 0;
        }

        /// <summary>Whether a PIN entered at a reader is one of the unit's credentials.</summary>
        public bool IsPinValid(string pin)
        {
            lock (m_credentials)
                return m_credentials.Values.Any(c => c.IsActive && c.SynergisCredentials.OfType<TKeypad>().Any(p => p.Code == pin));
        }

        /// <summary>What a just-in-time update changed on the unit, kept in the local copy.</summary>
        public void UpdateStatus(string cardNumber, bool isActive, bool extendedGrantTime, bool antipassbackExemption, JitInsertionData.AccessGroup accessGroups)
        {
            lock (m_credentials)
            {
                foreach (Credential credential in m_credentials.Values.Where(c => c.CardNumber == cardNumber))
                {
                    credential.IsActive = isActive;
                    credential.ExtendedGrantTime = extendedGrantTime;
                    credential.AntipassbackExemption = antipassbackExemption;
                    credential.ElevatorAccessGroup = accessGroups.ElevatorAccessGroup;
                    credential.AccessGroups.Clear();
                    credential.AccessGroups.AddRange(accessGroups.DoorAccessGroups);
                }
            }
        }

        /// <summary>
        /// Rebuilds the database from the computed access groups: one record per card credential of each
        /// cardholder, with the cardholder's groups (and PIN, where readers ask card and PIN). Returns the
        /// errors met: credentials the unit can't hold.
        /// </summary>
        public IEnumerable<string> OverwriteAccessGroups(IDatastoreProxy proxy, Model model, AccessGroups accessGroupConfig,
            bool allReadersCardAndPin, bool someReadersCardAndPin)
        {
            var errors = new List<string>();
            var credentials = new Dictionary<uint, Credential>();
            foreach (CardholderGroupAccessLevel level in model.CardholderAccessLevels)
            {
                foreach (Guid cardholderGuid in level.Cardholders)
                {
                    var cardholder = proxy.EntityManager.GetEntity<IBOCardholder>(cardholderGuid);
                    if (cardholder == null)
                    {
                        continue;
                    }

                    var boCredentials = cardholder.Credentials.Select(g => proxy.EntityManager.GetEntity<IBOCredential>(g)).Where(c => c != null).ToList();
                    ICredential pin = someReadersCardAndPin ? boCredentials.Select(c => c.Credential).OfType<TKeypad>().FirstOrDefault() : null;
                    foreach (IBOCredential boCredential in boCredentials)
                    {
                        if (boCredential.Credential is TKeypad && !allReadersCardAndPin)
                        {
                            continue;
                        }

                        if (!(boCredential.Credential is TUndecodedWiegand wiegand))
                        {
                            errors.Add($"Credential {boCredential.Name} of cardholder {cardholder.Name} has a format the unit can't hold");
                            continue;
                        }

                        var credential = new Credential((int)boCredential.UniqueNumericId,
                            CredentialConversion.SwitchBytesSynergisToVertX(wiegand.RawData, wiegand.BitLength), (byte)wiegand.BitLength,
                            level.ElevatorAccessGroupId, cardholder.UseExtendedGrantTime, cardholder.AntipassbackExemption,
                            cardholder.AccessStatus == AccessStatus.Authorized && boCredential.AccessStatus == AccessStatus.Authorized);
                        credential.AccessGroups.AddRange(level.AccessGroupIds);
                        credential.SynergisCredentials.Add(wiegand);
                        if (pin != null)
                        {
                            credential.SynergisCredentials.Add(pin);
                        }

                        credentials[credential.InternalId] = credential;
                    }
                }
            }

            lock (m_credentials)
            {
                m_credentials.Clear();
                foreach (var pair in credentials)
                {
                    m_credentials.Add(pair.Key, pair.Value);
                }
            }

            IsDirty = true;
            return errors;
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted) =>
            SaveConfig(tasksToBeRestarted, false, false, out _);

        /// <summary>
        /// Compiles the credentials into the unit's new database files and sends them. forcingICR says the
        /// unit must switch to them (a changeover); newDBRequired sends them even when nothing changed.
        /// </summary>
        public bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted, bool newDBRequired, bool newDBCommands, out bool forcingICR)
        {
            forcingICR = false;
            if (!IsDirty && !newDBRequired)
            {
                return true;
            }

            string input;
            lock (m_credentials)
                input = string.Concat(m_credentials.Values.OrderBy(c => c.InternalId).Select(c => c + "\n"));
            if (BuildCards(m_vertxCardBuilder, input, out string identPath, out string accessPath) != 0
                || !File.Exists(identPath) || !File.Exists(accessPath))
            {
                return false;
            }

            CheckEnoughSpaceRemainig(identPath, accessPath);
            bool identSent = SendBuiltFile(ConfigurationFile.NewIdentDB, identPath, out bool identUploaded);
            bool accessSent = SendBuiltFile(ConfigurationFile.NewAccessDB, accessPath, out bool accessUploaded);
            if (!identSent || !accessSent)
            {
                return false;
            }

            forcingICR = identUploaded || accessUploaded || newDBRequired;
            if (forcingICR && newDBCommands)
            {
                tasksToBeRestarted.Add(GatewayTask.ConfigureDatabase);
            }

            IsDirty = false;
            DatabaseReady = true;
            return true;
        }

        private bool SendBuiltFile(ConfigurationFile file, string localPath, out bool uploaded)
        {
            uploaded = false;
            var location = ConfigManager.FileLocationManager[file];
            return location != null && location.IsValid
                && ConfigManager.SetFile(location.Folder, location.FileName, File.ReadAllText(localPath), out uploaded);
        }

        /// <summary>Has the unit switch to the database files last sent.</summary>
        public void ExecuteChangeOver(Action<TimeSpan> keepAlive)
        {
            int result = VertXManager.ExecuteChangeOverDb(CredentialCount, keepAlive);
            if (result != 0)
            {
                throw new OfflineSyncException(DeviceHelper.GetVertxErrorCodeDescription(result));
            }
        }

        public override string ToString()
        {
            lock (m_credentials)
                return string.Concat(m_credentials.Values.OrderBy(c => c.InternalId).Select(c => c + "\n"));
        }
    }
}
