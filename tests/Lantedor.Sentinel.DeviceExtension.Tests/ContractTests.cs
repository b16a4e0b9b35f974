using System;
using System.Collections.Generic;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.AccessControl.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Xunit;

namespace Lantedor.Sentinel.DeviceExtension.Tests
{
    public class ContractTests
    {
        private class Credential : ICredential
        {
            public string DebugString => "c";
            public Lantedor.Synergis.Common.Enumerations.CredentialType CredentialType => Lantedor.Synergis.Common.Enumerations.CredentialType.Card;
            public object Clone() => new Credential();
        }

        [Theory]
        [InlineData(AccessPointDeniedEventSubType.Antipassback, true, false)]
        [InlineData(AccessPointDeniedEventSubType.MaximumAreaOccupancy, false, true)]
        [InlineData(AccessPointDeniedEventSubType.Credential, false, false)]
        public void Offline_access_decision_tells_antipassback_and_occupancy_denials(AccessPointDeniedEventSubType reason, bool apb, bool occupancy)
        {
            var entry = new OfflineLogEntry.AccessDecision(DateTime.UtcNow, new AccessDecision.Denied(reason),
                new ICredential[] { new Credential(), new Credential() }, "reader", "unit");

            Assert.Equal(apb, entry.AntipassbackDeny);
            Assert.Equal(occupancy, entry.MaxOccupancyDeny);
            Assert.NotNull(entry.Credential2);
            Assert.Null(entry.EscortCredential1);
        }

        [Fact]
        public void Granted_offline_decision_is_no_denial()
        {
            var entry = new OfflineLogEntry.AccessDecision(DateTime.UtcNow, new AccessDecision.Granted(AccessPointGrantedEventSubType.Other),
                new List<ICredential>(), "reader", "unit");

            Assert.False(entry.AntipassbackDeny);
            Assert.Null(entry.Credential);
        }

        [Fact]
        public void Input_extension_raises_its_conditions_as_events_of_its_input()
        {
            var port = new CollectingPort();
            var input = new Lantedor.AccessControl.Interfaces.Devices.InputExtensionBase(port, new Input(), "ext");
            var when = new DateTime(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc);

            input.RaiseDoorForcedOpen(when);
            input.RaiseInputStateChanged(Lantedor.Synergis.Common.Enumerations.InputState.Active, when);

            var forced = Assert.IsType<ExtensionEvent.DoorForcedOpenFromInput>(port.Events[0]);
            Assert.Equal("in-1", forced.DeviceUniqueId);
            var state = Assert.IsType<ExtensionEvent.InputStateUpdate>(port.Events[1]);
            Assert.Equal(Lantedor.Synergis.Common.Enumerations.InputState.Active, state.State);
        }

        private class Input : IInput
        {
            public string UniqueID => "in-1";
            public bool CanDetectForceDoor => true;
            public bool CanDetectDoorOpenTooLong => false;
        }
    }
}
