/*
 * Starts one DeviceStandIn per test class on a loopback port, found by binding port 0 and
 * releasing it. The device's description has two profiles on video0, one imaging entry and two
 * event topics, written in the line format DeviceDescription.Parse reads. Tests build clients from
 * Binding, which gives SOAP 1.2 over HTTP with UTF-8 text unless a MessageVersion is passed, and
 * from Address, which appends a service path to the device prefix.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using OnvifDevice;

namespace OnvifServicesLatest.Tests
{
    /// <summary>The device stand-in on a free port of 127.0.0.1, and the SOAP 1.2 binding ONVIF clients use.</summary>
    public sealed class DeviceFixture : IDisposable
    {
        public DeviceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Device = new DeviceStandIn(DeviceDescription.Parse(new[]
            {
                "Manufacturer = Northwind", "Model = NW-Dome 200", "FirmwareVersion = 2.4.1", "SerialNumber = NW200-000117", "HardwareId = 1.0",
                "RtspPort = 8554",
                "Profile = main, MainStream, video0, H264, 1920x1080",
                "Profile = sub, SubStream, video0, JPEG, 640x360",
                "Imaging = video0, 50, 45, 55, 30",
                "Event = tns1:VideoSource/MotionAlarm, State, true",
                "Event = tns1:Device/Trigger/DigitalInput, LogicalState, false",
            }), "http://127.0.0.1:" + port + "/");
            // Started in the constructor, so every test in the class shares the one running device
            // until Dispose.
            Device.Start();
        }

        public DeviceStandIn Device { get; }

        public static Binding Binding(MessageVersion version = null) =>
            new CustomBinding(new TextMessageEncodingBindingElement(version ?? MessageVersion.Soap12, Encoding.UTF8), new HttpTransportBindingElement());

        public EndpointAddress Address(string path) => new EndpointAddress(Device.Prefix + path);

        public void Dispose() => Device.Dispose();
    }
}
