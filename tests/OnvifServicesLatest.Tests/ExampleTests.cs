/*
 * Runs the client example's Main against the shared device with console output captured in a
 * StringWriter, and restores Console.Out in finally even if Main throws. It then expects exit code
 * 0 and a line for each service, where the stream line joins RtspPort 8554 from the description
 * with the profile token.
 */
using System;
using System.IO;
using OnvifDevice;
using Xunit;

namespace OnvifServicesLatest.Tests
{
    public class ExampleTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture fixture;
        public ExampleTests(DeviceFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void Example_prints_the_answers_of_each_service()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            int code;
            try { code = OnvifClientExample.Program.Main(new[] { fixture.Device.DeviceServiceAddress }); }
            finally { Console.SetOut(console); }
            string text = output.ToString();
            Assert.Equal(0, code);
            Assert.Contains("Device: Northwind NW-Dome 200", text);
            Assert.Contains("Profile main (MainStream): H264 1920x1080, stream rtsp://127.0.0.1:8554/main", text);
            Assert.Contains("Imaging video0: brightness 50", text);
            Assert.Contains("2 event(s)", text);
        }
    }
}
