using System;
using TelroTo.Common;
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
        public EngineFixture()
        {
            Container = UnityConfig.GetConfiguredContainer();
            Engine = Container.Resolve<IUpdateServiceBehavior>();
            Engine.Initialize();
        }

        public IUnityContainer Container { get; }
        public IUpdateServiceBehavior Engine { get; }

        public void Dispose()
        {
            (Engine as IDisposable)?.Dispose();
        }
    }

    public class EngineJobTests : IClassFixture<EngineFixture>
    {
        private readonly IUpdateServiceBehavior _engine;

        public EngineJobTests(EngineFixture fixture)
        {
            _engine = fixture.Engine;
        }

        [Fact]
        public void Initialised_engine_is_idle_with_its_modules_and_settings()
        {
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
            Assert.NotNull(_engine.GetSettings());
            Assert.NotNull(_engine.GetGusState());
        }

        [Fact]
        public void Authentication_refuses_a_wrong_password()
        {
            var refused = Assert.Throws<AuthenticationException>(() => _engine.Authenticate("admin", "not-the-password"));
            Assert.Equal(AuthenticationErrorCode.InvalidCredentials, refused.AuthenticationErrorCode);
        }

        [Fact]
        public void Check_for_update_without_the_update_service_fails_and_leaves_the_engine_idle()
        {
            // App.config points the update web service at localhost:4591, where nothing listens here.
            Assert.ThrowsAny<Exception>(() => _engine.CheckForUpdate(false));
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
        }
    }
}
