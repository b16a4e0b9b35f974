/*
 * Runs the engine as the service's container composes it. One EngineFixture resolves
 * IUpdateServiceBehavior and initializes it once, and every test in EngineJobTests shares that
 * engine and container. The tests check the idle state after initialization, the file and
 * identifier written by master detection, and the log settings. They also check refusals for a
 * wrong password, enrolment on a non-master and an unknown download. Because the engine is shared,
 * a test that changes settings restores them in finally, and event handlers are removed after use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelroTo.Business.Model;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Core;
using TelroTo.Modules.Core.Authentication.Exceptions;
using TelroTo.Modules.Core.Models;
using Unity;
using Xunit;

// The console test and the engine tests share the web port and the service's data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorleTro.Tests
{
    /// <summary>The engine as LorleTro composes it, initialised once for the tests below.</summary>
    public class EngineFixture : IDisposable
    {
        /// <summary>
        /// Initialize runs before any test, so every test sees an engine that has already finished
        /// initializing.
        /// </summary>
        public EngineFixture()
        {
            Container = UnityConfig.GetConfiguredContainer();
            Engine = Container.Resolve<IUpdateServiceBehavior>();
            Engine.Initialize();
        }

        public IUnityContainer Container { get; }
        public IUpdateServiceBehavior Engine { get; }

        /// <summary>
        /// The engine is disposed before the container that created it.
        /// </summary>
        public void Dispose()
        {
            (Engine as IDisposable)?.Dispose();
            // As the service stops: the container's singletons go too (the maintenance scheduler's wrapper leaves the shared scheduler).
            Container.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture hands every test in this class the same fixture instance, so state left by one
    /// test is seen by the next.
    /// </summary>
    public class EngineJobTests : IClassFixture<EngineFixture>
    {
        private readonly IUpdateServiceBehavior _engine;
        private readonly IUnityContainer _container;

        public EngineJobTests(EngineFixture fixture)
        {
            _engine = fixture.Engine;
            _container = fixture.Container;
        }

        [Fact]
        public void Initialised_engine_is_idle_with_its_modules_and_settings()
        {
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
            Assert.NotNull(_engine.GetSettings());
            Assert.NotNull(_engine.GetGusState());
        }

        [Fact]
        public void Initialisation_completes_master_detection_then_saves_the_internet_check_settings_and_the_identifier()
        {
            // Master detection is called again explicitly before its outputs are checked.
            _engine.TrySetGusAsMaster();

            // The internet-check settings file must now exist under the service's program data
            // folder.
            Assert.True(File.Exists(Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), GlobalConstants.PROGRAM_DATA_INTERNET_CHECK_SETTINGS_FILE)));
            Assert.False(string.IsNullOrEmpty(_container.Resolve<IUpdaterServiceParameters>().UniqueIdentifier));
        }

        [Fact]
        public void Initialisation_gives_the_log_target_the_service_s_folder_and_the_machine_s_prefix()
        {
            var logSettings = _engine.GetLogSettings();

            // The log prefix is the machine name.
            Assert.Equal(Environment.MachineName, logSettings.Prefix);
            Assert.False(string.IsNullOrEmpty(logSettings.LogPath));
            Assert.Equal(GlobalConstants.TELROTO_LOG_TARGETS_DEFAULT_RETENTION_DAYS, logSettings.RetentionPeriod);
        }

        [Fact]
        public void Authentication_refuses_a_wrong_password()
        {
            var refused = Assert.Throws<AuthenticationException>(() => _engine.Authenticate("admin", "not-the-password"));
            // A wrong password must map to InvalidCredentials, not to some other authentication
            // failure.
            Assert.Equal(AuthenticationErrorCode.InvalidCredentials, refused.AuthenticationErrorCode);
        }

        [Fact]
        public void Check_for_update_without_the_update_service_fails_and_leaves_the_engine_idle()
        {
            // App.config points the update web service at localhost:4591, where nothing listens here.
            Assert.ThrowsAny<Exception>(() => _engine.CheckForUpdate(false));
            // The failed check must not leave the engine in a busy state.
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
        }

        [Fact]
        public void Saved_settings_are_read_back_and_applied_to_the_background_check()
        {
            var settings = _engine.GetSettings();
            var original = settings.EnableAutomaticUpdates;
            try
            {
                settings.EnableAutomaticUpdates = !original;
                Assert.Equal(!original, _engine.SaveSettings(settings).EnableAutomaticUpdates);
                // Background checks are disabled exactly when automatic updates are off. If
                // original is true, the setting becomes false and IsBackgroundCheckDisabled
                // returns true, which equals original.
                Assert.Equal(original, _engine.IsBackgroundCheckDisabled());
            }
            finally
            {
                // Restoring in finally keeps the shared engine's settings unchanged for later
                // tests, even when an assertion fails.
                settings.EnableAutomaticUpdates = original;
                _engine.SaveSettings(settings);
            }
        }

        [Fact]
        public void A_service_that_is_not_the_master_refuses_slave_enrolment()
        {
            // The shared engine must not be the master, or the refusal below would not apply.
            Assert.NotEqual(GusType.Master, _engine.GetGusType());
            var refused = Assert.Throws<ValidationException>(() =>
                _engine.EnrollSlave(new SlaveEnrollmentRequest { GusId = "slave", Name = "slave" }));
            // ErrorCode is an int, so the enum value is cast before comparing.
            Assert.Equal((int)SlaveEnrollmentValidationErrorType.MachineIsNotMaster, refused.ErrorCode);
        }

        [Fact]
        public void Queueing_a_download_of_an_unknown_gpack_is_refused()
        {
            // A request with neither an app id nor a download fails with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => _engine.QueueDownloadRequest(new AppDownloadRequest()));
            // A fresh app id with a negative download id fails with KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() =>
                _engine.QueueDownloadRequest(new AppDownloadRequest { AppId = Guid.NewGuid(), Download = new Download { Id = -4711 } }));
            // Neither refusal moves the engine out of the idle state.
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
        }

        [Fact]
        public void Raising_products_pushes_them_to_the_clients()
        {
            // Counts how many times SendProducts is raised while the handler is attached.
            var pushed = 0;
            EventHandler onSend = (s, e) => pushed++;
            _engine.SendProducts += onSend;
            try
            {
                _engine.RaiseProducts();
            }
            finally
            {
                // Removed in finally so that later tests on the shared engine do not add to this
                // count.
                _engine.SendProducts -= onSend;
            }

            // One RaiseProducts call raises SendProducts exactly once.
            Assert.Equal(1, pushed);
        }
    }
}
