/*
 * Calls the device service of the shared DeviceStandIn through the generated DeviceClient and
 * checks the answers against the description DeviceFixture parses. Each test opens its own client
 * over the default SOAP 1.2 binding and closes it before it asserts.
 */
using System;
using OnvifDevice;
using OnvifServicesLatest.Device;
using Xunit;

namespace OnvifServicesLatest.Tests
{
    public class DeviceServiceTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture fixture;
        public DeviceServiceTests(DeviceFixture fixture) { this.fixture = fixture; }

        DeviceClient Client() => new DeviceClient(DeviceFixture.Binding(), fixture.Address(DeviceStandIn.DevicePath));

        [Fact]
        public void GetDeviceInformation_returns_what_the_device_reports()
        {
            var client = Client();
            var info = client.GetDeviceInformation(new GetDeviceInformationRequest(new GetDeviceInformation())).GetDeviceInformationResponse;
            client.Close();
            Assert.Equal("Northwind", info.Manufacturer);
            Assert.Equal("NW-Dome 200", info.Model);
            Assert.Equal("2.4.1", info.FirmwareVersion);
            Assert.Equal("NW200-000117", info.SerialNumber);
            Assert.Equal("1.0", info.HardwareId);
        }

        [Fact]
        public void GetCapabilities_gives_the_service_addresses()
        {
            var client = Client();
            var all = client.GetCapabilities(new GetCapabilitiesRequest(new GetCapabilities { Category = new[] { CapabilityCategory.All } }))
                .GetCapabilitiesResponse.Capabilities;
            var media = client.GetCapabilities(new GetCapabilitiesRequest(new GetCapabilities { Category = new[] { CapabilityCategory.Media } }))
                .GetCapabilitiesResponse.Capabilities;
            client.Close();
            // Each XAddr is the fixture prefix plus the path constant of the DeviceStandIn, so the
            // addresses a client learns lead back to the same device.
            Assert.Equal(fixture.Device.Prefix + DeviceStandIn.DevicePath, all.Device.XAddr);
            Assert.Equal(fixture.Device.Prefix + DeviceStandIn.MediaPath, all.Media.XAddr);
            Assert.Equal(fixture.Device.Prefix + DeviceStandIn.ImagingPath, all.Imaging.XAddr);
            Assert.Equal(fixture.Device.Prefix + DeviceStandIn.EventPath, all.Events.XAddr);
            Assert.Equal(all.Media.XAddr, media.Media.XAddr);
            Assert.Null(media.Device);
        }

        [Fact]
        public void Begin_and_End_give_the_same_answer_asynchronously()
        {
            var client = Client();
            // The callback and the state are null; the test instead waits up to 20 seconds on
            // AsyncWaitHandle, and then EndGetDeviceInformation collects the response.
            var result = client.BeginGetDeviceInformation(new GetDeviceInformationRequest(new GetDeviceInformation()), null, null);
            Assert.True(result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(20)));
            var info = client.EndGetDeviceInformation(result).GetDeviceInformationResponse;
            client.Close();
            Assert.Equal("NW-Dome 200", info.Model);
        }
    }
}
