/*
 * Exercises UpdaterServiceParameters against its real parameters file, with every test starting
 * from no file. The tests cover saving and reloading, where the proxy password must not reach the
 * file as given. They also cover the defaults when no file exists, the upgrade of a version 1
 * file, and a file whose serializer version is 9. Each test reads results through a second
 * instance or the raw XML, never through the instance that wrote them.
 */
using System;
using System.IO;
using System.Xml.Linq;
using TelroTo.Business.Model.Helpers;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using Xunit;

namespace TelroTo.Business.Model.Tests
{
    /// <summary>
    /// The parameters live in the service's ProgramData folder; the tests keep a file they find
    /// there and put it back.
    /// </summary>
    [Collection("ProgramData")]
    public class UpdaterServiceParametersTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance for each test, so the path is read and the existing file
        /// kept once per test.
        /// </summary>
        private readonly string _path = UpdaterServiceParameters.GetParametersFilePath();
        private readonly string _saved;

        public UpdaterServiceParametersTests()
        {
            MapperSetup.Ensure();
            // The folder must exist before the file can be written; CreateDirectory does nothing
            // when it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            // Null records that there was no file, which Dispose takes as delete rather than
            // restore.
            _saved = File.Exists(_path) ? File.ReadAllText(_path) : null;
            File.Delete(_path);
        }

        public void Dispose()
        {
            if (_saved != null)
                File.WriteAllText(_path, _saved);
            else
                File.Delete(_path);
        }

        private static UpdaterServiceParameters Create()
        {
            var factory = new LogHelperFactory();
            // Each call builds a fresh serializer, so a second instance reads only what the file
            // holds.
            var serializer = new UpdaterServiceParametersSerializer(factory, new MappingHelper(), new XmlManager(), new SerializationManager());
            return new UpdaterServiceParameters(factory, serializer);
        }

        [Fact]
        public void Parameters_saved_to_the_file_load_back_with_the_proxy_password_protected()
        {
            var parameters = Create();
            parameters.Load();
            parameters.SaveMasterGus(new MasterGus { Address = "main.lantedor.example" });
            parameters.SaveIsLocalMachineOnly(true);
            parameters.SaveWebProxy(new WebProxy { Address = "http://proxy:3128", UserCredentials = new UserCredentials { Username = "u", Password = "secret" } });

            var file = XDocument.Load(_path).Root;
            Assert.Equal("2", file.Element("SerializerVersion").Value);
            // The password must not appear anywhere in the written XML.
            Assert.DoesNotContain("secret", file.ToString());

            var loaded = Create();
            loaded.Load();

            // The address is stored upper-cased.
            Assert.Equal("MAIN.LANTEDOR.EXAMPLE", loaded.MasterGus.Address);
            Assert.True(loaded.IsLocalMachineOnly);
            // WebProxy keeps the protected form; only GetDecryptedWebProxy returns the password as
            // it was given.
            Assert.Equal("secret", loaded.GetDecryptedWebProxy().UserCredentials.Password);
            Assert.NotEqual("secret", loaded.WebProxy.UserCredentials.Password);
        }

        [Fact]
        public void Without_a_file_the_defaults_apply_and_the_policy_is_stored_when_first_asked()
        {
            var parameters = Create();
            parameters.Load();

            // 1440 minutes, one day, is the default retry delay.
            Assert.Equal(1440, parameters.RetrySelfUpdateDelayMinutes);
            Assert.False(string.IsNullOrEmpty(parameters.DownloadSettings.DownloadPath));
            Assert.Null(parameters.MasterGus);
            // Asking for the collection policy stores the default Limited, so a file exists
            // afterwards even though nothing was saved.
            Assert.Equal(CollectionPolicy.Limited, parameters.GetCollectionPolicy());
            Assert.True(File.Exists(_path));
        }

        [Fact]
        public void A_version_1_file_is_upgraded_on_load()
        {
            File.WriteAllText(_path,
                "<UpdaterServiceParameters>" +
                "<IsBackgroundCheckDisabled>true</IsBackgroundCheckDisabled>" +
                "<MasterGus><Identifier>OLD-MAIN</Identifier></MasterGus>" +
                "<PeerConfigurations><PeerConfiguration><Identifier>peer1</Identifier></PeerConfiguration></PeerConfigurations>" +
                "</UpdaterServiceParameters>");

            var parameters = Create();
            parameters.Load();

            Assert.True(parameters.IsBackgroundCheckDisabled);
            Assert.True(parameters.EnableCertificateGeneration);
            // The version 1 Identifier of the master becomes its Address; peers are upper-cased,
            // certificate generation turns on and enrollment starts at None.
            Assert.Equal("OLD-MAIN", parameters.MasterGus.Address);
            Assert.Equal("PEER1", Assert.Single(parameters.PeerConfigurations).Identifier);
            Assert.Equal(SlaveEnrollmentState.None, parameters.EnrollmentState);
        }

        [Fact]
        public void A_damaged_file_loads_the_defaults()
        {
            // A file whose serializer version is 9 yields the defaults: the retry delay is back at
            // 1440 and no proxy is set.
            File.WriteAllText(_path, "<UpdaterServiceParameters><SerializerVersion>9</SerializerVersion></UpdaterServiceParameters>");

            var parameters = Create();
            parameters.Load();

            Assert.Equal(1440, parameters.RetrySelfUpdateDelayMinutes);
            Assert.Null(parameters.WebProxy);
        }
    }
}
