/*
 * Keeps the local machine's name in an XML file under a given folder and in memory, and notifies
 * listeners when the name changes. Load reads any existing file through the versioned data
 * contract into the in-memory copy, then writes the current machine name back through TrySave.
 * TrySave compares the stored name with the new one and raises the change event on a thread-pool
 * task, passing a deep copy of the previous information, or null if none was held. The lock guards
 * the in-memory copy that these steps share.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Force.DeepCloner;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Installation;
using TelroTo.Common.Logging;
using TelroTo.Common.Helpers;
using LocalMachineInformationV1 = TelroTo.Business.Model.Serialization.LocalMachineInformation.V1.LocalMachineInformation;

namespace TelroTo.Business.Helpers
{
    public class LocalMachineInformationManager : ILocalMachineInformationManager
    {
        private readonly string _fileName = "LocalMachineInformation.xml";
        private const string FileExtension = ".xml";
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly ISerializationManager _serializer;
        private readonly object _lock = new object();
        private readonly string _folderPath;
        private LocalMachineInformation _localMachineInformation;
        /// <summary>
        /// Handlers run on a thread-pool task, not on the caller's thread, and receive the previous
        /// information, or null when none was held before.
        /// </summary>
        public event EventHandler<LocalMachineInformation> LocalMachineInformationChanged;

        public LocalMachineInformationManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, 
            ISerializationManager serializer, string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                // Null, empty and whitespace-only folder paths are all rejected here.
                throw new ArgumentNullException(nameof(folderPath));
            }
            _logger = logHelperFactory.CreateLoggerHelper(nameof(LocalMachineInformationManager));
            _mappingHelper = mappingHelper;
            _serializer = serializer;
            _folderPath = folderPath;
        }

        public void Load()
        {
            try
            {
                if (File.Exists(GetFilePath()))
                {
                    var dataContract = _serializer.DeserializeFromXml<LocalMachineInformationV1>(GetFilePath());
                    var localMachineInformation = _mappingHelper.Map<LocalMachineInformationV1, LocalMachineInformation>(dataContract);

                    lock (_lock)
                    {
                        _localMachineInformation = localMachineInformation;
                    }
                }
            }
            catch (Exception e)
            {
                // A missing file skips loading silently and a failed read is only logged; in both
                // cases the in-memory copy keeps its prior value and the save below still runs.
                _logger.TraceError(e, "An error occurred while loading local machine information");
            }

            // Always rewrites the file with the current machine name, so a name that differs from
            // the one just read from the file raises the change event.
            TrySave(new LocalMachineInformation
            {
                Name = Environment.MachineName
            });
        }

        private void TrySave(LocalMachineInformation localMachineInformation)
        {
            try
            {
                var dataContract = _mappingHelper.Map<LocalMachineInformation, LocalMachineInformationV1>(localMachineInformation);
                // The file is written before the in-memory copy changes; if serialization throws,
                // neither the state nor any event is updated.
                _serializer.SerializeToXml(dataContract, GetFilePath());

                lock (_lock)
                {
                    var newLocalMachineInformation = localMachineInformation.DeepClone();

                    // With no prior copy, for instance on the first Load or after a failed read,
                    // the event fires with null rather than old data.
                    if (_localMachineInformation == null)
                    {
                        Task.Run(() =>
                        {
                            LocalMachineInformationChanged?.Invoke(this, null);
                        });
                    }
                    else if (!_localMachineInformation.Name.Equals(newLocalMachineInformation.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Raise the event

                        var clonedOldLocalMachineInformation = _localMachineInformation.DeepClone();

                        // The name comparison ignores case, so a change in letter case alone
                        // raises no event but still replaces the stored copy. The old data is
                        // cloned under the lock and cloned again inside the task, so handlers get
                        // their own copy.
                        Task.Run(() =>
                        {
                            LocalMachineInformationChanged?.Invoke(this, clonedOldLocalMachineInformation.DeepClone());
                        });
                    }

                    _localMachineInformation = newLocalMachineInformation;
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "An error occurred while setting local machine information");
            }
        }

        private string GetFilePath()
        {
            return Path.Combine(_folderPath, _fileName ?? "");
        }
    }
}
