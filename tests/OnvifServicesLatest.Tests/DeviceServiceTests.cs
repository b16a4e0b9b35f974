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
    }
}
