/*
 * Checks how the unit's data model reads its text answers. The tests cover an error result turned
 * into its description, and an alarm line whose time is used only when it is marked UTC. They also
 * cover an input status whose bits raise a forced-door event, and an output setting that survives
 * its XML form and a clone. Each test builds its own objects. The input test starts event
 * processing on its LegacyUnit's extension, hands the status to the input, then reads the events
 * the unit collected.
 */
using System;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Tests
{
    /// <summary>
    /// 023's unit answers, event lines and descriptors, read as the drivers read them.
    /// </summary>
    public class ResponseTests
    {
        [Fact]
        public void AnErrorCodeOfTheUnitIsDescribedByItsOwnDescription()
        {
            // A clock read the unit answers with -100 (memory allocation error).
            var response = new SystemTimeResponse("1019;0;-100;0;0;0;0;0;0;");
            // The answer is semicolon-separated and its third field holds the unit's result. A
            // negative result makes the response invalid, and Error holds the code's description
            // with no prefix.
            Assert.False(response.IsValid);
            Assert.Equal("Memory allocation error", response.Error);

            // The extension method puts a fixed prefix before the description of a known code.
            Assert.Equal("VERTX COMMAND RETURNED ERROR: Memory allocation error", (-100).GetVertxErrorCodeDescription());
            // A code with no description falls back to its number after the same prefix.
            Assert.Equal("VERTX COMMAND RETURNED ERROR: 12345", 12345.GetVertxErrorCodeDescription());
        }

        [Fact]
        public void AnEventWhoseTimeIsNotUtcTakesTheTimeItWasReceived()
        {
            // The secure driver hands on its alarms with no drift estimate.
            var before = DateTime.UtcNow;
            // The time field is marked EST, not UTC, and no drift is given. MessageTime must fall
            // between the two UtcNow reads around the call, which is the time the line was
            // received.
            var message = EventLogMessage.Build(new Alarm("000042;7;20;7;24;220;12:30:00 EST 03/15/2024;00:06:8E:01:02:03;", TimeSpan.Zero), new IReader[0]);
            Assert.True(message.IsValid);
            Assert.InRange(message.MessageTime, before, DateTime.UtcNow);

            // When the time field is marked UTC, its timestamp becomes MessageTime as-is, with
            // DateTimeKind.Utc.
            var utc = EventLogMessage.Build(new Alarm("000043;7;20;7;24;220;12:30:00 UTC 03/15/2024;00:06:8E:01:02:03;", TimeSpan.Zero), new IReader[0]);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 30, 0, DateTimeKind.Utc), utc.MessageTime);
        }

        [Fact]
        public void AnInputStatusWithTheDoorForcedBitSetRaisesTheDoorForcedOpenEvent()
        {
            using (var unit = new LegacyUnit())
            using (var input = new VertXInputExtension(unit.Extension, new InputDescriptor("", 0, BoardType.V100, 3, -1, 4)))
            {
                unit.Extension.StartProcessingEvents();
                // The descriptor's masks give the status bits for the input's state and for a
                // forced door. OR-ing them and writing the result in hex makes a status with both
                // bits set.
                var descriptor = (InputDescriptor)input.Descriptor;
                // The unit's answer to a status query of the interface while connected: the door open and forced.
                input.ProcessInputStatus(new InputStatusResponse((descriptor.StateBitMask | descriptor.DoorForcedBitMask).ToString("X"), (int)EDeviceState.Online), DateTime.UtcNow);

                // Assert.Single requires exactly one DoorForcedOpenFromInput event, so raising it
                // twice would fail the test.
                var forced = Assert.Single(unit.Events.Events.OfType<ExtensionEvent.DoorForcedOpenFromInput>());
                Assert.Equal(descriptor.UniqueID, forced.DeviceUniqueId);
            }
        }

        [Fact]
        public void AnOutputKeepsItsNormallyOpenSettingWhenSavedAndCopied()
        {
            var output = new OutputDescriptor { NormallyOpen = false };

            // The first check sends the setting through XmlData into a new descriptor, and the
            // second through Clone. False is set explicitly, so each path must carry it over.
            Assert.False(new OutputDescriptor { XmlData = output.XmlData }.NormallyOpen);
            Assert.False(((OutputDescriptor)output.Clone()).NormallyOpen);
        }
    }
}
