// The Readers configuration file of a VertX unit (/mnt/data/config/Readers): one line per reader,
// "ReaderID;access method", that tells the unit how each reader takes credentials.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public sealed partial class Readers : ConfigurationFileBase
    {
        private readonly List<Reader> m_readers = new List<Reader>();

        public Readers(ConfigurationManagerBase oConfigManager) : base(oConfigManager)
        {
        }

        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.Readers;

        public override string Filename => "Readers";

        /// <summary>Valid when no reader id is listed twice.</summary>
        public override bool IsValid => m_readers.Select(r => r.ReaderID).Distinct().Count() == m_readers.Count;

        /// <summary>The readers of the file, in file order.</summary>
        public IEnumerable<Reader> Items => m_readers;

        public void Clear()
        {
            if (m_readers.Count == 0)
                return;
            m_readers.Clear();
            IsDirty = true;
        }

        /// <summary>The reader of the given id, or null.</summary>
        public Reader GetReader(int readerId) => m_readers.FirstOrDefault(r => r.ReaderID == readerId);

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            if (!IsDirty)
                return true;
            var saved = SaveConfigBase(out var uploaded);
            if (saved && uploaded)
                AddToListOfTaskToBeRestarted(tasksToBeRestarted, new[] { GatewayTask.UpdateBoardMapping });
            return saved;
        }

        public override string ToString()
            => string.Join("\n", m_readers.Select(r => r.ToString()));

        protected override bool Analyze(string[] aStrings)
        {
            m_readers.Clear();
            foreach (var line in aStrings.Where(l => !string.IsNullOrWhiteSpace(l)))
            {
                var fields = line.Trim().Split(';');
                if (fields.Length < 2 ||
                    !int.TryParse(fields[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ||
                    !int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var mode))
                {
                    OnTrace("Readers: ignored line " + line);
                    continue;
                }
                m_readers.Add(new Reader(id) { OperationMode = (Reader.AccessMethod)mode });
            }
            IsDirty = false;
            return IsValid;
        }

        /// <summary>One reader of the unit: its id (interface * 2 + position + 1) and how it takes credentials.</summary>
        public class Reader
        {
            public enum AccessMethod
            {
                CardOnly = 0,
                CardAndPin = 1,
            }

            public Reader(int readerId)
            {
                ReaderID = readerId;
            }

            public int ReaderID { get; }

            public AccessMethod OperationMode { get; set; }

            public override string ToString()
                => ReaderID.ToString(CultureInfo.InvariantCulture) + ";" + ((int)OperationMode).ToString(CultureInfo.InvariantCulture);
        }
    }
}
