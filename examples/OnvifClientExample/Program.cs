// Example host of the ONVIF client proxies (049 OnvifServicesLatest): asks a device for its information,
// capabilities, media profiles and stream URIs, the imaging settings of each video source, and pulls events.
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using OnvifServicesLatest;
using OnvifServicesLatest.Device;
using OnvifServicesLatest.Event;
using OnvifServicesLatest.Imaging;
using OnvifServicesLatest.Media;

namespace OnvifClientExample
{
    /// <summary>
    /// Asks the device service first. The XAddr addresses it reports are then used to reach the
    /// media, imaging and event services. Imaging depends on media having run, since it reads the
    /// video source tokens the media step collects.
    /// </summary>
    public static class Program
    {
        /// <summary>Usage: OnvifClientExample.exe &lt;device service address, e.g. http://127.0.0.1:8080/onvif/device_service&gt;</summary>
        public static int Main(string[] args)
        {
            // Exactly one absolute URI is required; anything else gets the usage text and exit
            // code 2.
            if (args.Length != 1 || !Uri.TryCreate(args[0], UriKind.Absolute, out _))
            {
                Console.Error.WriteLine("usage: OnvifClientExample.exe <device service address, e.g. http://127.0.0.1:8080/onvif/device_service>");
                return 2;
            }
            // ONVIF services speak SOAP 1.2 over HTTP; the event services also want WS-Addressing headers.
            Binding binding = Soap12(MessageVersion.Soap12), eventBinding = Soap12(MessageVersion.Soap12WSAddressing10);
            // Only CommunicationException and TimeoutException are caught below; any other
            // exception leaves Main unhandled.
            try
            {
                var device = new DeviceClient(binding, new EndpointAddress(args[0]));
                var info = device.GetDeviceInformation(new GetDeviceInformationRequest(new GetDeviceInformation())).GetDeviceInformationResponse;
                Console.WriteLine($"Device: {info.Manufacturer} {info.Model}, firmware {info.FirmwareVersion}, serial {info.SerialNumber}, hardware {info.HardwareId}");
                // Category All asks for every capability group. A service the device lacks comes
                // back null, which is why Media, Imaging and Events are checked before use.
                var capabilities = device.GetCapabilities(new GetCapabilitiesRequest(new GetCapabilities { Category = new[] { CapabilityCategory.All } }))
                    .GetCapabilitiesResponse.Capabilities;
                // The device channel is closed once its two calls are done, because the later
                // services are reached at their own addresses.
                device.Close();
                Console.WriteLine($"Services: media {capabilities.Media?.XAddr}, imaging {capabilities.Imaging?.XAddr}, events {capabilities.Events?.XAddr}");

                // Collects each video source token once, since several profiles can share a
                // source. It stays empty when there is no media service, so the imaging loop then
                // makes no calls.
                var sources = new System.Collections.Generic.List<string>();
                if (capabilities.Media != null)
                {
                    var media = new MediaClient(binding, new EndpointAddress(capabilities.Media.XAddr));
                    // A null Profiles array is treated as empty.
                    foreach (var profile in media.GetProfiles(new GetProfilesRequest()).Profiles ?? new Profile[0])
                    {
                        var encoder = profile.VideoEncoderConfiguration;
                        // Each profile's stream URI is requested for RTP unicast over RTSP.
                        var setup = new StreamSetup { Stream = StreamType.RTPUnicast, Transport = new Transport { Protocol = TransportProtocol.RTSP } };
                        var uri = media.GetStreamUri(new GetStreamUriRequest(new GetStreamUri { StreamSetup = setup, ProfileToken = profile.token }))
                            .GetStreamUriResponse.MediaUri;
                        Console.WriteLine($"Profile {profile.token} ({profile.Name}): {encoder?.Encoding} {encoder?.Resolution?.Width}x{encoder?.Resolution?.Height}, stream {uri.Uri}");
                        if (profile.VideoSourceConfiguration != null && !sources.Contains(profile.VideoSourceConfiguration.SourceToken))
                            sources.Add(profile.VideoSourceConfiguration.SourceToken);
                    }
                    media.Close();
                }

                if (capabilities.Imaging != null)
                {
                    // Imaging is reached through a ChannelFactory on the same SOAP 1.2 binding
                    // rather than a generated client.
                    var factory = new ChannelFactory<ImagingPort>(binding, new EndpointAddress(capabilities.Imaging.XAddr));
                    var imaging = factory.CreateChannel();
                    foreach (var source in sources)
                    {
                        var s = imaging.GetImagingSettings(new GetImagingSettingsRequest(new GetImagingSettings { VideoSourceToken = source }))
                            .GetImagingSettingsResponse.ImagingSettings;
                        Console.WriteLine($"Imaging {source}: brightness {s.Brightness}, color saturation {s.ColorSaturation}, contrast {s.Contrast}, sharpness {s.Sharpness}");
                    }
                    factory.Close();
                }

                if (capabilities.Events != null)
                {
                    var events = new ChannelFactory<EventPortType>(eventBinding, new EndpointAddress(capabilities.Events.XAddr));
                    // "PT1M" is an ISO 8601 duration, so the subscription is asked to live for one
                    // minute.
                    var created = events.CreateChannel().CreatePullPointSubscription(
                        new CreatePullPointSubscriptionRequest(new CreatePullPointSubscription { InitialTerminationTime = "PT1M" })).CreatePullPointSubscriptionResponse;
                    // The event factory can be closed at once, because the subscription lives on
                    // at the address returned in SubscriptionReference.
                    events.Close();
                    string address = created.SubscriptionReference.Address.Value;
                    Console.WriteLine($"Pull point {address}, until {created.TerminationTime:u}");
                    // Pulls go to the subscription's own address, not to the event service's
                    // XAddr.
                    var pull = new ChannelFactory<PullPointSubscription>(eventBinding, new EndpointAddress(address));
                    // A single pull waits up to "PT5S" (five seconds) for at most 100 messages; a
                    // null result is treated as no events.
                    var messages = pull.CreateChannel().PullMessages(new PullMessagesRequest(new PullMessages { Timeout = "PT5S", MessageLimit = 100 }))
                        .PullMessagesResponse.NotificationMessage ?? new NotificationMessageHolderType[0];
                    pull.Close();
                    foreach (var message in messages)
                        Console.WriteLine($"Event {message.Topic?.Value}: {message.Message?.Any?.OuterXml}");
                    Console.WriteLine($"{messages.Length} event(s)");
                }
                return 0;
            }
            catch (CommunicationException e)
            {
                // This covers SOAP faults, since FaultException derives from
                // CommunicationException, as well as transport failures.
                Console.Error.WriteLine("The device did not answer as expected: " + e.Message);
                return 1;
            }
            catch (TimeoutException e)
            {
                // TimeoutException does not derive from CommunicationException, so it needs its
                // own catch.
                Console.Error.WriteLine("The device did not answer in time: " + e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Builds UTF-8 text encoding over plain HTTP transport. The MessageVersion alone decides
        /// whether WS-Addressing headers are added.
        /// </summary>
        static Binding Soap12(MessageVersion version) =>
            new CustomBinding(new TextMessageEncodingBindingElement(version, Encoding.UTF8), new HttpTransportBindingElement());
    }
}
