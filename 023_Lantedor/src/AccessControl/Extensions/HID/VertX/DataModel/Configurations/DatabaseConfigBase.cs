using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The card database of one unit: the credentials the unit holds (read back from its ident and access
    /// files through the card builder) and the new database built from the credentials the host computes,
    /// sent to the unit as its new ident and access files and taken into use by a change-over.
    /// The input card file the builder reads has one credential a line:
    /// <c>internal id;card number;bit length;active;extended grant;antipassback exempt;elevator group;door groups (comma separated);</c>
    /// and the file it dumps has the same lines.
    /// </summary>
    public abstract class DatabaseConfigBase
    {
        /// <summary>One credential of the unit's database.</summary>
        public sealed class Credential
        {
            public Credential(uint internalId, string cardNumber, byte bitLength, uint elevatorAccessGroup,
                bool extendedGrantTime, bool antipassbackExemption, bool isActive)
            {
                InternalId = internalId;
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
            public string Pin { get; set; }
            public List<uint> AccessGroups { get; } = new List<uint>();
            public List<object> SynergisCredentials { get; } = new List<object>();

            public string ToLine()
            {
                return string.Join(";", InternalId, CardNumber, BitLength, IsActive ? 1 : 0, ExtendedGrantTime ? 1 : 0,
                    AntipassbackExemption ? 1 : 0, ElevatorAccessGroup, string.Join(",", AccessGroups)) + ";";
            }

            /// <summary>A line of the dumped database, or null when it is no credential line.</summary>
            public static Credential Parse(string line)
            {
                string[] f = line.Trim().Split(';');
                if (f.Length < 8 || !uint.TryParse(f[0], out uint id) || !byte.TryParse(f[2], out byte bits) || !uint.TryParse(f[6], out uint elevator))
                    return null;
                var credential = new Credential(id, f[1], bits, elevator, f[4] == "1", f[5] == "1", f[3] == "1");
                credential.AccessGroups.AddRange(f[7].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(g => uint.Parse(g, CultureInfo.InvariantCulture)));
                return credential;
            }
        }

        protected readonly IVertXCardBuilder m_vertxCardBuilder;
        private readonly Dictionary<uint, Credential> m_credentials = new Dictionary<uint, Credential>();
        private readonly object m_lock = new object();
        private uint m_nextInternalId = 1;

        protected DatabaseConfigBase(IVertXCardBuilder cardBuilder, ConfigurationManagerBase configManager)
        {
            m_vertxCardBuilder = cardBuilder;
            ConfigManager = configManager;
        }

        protected ConfigurationManagerBase ConfigManager { get; }

        /// <summary>Whether the unit's database was read since the connection.</summary>
        public bool DatabaseReady { get; private set; }

        public int CredentialCount
        {
            get { lock (m_lock) return m_credentials.Count; }
        }

        /// <summary>How many credentials a unit holds: its card memory (16 or 32 MB with an expansion card) over the size of a record.</summary>
        public static int CredentialsLimit(ExpansionType expansionType, bool usePreIndexAndReloadDbCommands)
        {
            int megabytes = expansionType == ExpansionType.ThirtyTwoMo ? 32 : 16;
            // With the pre-index and reload commands, the unit builds its index beside the new database: half the memory holds cards.
            long records = megabytes * 1024L * 1024L / VertXApiBase.BytesPerCredential;
            return (int)(usePreIndexAndReloadDbCommands ? records / 2 : records);
        }

        public Credential GetCredential(uint uniqueId)
        {
            lock (m_lock)
                return m_credentials.TryGetValue(uniqueId, out Credential credential) ? credential : null;
        }

        public Credential GetCredential(int uniqueId) => uniqueId < 0 ? null : GetCredential((uint)uniqueId);

        /// <summary>The unit's id of a credential of the host (by its card number), 0 when the unit does not hold it.</summary>
        public uint GetUniqueNumericId(object credential)
        {
            string cardNumber = credential?.ToString();
            lock (m_lock)
                return m_credentials.Values.FirstOrDefault(c => c.CardNumber == cardNumber || c.SynergisCredentials.Contains(credential))?.InternalId ?? 0;
        }

        /// <summary>Whether some credential of the unit has this PIN.</summary>
        public bool IsPinValid(string pin)
        {
            lock (m_lock)
                return !string.IsNullOrEmpty(pin) && m_credentials.Values.Any(c => c.Pin == pin || (c.BitLength == 0 && c.CardNumber == pin));
        }

        /// <summary>A credential the unit took (just-in-time insertion).</summary>
        public void AddCredential(Credential credential)
        {
            lock (m_lock)
            {
                m_credentials[credential.InternalId] = credential;
                m_nextInternalId = Math.Max(m_nextInternalId, credential.InternalId + 1);
            }
        }

        /// <summary>A credential the unit updated: its state and access groups.</summary>
        public void UpdateStatus(string cardNumber, bool isActive, bool extendedGrantTime, bool antipassbackExemption, JitInsertionData.AccessGroup accessGroups)
        {
            lock (m_lock)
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
        /// The credentials of the database to build: every credential of every cardholder access level of the
        /// model, with its access groups. Returns the problems met (credentials left out).
        /// </summary>
        public IEnumerable<string> OverwriteAccessGroups(Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Model model,
            AccessGroups accessGroupConfig, bool allReadersCardAndPin, bool someReadersCardAndPin)
        {
            var errors = new List<string>();
            var credentials = new Dictionary<uint, Credential>();
            foreach (CardholderGroupAccessLevel level in model.CardholderAccessLevels)
            {
                foreach (Guid cardholderGuid in level.Cardholders)
                {
                    var cardholder = proxy.EntityManager.GetEntity<IBOCardholder>(cardholderGuid);
                    if (cardholder == null)
                        continue;
                    foreach (Guid credentialGuid in cardholder.Credentials)
                    {
                        var boCredential = proxy.EntityManager.GetEntity<IBOCredential>(credentialGuid);
                        if (boCredential == null || boCredential.UniqueNumericId == 0)
                        {
                            errors.Add($"Credential {credentialGuid} of cardholder {cardholderGuid} has no unit id; it is left out.");
                            continue;
                        }
                        if (credentials.ContainsKey(boCredential.UniqueNumericId))
                        {
                            errors.Add($"Credential {credentialGuid} is given twice; the first is kept.");
                            continue;
                        }
                        var credential = new Credential(boCredential.UniqueNumericId, boCredential.Credential?.DebugString ?? credentialGuid.ToString("N"), 0,
                            level.ElevatorAccessGroupId, cardholder.UseExtendedGrantTime, cardholder.AntipassbackExemption,
                            cardholder.AccessStatus == AccessStatus.Authorized && boCredential.AccessStatus == AccessStatus.Authorized);
                        credential.AccessGroups.AddRange(level.AccessGroupIds);
                        credential.SynergisCredentials.Add(boCredential.Credential);
                        credentials.Add(credential.InternalId, credential);
                    }
                }
            }
            lock (m_lock)
            {
                m_credentials.Clear();
                foreach (var pair in credentials)
                    m_credentials.Add(pair.Key, pair.Value);
                m_nextInternalId = credentials.Count == 0 ? 1 : credentials.Keys.Max() + 1;
            }
            return errors;
        }

        /// <summary>Reads the unit's database (through the card builder's dump).</summary>
        public void RetrieveConfig()
        {
            Load(DumpFile());
        }

        public Task RetrieveConfigAsync(CancellationToken token)
        {
            return Task.Run(() => RetrieveConfig(), token);
        }

        private void Load(string dumpedFile)
        {
            var read = new List<Credential>();
            if (dumpedFile != null && File.Exists(dumpedFile))
            {
                read.AddRange(File.ReadAllLines(dumpedFile).Select(Credential.Parse).Where(c => c != null));
            }
            lock (m_lock)
            {
                m_credentials.Clear();
                foreach (Credential credential in read)
                    m_credentials[credential.InternalId] = credential;
                m_nextInternalId = read.Count == 0 ? 1 : read.Max(c => c.InternalId) + 1;
            }
            DatabaseReady = dumpedFile != null;
        }

        /// <summary>
        /// Builds the new database from the credentials and sends its files to the unit (to the new ident and access
        /// files, taken into use by <see cref="ExecuteChangeOver"/>). A unit whose firmware lacks the new database
        /// commands gets them as its current files, and its access task must restart (forcingICR).
        /// </summary>
        public bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted, bool newDBRequired, bool newDBCommands, out bool forcingICR)
        {
            forcingICR = false;
            if (!newDBRequired)
                return true;

            string input;
            lock (m_lock)
                input = string.Join("\n", m_credentials.Values.OrderBy(c => c.InternalId).Select(c => c.ToLine())) + "\n";

            if (BuildCards(m_vertxCardBuilder, input, out string identFilePath, out string accessFilePath) != 0)
                return false;

            CheckEnoughSpaceRemainig(identFilePath, accessFilePath);

            var files = ConfigManager.FileLocationManager;
            ConfigurationFile identTarget = newDBCommands ? ConfigurationFile.NewIdentDB : ConfigurationFile.IdentDB;
            ConfigurationFile accessTarget = newDBCommands ? ConfigurationFile.NewAccessDB : ConfigurationFile.AccessDB;
            if (!ConfigManager.FileCache.SendLocalFile(files[identTarget].Folder, files[identTarget].FileName, identFilePath) ||
                !ConfigManager.FileCache.SendLocalFile(files[accessTarget].Folder, files[accessTarget].FileName, accessFilePath))
                return false;

            if (!newDBCommands)
            {
                forcingICR = true;
                tasksToBeRestarted.Add(GatewayTask.Authenticator);
            }
            return true;
        }

        /// <summary>Has the unit take its new database into use.</summary>
        public int ExecuteChangeOver(Action<TimeSpan> keepAlive)
        {
            return ConfigManager.VertXManager.ExecuteChangeOverDb(CredentialCount, keepAlive);
        }

        /// <summary>Whether the unit's main flash has room for the two database files.</summary>
        protected static bool EnoughSpaceRemaining(List<KeyValuePair<string, int>> availableMemoryInKb, string identFilePath, string accessFilePath)
        {
            var main = availableMemoryInKb.FirstOrDefault(m => m.Key.StartsWith("/dev/flash2") || m.Key.StartsWith("ubi0"));
            if (main.Key == null)
                return true;
            long needed = new FileInfo(identFilePath).Length + new FileInfo(accessFilePath).Length;
            return needed <= main.Value * 1024L;
        }

        /// <summary>Writes the card formats and card sets files the card builder reads beside the input card file.</summary>
        protected void WriteFormatFiles()
        {
            File.WriteAllText(Path.Combine(ConfigManager.TempFolder, "Formats"), "# card formats\n", Encoding.ASCII);
            File.WriteAllText(Path.Combine(ConfigManager.TempFolder, "CardSets"), "# card sets\n", Encoding.ASCII);
        }

        /// <summary>Dumps the unit's database to a readable file; null when it failed.</summary>
        protected abstract string DumpFile();

        /// <summary>Builds the ident and access files from the input card file contents; 0 on success.</summary>
        protected abstract int BuildCards(IVertXCardBuilder cardBuilder, string sInputFileContents, out string sIdentFilePath, out string sAccessFilePath);

        /// <summary>Stops the synchronisation when the unit has no room for the new database.</summary>
        protected virtual void CheckEnoughSpaceRemainig(string identFilePath, string accessFilePath)
        {
        }
    }
}
