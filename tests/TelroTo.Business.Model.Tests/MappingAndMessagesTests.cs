/*
 * Checks the AutoMapper profiles and the JSON form of master messages. A GusConfiguration is
 * mapped to the master's configuration, sent as a SetConfigurationMessage and read back through
 * Newtonsoft.Json as the separate received type, so the test passes only if both types agree on
 * the JSON shape. The other tests map update kinds and server addresses into business types, and
 * service state into the per-hub types.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Newtonsoft.Json;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using Xunit;
using Master = TelroTo.Business.Model.SignalR.Master;
using Received = TelroTo.Business.Model.MasterMessages;

namespace TelroTo.Business.Model.Tests
{
    public class MappingAndMessagesTests
    {
        /// <summary>
        /// xunit builds a new instance for each test, so the mapper is ensured before every test in
        /// this class.
        /// </summary>
        public MappingAndMessagesTests()
        {
            MapperSetup.Ensure();
        }

        [Fact]
        public void A_configuration_sent_by_the_main_server_is_read_by_the_secondary()
        {
            var configuration = new GusConfiguration
            {
                ForceDisableBackgroundCheck = true,
                DownloadSettings = new DownloadSettings { DownloadPath = @"D:\Gus" },
                LogSettings = new LogSettings { LogPath = @"D:\Logs", RetentionPeriod = 30 },
                PeerConfiguration = new List<PeerConfiguration> { new PeerConfiguration { Identifier = "peer.lantedor.example" } }
            };
            var masterConfiguration = Mapper.Map<GusConfiguration, Master.MasterConfiguration>(configuration);
            // The collection policy is mapped on its own and set after the configuration map, so
            // the message carries Anonymous.
            masterConfiguration.CollectionPolicy = Mapper.Map<CollectionPolicy, Master.CollectionPolicy>(CollectionPolicy.Anonymous);
            var sent = new Master.SetConfigurationMessage(masterConfiguration);

            var received = JsonConvert.DeserializeObject<Received.SetConfigurationMessage>(JsonConvert.SerializeObject(sent));

            Assert.Equal(GlobalConstants.MASTER_SET_CONFIGURATION_MESSAGE_ID, received.Id);
            Assert.Equal(sent.RequestId, received.RequestId);
            // ForceDisableBackgroundCheck on the sending side arrives as DisableAutoUpdate on the
            // receiving side.
            Assert.True(received.MasterConfiguration.DisableAutoUpdate);
            Assert.False(received.MasterConfiguration.DisableWebInterfaceExternally);
            Assert.Equal(@"D:\Logs", received.MasterConfiguration.LogConfiguration.Path);
            Assert.Equal(30, received.MasterConfiguration.LogConfiguration.RetentionDays);
            // The peer identifier becomes a proxy address, in upper case.
            Assert.Equal("PEER.LANTEDOR.EXAMPLE", Assert.Single(received.MasterConfiguration.Proxies).Address);
            Assert.Equal(CollectionPolicy.Anonymous, received.MasterConfiguration.CollectionPolicy);
        }

        [Fact]
        public void Business_profile_maps_update_kinds_and_server_addresses()
        {
            Assert.Equal(GpackItemType.ServerPlugin, Mapper.Map<UpdateType, GpackItemType>(UpdateType.Plugin));
            Assert.Equal(GpackItemType.LorleTro, Mapper.Map<UpdateType, GpackItemType>(UpdateType.LorleTro));
            // None has no item type; ThrowsAny accepts an exception of any derived type, so the
            // test pins no particular one.
            Assert.ThrowsAny<Exception>(() => Mapper.Map<UpdateType, GpackItemType>(UpdateType.None));

            var peer = Mapper.Map<ServerAddress, PeerConfiguration>(new ServerAddress { Address = "main.lantedor.example", Type = ServerAddressTypes.HostName });
            Assert.Equal("MAIN.LANTEDOR.EXAMPLE", peer.Identifier);
        }

        [Fact]
        public void Hub_profile_gives_each_hub_its_own_state_shape()
        {
            var state = new GusState { UpdateState = UpdateServiceState.Installing, Version = new Version(5, 11, 2) };

            var legacy = Mapper.Map<GusState, SignalR.Legacy.GusState>(state);
            var web = Mapper.Map<GusState, SignalR.Web.GusState>(state);

            Assert.Equal(SignalR.Legacy.UpdateServiceState.Installing, legacy.State);
            Assert.Equal(4, legacy.ApiVersion);
            Assert.Equal("5.11.2", web.Version);
            // An unset Version maps to null, not to an empty string.
            Assert.Null(Mapper.Map<GusState, SignalR.Web.GusState>(new GusState()).Version);
        }
    }
}
