// The Readers configuration file of a VertX unit (/mnt/data/config/Readers): one line per reader,
// "internalId;interface;position;access method;PIN timeout (s);reader type;PIN suppression schedule;elevator;area in;area out"
// (the tree's own format), that tells the unit how each reader takes credentials.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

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

        /// <summary>The reader of that unit (internal id), interface and position, or null.</summary>
        public Reader GetReader(ushort internalId, int interfaceId, int position)
            => m_readers.FirstOrDefault(r => r.InternalId == internalId && r.InterfaceID == interfaceId && r.ReaderPosition == position);

        /// <summary>
        /// Makes the file list exactly the given readers (one entry per interface and position); readers already
        /// listed keep their settings. True when a reader was added or removed.
        /// </summary>
        public bool OverwriteReaders(IEnumerable<ReaderDescriptor> readers)
        {
            var internalId = ConfigManager.InternalIdConfig.Id;
            var wanted = readers.Where(r => r != null)
                .Select(r => new { r.InterfaceID, r.ReaderPosition })
                .Distinct()
                .OrderBy(r => r.InterfaceID).ThenBy(r => r.ReaderPosition)
                .Select(r => GetReader(internalId, r.InterfaceID, r.ReaderPosition) ?? new Reader(this, internalId, r.InterfaceID, r.ReaderPosition))
                .ToList();
            var changed = wanted.Count != m_readers.Count || wanted.Except(m_readers).Any();
            if (changed)
            {
                m_readers.Clear();
                m_readers.AddRange(wanted);
                IsDirty = true;
            }
            return changed;
        }

        /// <summary>
        /// Gives each reader of the unit whose area runs strict antipassback its inside and outside area numbers,
        /// and clears them on the others. Returns the readers' configuration errors.
        /// </summary>
        public IEnumerable<string> ConfigureAntipassback(IBOAccessControlUnit boUnit, IDatastoreProxy proxy, TranslateDeviceIdDelegate translate)
        {
            var errors = new List<string>();
            var manager = new ReaderAntipassbackData.AreaIDManager(proxy);
            var configured = new List<ReaderAntipassbackData>();
            foreach (var boDevice in boUnit.Devices.Select(d => proxy.EntityManager.GetEntity<IBODevice>(d))
                         .Where(d => d != null && d.DeviceType == DeviceType.Reader))
            {
                var data = new ReaderAntipassbackData(boDevice, proxy, translate);
                if (!data.Qualifies())
                    continue;
                if (data.Validate())
                {
                    manager.Generate(data);
                    configured.Add(data);
                }
                else
                {
                    errors.AddRange(data.Errors);
                }
            }
            manager.FinalizeAreaIds();

            foreach (var reader in m_readers)
            {
                var data = configured.FirstOrDefault(d => d.ReaderId == reader.ReaderID);
                reader.AreaIn = data != null && data.HasAreaIn ? data.AreaIn : (byte)0;
                reader.AreaOut = data != null && data.HasAreaOut ? data.AreaOut : (byte)0;
            }
            return errors;
        }

        /// <summary>No reader is the elevator cabin's reader any more.</summary>
        public void RemoveElevatorReaders()
        {
            foreach (var reader in m_readers)
                reader.IsElevatorReader = false;
        }

        /// <summary>The reader of that id becomes the elevator cabin's reader.</summary>
        public void SetElevatorReader(ushort readerId)
        {
            foreach (var reader in m_readers.Where(r => r.ReaderID == readerId))
                reader.IsElevatorReader = true;
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted) => SaveConfig(tasksToBeRestarted, out _);

        /// <summary>Uploads the file when it changed; the board mapping task restarts when it reached the unit.</summary>
        public bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted, out bool uploadedToVertX)
        {
            uploadedToVertX = false;
            if (!IsDirty)
                return true;
            var saved = SaveConfigBase(out uploadedToVertX);
            if (saved && uploadedToVertX)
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
                var values = new int[10];
                if (fields.Length != values.Length ||
                    fields.Where((f, i) => !int.TryParse(f, NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i])).Any())
                {
                    OnTrace("Readers: ignored line " + line);
                    continue;
                }
                m_readers.Add(new Reader(this, (ushort)values[0], values[1], values[2])
                {
                    OperationMode = (Reader.AccessMethod)values[3],
                    PinTimeout = values[4],
                    TypeOfReader = (DeviceReaderType)values[5],
                    PinSuppresionSchedule = (uint)values[6],
                    IsElevatorReader = values[7] != 0,
                    AreaIn = (byte)values[8],
                    AreaOut = (byte)values[9],
                });
            }
            IsDirty = false;
            return IsValid;
        }

        /// <summary>One reader of the unit: its place (interface, position) and how it takes credentials.</summary>
        public class Reader
        {
            public enum AccessMethod
            {
                CardOnly = 0,
                CardAndPin = 1,
            }

            private readonly Readers m_owner;
            private AccessMethod m_operationMode;
            private int m_pinTimeout;
            private DeviceReaderType m_typeOfReader;
            private uint m_pinSuppresionSchedule;
            private bool m_isElevatorReader;
            private byte m_areaIn;
            private byte m_areaOut;

            public Reader(Readers owner, ushort internalId, int interfaceId, int position)
            {
                m_owner = owner;
                InternalId = internalId;
                InterfaceID = interfaceId;
                ReaderPosition = position;
            }

            /// <summary>The unit's internal id (<see cref="InternalID.Id"/>).</summary>
            public ushort InternalId { get; }

            public int InterfaceID { get; }

            public int ReaderPosition { get; }

            /// <summary>Reader ids are 1-based with two readers per interface.</summary>
            public ushort ReaderID => (ushort)(InterfaceID * 2 + ReaderPosition + 1);

            public AccessMethod OperationMode { get => m_operationMode; set => Set(ref m_operationMode, value); }

            /// <summary>Seconds the reader waits for the PIN after the card.</summary>
            public int PinTimeout { get => m_pinTimeout; set => Set(ref m_pinTimeout, value); }

            public DeviceReaderType TypeOfReader { get => m_typeOfReader; set => Set(ref m_typeOfReader, value); }

            /// <summary>The reader type as the unit's EEPROM holds it (the enumeration's own value).</summary>
            public ushort ReaderTypeEepromValue => (ushort)m_typeOfReader;

            /// <summary>The unit's schedule during which no PIN is asked; 0 for none.</summary>
            public uint PinSuppresionSchedule { get => m_pinSuppresionSchedule; set => Set(ref m_pinSuppresionSchedule, value); }

            public bool IsElevatorReader { get => m_isElevatorReader; set => Set(ref m_isElevatorReader, value); }

            /// <summary>Antipassback area entered through the reader; 0 for none.</summary>
            public byte AreaIn { get => m_areaIn; set => Set(ref m_areaIn, value); }

            /// <summary>Antipassback area left through the reader; 0 for none.</summary>
            public byte AreaOut { get => m_areaOut; set => Set(ref m_areaOut, value); }

            public override string ToString()
                => string.Join(";", new object[]
                {
                    InternalId, InterfaceID, ReaderPosition, (int)OperationMode, PinTimeout, (int)TypeOfReader,
                    PinSuppresionSchedule, IsElevatorReader ? 1 : 0, AreaIn, AreaOut,
                }.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));

            private void Set<T>(ref T field, T value)
            {
                if (EqualityComparer<T>.Default.Equals(field, value))
                    return;
                field = value;
                m_owner.IsDirty = true;
            }
        }
    }
}
