/*
 * Loads a version 1 master parameters file and checks what Load does with it: the values are read,
 * the enrolled machines are copied into a backup that SlaveBackupManager answers from, and saving
 * writes the file back at serializer version 2. A second test takes InternetCheckerSetting from no
 * file, through its defaults, to a saved and reloaded timeout. Both tests work on real ProgramData
 * files, so the class sits in the shared ProgramData collection.
 */
using System.IO;
using System.Linq;
using TelroTo.Business.Model.Helpers;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using Xunit;

namespace TelroTo.Business.Model.Tests
{
    [Collection("ProgramData")]
    public class MasterGusParametersTests
    {
        /// <summary>
        /// Version 1 form: there is no SerializerVersion element, there is one server and one
        /// workstation, and the workstation id is in lower case.
        /// </summary>
        private const string MasterV1 =
            "<MasterGusParameters>" +
            "<IsMaster>true</IsMaster>" +
            "<SecurityCenterDirectory>main-directory</SecurityCenterDirectory>" +
            "<Servers><SlaveConfiguration><Identifier>sv-01</Identifier><UniqueIdentifier>ID-SV</UniqueIdentifier></SlaveConfiguration></Servers>" +
            "<Workstations><SlaveConfiguration><Identifier>ws-01</Identifier><UniqueIdentifier>id-ws</UniqueIdentifier><Address>10.0.0.5</Address></SlaveConfiguration></Workstations>" +
            "</MasterGusParameters>";

        /// <summary>
        /// The backup sits beside the parameters file in the updater service's ProgramData folder
        /// and gets its own ProgramDataFile scope.
        /// </summary>
        private static string BackupPath => Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "EnrolledMachinesBackup.xml");

        [Fact]
        public void A_version_1_master_file_backs_up_its_enrolled_machines_once()
        {
            using (new ProgramDataFile(MasterGusParameters.GetParametersFilePath()))
            using (new ProgramDataFile(BackupPath))
            {
                MapperSetup.Ensure();
                File.WriteAllText(MasterGusParameters.GetParametersFilePath(), MasterV1);
                var factory = new LogHelperFactory();
                var backup = new SlaveBackupManager(factory, new MappingHelper(), new SerializationManager());
                // The serializer holds the same SlaveBackupManager that the assertions query, so
                // the backup made during Load is visible through backup.
                var serializer = new MasterGusParametersSerializer(new MappingHelper(), new SerializationManager(), new XmlManager(), backup, factory);
                var parameters = new MasterGusParameters(serializer);

                parameters.Load();

                Assert.True(parameters.IsMaster);
                Assert.Equal("main-directory", parameters.SecurityCenterDirectory);
                // MaxRequestForwards is absent from the file, so the 2 does not come from it.
                Assert.Equal(2, parameters.MaxRequestForwards);
                // Workstations of the backup may enroll again without approval; servers may not.
                Assert.True(backup.IsWorkstationPreviouslyEnrolled("ID-WS"));
                Assert.False(backup.IsWorkstationPreviouslyEnrolled("ID-SV"));
                Assert.Equal("10.0.0.5", backup.GetSlaveBackupList().Workstations.Single().Address);

                // Saving writes version 2.
                Assert.True(parameters.SaveUseMainAsProxy(true));
                // A fresh instance on the same serializer reads the file again, so the checks
                // below see only what was written.
                var reloaded = new MasterGusParameters(serializer);
                reloaded.Load();

                Assert.True(reloaded.UseMainAsProxy);
                Assert.Equal("main-directory", reloaded.SecurityCenterDirectory);
                Assert.Contains("<SerializerVersion>2</SerializerVersion>", File.ReadAllText(MasterGusParameters.GetParametersFilePath()));
            }
        }

        [Fact]
        public void Internet_check_settings_take_the_defaults_then_round_trip()
        {
            using (new ProgramDataFile(InternetCheckerSetting.GetFilePath()))
            {
                MapperSetup.Ensure();
                var setting = new InternetCheckerSetting(new InternetCheckerSettingSerializer(new MappingHelper(), new SerializationManager()));
                Assert.False(setting.DoesFileExist());

                // Defaults are set in memory only; Save writes them together with the 3 second
                // timeout, and the new instance reads both back.
                setting.SetDefaultValues();
                setting.Timeout = System.TimeSpan.FromSeconds(3);
                setting.Save();
                var loaded = new InternetCheckerSetting(new InternetCheckerSettingSerializer(new MappingHelper(), new SerializationManager()));
                loaded.Load();

                Assert.Equal(GlobalConstants.GetInternetCheckerUrls(), loaded.Urls);
                Assert.Equal(System.TimeSpan.FromSeconds(3), loaded.Timeout);
            }
        }
    }
}
