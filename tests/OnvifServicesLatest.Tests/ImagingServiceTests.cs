/*
 * Asks the imaging service for the settings of video source video0 over the default SOAP 1.2
 * binding. The four numbers of the Imaging line in DeviceFixture's description, 50, 45, 55 and 30,
 * come back as brightness, colour saturation, contrast and sharpness, and BrightnessSpecified must
 * be set for the brightness to count.
 */
using System.ServiceModel;
using OnvifDevice;
using OnvifServicesLatest.Imaging;
using Xunit;

namespace OnvifServicesLatest.Tests
{
    public class ImagingServiceTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture fixture;
        public ImagingServiceTests(DeviceFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void GetImagingSettings_gives_the_settings_of_the_video_source()
        {
            var factory = new ChannelFactory<ImagingPort>(DeviceFixture.Binding(), fixture.Address(DeviceStandIn.ImagingPath));
            var imaging = factory.CreateChannel();
            var settings = imaging.GetImagingSettings(new GetImagingSettingsRequest(new GetImagingSettings { VideoSourceToken = "video0" }))
                .GetImagingSettingsResponse.ImagingSettings;
            factory.Close();
            Assert.True(settings.BrightnessSpecified);
            Assert.Equal(50f, settings.Brightness);
            Assert.Equal(45f, settings.ColorSaturation);
            Assert.Equal(55f, settings.Contrast);
            Assert.Equal(30f, settings.Sharpness);
        }
    }
}
