/*
 * Builds a fresh DirectoryData on each call for the service tests. It holds a logon user, an
 * encoder that owns the Lobby and Dock cameras, and a stream for Lobby. It also holds two decoders
 * whose analog monitors are tied to cameras through ConnectedEntity and to their decoder through
 * Unit. The Guid fields stay the same for the whole test run, so every test can find the same
 * entities by them even though each test gets a new directory.
 */
using System;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;

namespace APIBridge.Metro.Tests
{
    /// <summary>A small Security Center directory given to the SDK stand-in: one encoder with two cameras, a decoder (.40) with three monitors and a preferred one (.30) whose monitor shows the same camera as one of them.</summary>
    public static class TestDirectory
    {
        /// <summary>
        /// NewGuid runs once per process, so the values differ between runs; tests always compare
        /// against these fields and never against literal ids.
        /// </summary>
        public static readonly Guid Lobby = Guid.NewGuid(), Dock = Guid.NewGuid();
        public static readonly Guid Shown = Guid.NewGuid(), Renamed = Guid.NewGuid(), Free = Guid.NewGuid();
        public static readonly Guid Decoder = Guid.NewGuid(), PreferredDecoder = Guid.NewGuid(), Twin = Guid.NewGuid();

        public static DirectoryData Create()
        {
            var directory = new DirectoryData();
            directory.Users.Add(new DirectoryUser { Name = "op", Password = "pw" });
            // The encoder is given no Guid here, so the cameras below take theirs from the entity
            // that Add returns.
            var encoder = directory.Add(new VideoUnit { Name = "Encoder", IPAddress = "127.0.0.1", Manufacturer = "Northwind" });
            directory.Add(new VideoUnit { Guid = Decoder, Name = "Decoder", IPAddress = "127.0.0.40", MacAddress = "00-11-22-33-44-40" });
            directory.Add(new Camera { Guid = Lobby, Name = "Lobby Cam", Unit = encoder.Guid, IPAddress = "127.0.0.1", Model = "Dome", Resolution = "1920x1080", FrameRate = "30", BitRate = 4000 });
            directory.Add(new Camera { Guid = Dock, Name = "Dock Cam", Unit = encoder.Guid, IPAddress = "127.0.0.1", Model = "Bullet", Resolution = "1280x720" });
            directory.Add(new VideoStream { CameraGuid = Lobby, Name = "Lobby stream", Resolution = "1920x1080", FrameRate = 30 });
            // Shown is connected to Lobby and its name also holds "Lobby Cam". Renamed is
            // connected to Dock, but its name holds no camera. Free has no ConnectedEntity at all.
            directory.Add(new AnalogMonitor { Guid = Shown, Name = "VD - Lobby Cam - WF101-5001", Unit = Decoder, ConnectedEntity = Lobby, UdpPort = 5001 });
            directory.Add(new AnalogMonitor { Guid = Renamed, Name = "WF102 - Analog monitor - 2", Unit = Decoder, ConnectedEntity = Dock, UdpPort = 5002 });
            directory.Add(new AnalogMonitor { Guid = Free, Name = "WF103 - Analog monitor - 3", Unit = Decoder, UdpPort = 5003 });
            directory.Add(new VideoUnit { Guid = PreferredDecoder, Name = "Decoder 30", IPAddress = "127.0.0.30", MacAddress = "00-11-22-33-44-30" });
            // Twin shows the same camera as Shown but sits on the .30 unit, so it is not one of
            // the .40 decoder's three monitors.
            directory.Add(new AnalogMonitor { Guid = Twin, Name = "VD - Lobby Cam - WF201-6001", Unit = PreferredDecoder, ConnectedEntity = Lobby, UdpPort = 6001 });
            return directory;
        }
    }
}
