// Stand-in for an ONVIF device on the network: a plain SOAP server (device, media, imaging and event
// services) that answers GetDeviceInformation, GetCapabilities, GetProfiles, GetStreamUri, GetImagingSettings,
// CreatePullPointSubscription and PullMessages from its DeviceDescription. Any other request gets a SOAP fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace OnvifDevice
{
    public class DeviceStandIn : IDisposable
    {
        public const string DevicePath = "onvif/device_service", MediaPath = "onvif/media_service",
            ImagingPath = "onvif/imaging_service", EventPath = "onvif/event_service", SubscriptionPath = "onvif/subscription/";

        static readonly XNamespace Soap12 = "http://www.w3.org/2003/05/soap-envelope", Soap11 = "http://schemas.xmlsoap.org/soap/envelope/",
            Wsa = "http://www.w3.org/2005/08/addressing", Tds = "http://www.onvif.org/ver10/device/wsdl", Trt = "http://www.onvif.org/ver10/media/wsdl",
            Timg = "http://www.onvif.org/ver20/imaging/wsdl", Tev = "http://www.onvif.org/ver10/events/wsdl", Wsnt = "http://docs.oasis-open.org/wsn/b-2",
            Tt = "http://www.onvif.org/ver10/schema", Ter = "http://www.onvif.org/ver10/error";

        readonly DeviceDescription device;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<int, Subscription> subscriptions = new Dictionary<int, Subscription>();
        int lastSubscription;

        class Subscription { public DateTime TerminationTime; public int Delivered; }

        /// <param name="prefix">Address to listen on, e.g. http://127.0.0.1:8080/ (must end with '/').</param>
        public DeviceStandIn(DeviceDescription device, string prefix)
        {
            this.device = device;
            Prefix = prefix;
            listener.Prefixes.Add(prefix);
        }

        public string Prefix { get; }
        public string DeviceServiceAddress => Prefix + DevicePath;

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "ONVIF device stand-in" }.Start();
        }

        public void Dispose() => listener.Close();

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>
        /// This stub never checks credentials and reads no WS-Security header or HTTP
        /// authentication, while an ONVIF device refuses most of these operations, such as
        /// GetProfiles or GetStreamUri, to a client that sends none.
        /// </summary>
        void Answer(HttpListenerContext context)
        {
            XNamespace env = Soap12;
            int status = 200;
            XElement reply;
            XElement[] headers = new XElement[0];
            try
            {
                var request = XDocument.Load(context.Request.InputStream);
                env = request.Root.Name.Namespace;
                var body = request.Root.Element(env + "Body").Elements().First();
                var messageId = request.Root.Element(env + "Header")?.Element(Wsa + "MessageID");
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                string host = context.Request.Url.Host, baseAddress = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/";
                // The action comes in the WS-Addressing header, the SOAP 1.2 content type or the SOAP 1.1 SOAPAction header.
                string requested = (string)request.Root.Element(env + "Header")?.Element(Wsa + "Action")
                    ?? ContentTypeAction(context.Request.ContentType) ?? context.Request.Headers["SOAPAction"]?.Trim('"');
                string op = body.Name.LocalName;
                if (!string.IsNullOrEmpty(requested) && !requested.EndsWith("/" + op) && !requested.EndsWith("/" + op + "Request"))
                    throw new SoapFault("ActionNotSupported", "Action " + requested + " does not name " + op + ".");
                reply = Dispatch(path, body, host, baseAddress, out string action);
                if (messageId != null)
                    headers = new[] { new XElement(Wsa + "Action", new XAttribute(env + "mustUnderstand", env == Soap12 ? "true" : "1"), action),
                                      new XElement(Wsa + "RelatesTo", messageId.Value) };
            }
            catch (SoapFault fault)
            {
                status = 500;
                reply = env == Soap12
                    // The prefixes of the codes are declared on the Fault itself: Mono's client reads the fault apart
                    // from the envelope and would not see declarations made there.
                    ? new XElement(env + "Fault", new XAttribute(XNamespace.Xmlns + "env", env), new XAttribute(XNamespace.Xmlns + "ter", Ter),
                        new XElement(env + "Code", new XElement(env + "Value", "env:Sender"),
                            new XElement(env + "Subcode", new XElement(env + "Value", "ter:" + fault.Subcode))),
                        new XElement(env + "Reason", new XElement(env + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), fault.Message)))
                    : new XElement(env + "Fault", new XElement("faultcode", "env:Client"), new XElement("faultstring", fault.Message));
            }
            catch (Exception e) when (e is XmlException || e is InvalidOperationException || e is NullReferenceException)
            {
                status = 400;
                reply = null;
            }
            var response = context.Response;
            response.StatusCode = status;
            if (reply != null)
            {
                var envelope = new XElement(env + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "env", env), new XAttribute(XNamespace.Xmlns + "tt", Tt),
                    new XAttribute(XNamespace.Xmlns + "ter", Ter), new XAttribute(XNamespace.Xmlns + "wsa", Wsa),
                    new XAttribute(XNamespace.Xmlns + "tns1", "http://www.onvif.org/ver10/topics"),
                    new XElement(env + "Header", headers), new XElement(env + "Body", reply));
                var bytes = new UTF8Encoding(false).GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                response.ContentType = (env == Soap12 ? "application/soap+xml" : "text/xml") + "; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        XElement Dispatch(string path, XElement body, string host, string baseAddress, out string action)
        {
            string op = body.Name.LocalName;
            action = body.Name.NamespaceName + "/" + op + "Response";
            if (path == DevicePath && body.Name.Namespace == Tds)
            {
                if (op == "GetDeviceInformation")
                    return new XElement(Tds + "GetDeviceInformationResponse",
                        new XElement(Tds + "Manufacturer", device.Manufacturer), new XElement(Tds + "Model", device.Model),
                        new XElement(Tds + "FirmwareVersion", device.FirmwareVersion), new XElement(Tds + "SerialNumber", device.SerialNumber),
                        new XElement(Tds + "HardwareId", device.HardwareId));
                if (op == "GetCapabilities")
                    return new XElement(Tds + "GetCapabilitiesResponse", Capabilities(body, baseAddress));
            }
            if (path == MediaPath && body.Name.Namespace == Trt)
            {
                if (op == "GetProfiles")
                    return new XElement(Trt + "GetProfilesResponse", device.Profiles.Select(Profile));
                if (op == "GetProfile")
                    return new XElement(Trt + "GetProfileResponse", Profile(FindProfile((string)body.Element(Trt + "ProfileToken"))).WithName(Trt + "Profile"));
                if (op == "GetStreamUri")
                {
                    var profile = FindProfile((string)body.Element(Trt + "ProfileToken"));
                    string protocol = (string)body.Element(Trt + "StreamSetup")?.Element(Tt + "Transport")?.Element(Tt + "Protocol") ?? "RTSP";
                    string uri = "rtsp://" + host + ":" + device.RtspPort.ToString(CultureInfo.InvariantCulture) + "/" + profile.Token
                        + (protocol == "RTSP" ? "" : "?transport=" + protocol.ToLowerInvariant());
                    return new XElement(Trt + "GetStreamUriResponse", new XElement(Trt + "MediaUri",
                        new XElement(Tt + "Uri", uri), new XElement(Tt + "InvalidAfterConnect", "false"),
                        new XElement(Tt + "InvalidAfterReboot", "false"), new XElement(Tt + "Timeout", "PT0S")));
                }
            }
            if (path == ImagingPath && body.Name.Namespace == Timg && op == "GetImagingSettings")
            {
                string token = (string)body.Element(Timg + "VideoSourceToken");
                var imaging = device.Imaging.FirstOrDefault(i => i.VideoSourceToken == token)
                    ?? throw new SoapFault("NoSource", "No video source with token '" + token + "'.");
                return new XElement(Timg + "GetImagingSettingsResponse", new XElement(Timg + "ImagingSettings",
                    new XElement(Tt + "Brightness", X(imaging.Brightness)), new XElement(Tt + "ColorSaturation", X(imaging.ColorSaturation)),
                    new XElement(Tt + "Contrast", X(imaging.Contrast)), new XElement(Tt + "Sharpness", X(imaging.Sharpness))));
            }
            if (path == EventPath && body.Name.Namespace == Tev && op == "CreatePullPointSubscription")
            {
                string initial = (string)body.Element(Tev + "InitialTerminationTime");
                var now = DateTime.UtcNow;
                var subscription = new Subscription { TerminationTime = now + (string.IsNullOrEmpty(initial) ? TimeSpan.FromMinutes(1) : XmlConvert.ToTimeSpan(initial)) };
                int id;
                lock (subscriptions) { id = ++lastSubscription; subscriptions[id] = subscription; }
                action = Tev.NamespaceName + "/EventPortType/CreatePullPointSubscriptionResponse";
                return new XElement(Tev + "CreatePullPointSubscriptionResponse",
                    new XElement(Tev + "SubscriptionReference", new XElement(Wsa + "Address", baseAddress + SubscriptionPath + id.ToString(CultureInfo.InvariantCulture))),
                    new XElement(Wsnt + "CurrentTime", now), new XElement(Wsnt + "TerminationTime", subscription.TerminationTime));
            }
            // Pull-point subscriptions here answer only PullMessages, so Renew and Unsubscribe
            // sent to a subscription address fall through to the ActionNotSupported fault, while
            // an ONVIF device answers both.
            if (path.StartsWith(SubscriptionPath) && body.Name.Namespace == Tev && op == "PullMessages")
            {
                Subscription subscription;
                lock (subscriptions)
                    if (!int.TryParse(path.Substring(SubscriptionPath.Length), out int id) || !subscriptions.TryGetValue(id, out subscription)
                        || subscription.TerminationTime < DateTime.UtcNow)
                        throw new SoapFault("InvalidArgVal", "No subscription at " + path + ".");
                // The Timeout of PullMessages is ignored and a missing MessageLimit means no
                // limit. The reply is immediate, with no messages once all are delivered, while an
                // ONVIF device holds the request until an event arrives or the timeout passes.
                int limit = (int?)body.Element(Tev + "MessageLimit") ?? int.MaxValue;
                List<EventDescription> events;
                lock (subscription)
                {
                    events = device.Events.Skip(subscription.Delivered).Take(limit).ToList();
                    subscription.Delivered += events.Count;
                }
                var now = DateTime.UtcNow;
                action = Tev.NamespaceName + "/PullPointSubscription/PullMessagesResponse";
                return new XElement(Tev + "PullMessagesResponse",
                    new XElement(Tev + "CurrentTime", now), new XElement(Tev + "TerminationTime", subscription.TerminationTime),
                    events.Select(e => new XElement(Wsnt + "NotificationMessage",
                        new XElement(Wsnt + "Topic", new XAttribute("Dialect", "http://www.onvif.org/ver10/tev/topicExpression/ConcreteSet"), e.Topic),
                        new XElement(Wsnt + "Message", new XElement(Tt + "Message",
                            new XAttribute("UtcTime", now), new XAttribute("PropertyOperation", "Changed"),
                            new XElement(Tt + "Data", new XElement(Tt + "SimpleItem", new XAttribute("Name", e.ItemName), new XAttribute("Value", e.ItemValue))))))));
            }
            throw new SoapFault("ActionNotSupported", "The device does not answer " + body.Name + " at /" + path + ".");
        }

        static string ContentTypeAction(string contentType)
        {
            var match = System.Text.RegularExpressions.Regex.Match(contentType ?? "", "action=\"?([^\";]*)");
            return match.Success ? match.Groups[1].Value : null;
        }

        XElement Capabilities(XElement body, string baseAddress)
        {
            var asked = body.Elements(Tds + "Category").Select(c => c.Value).ToList();
            bool All(string category) => asked.Count == 0 || asked.Contains("All") || asked.Contains(category);
            var capabilities = new XElement(Tds + "Capabilities");
            if (All("Device")) capabilities.Add(new XElement(Tt + "Device", new XElement(Tt + "XAddr", baseAddress + DevicePath)));
            if (All("Events")) capabilities.Add(new XElement(Tt + "Events", new XElement(Tt + "XAddr", baseAddress + EventPath)));
            if (All("Imaging")) capabilities.Add(new XElement(Tt + "Imaging", new XElement(Tt + "XAddr", baseAddress + ImagingPath)));
            if (All("Media")) capabilities.Add(new XElement(Tt + "Media", new XElement(Tt + "XAddr", baseAddress + MediaPath)));
            if (!capabilities.HasElements) throw new SoapFault("NoSuchService", "The device has no " + string.Join(", ", asked) + " service.");
            return capabilities;
        }

        XElement Profile(ProfileDescription p) =>
            new XElement(Trt + "Profiles", new XAttribute("token", p.Token), new XAttribute("fixed", "true"),
                new XElement(Tt + "Name", p.Name),
                new XElement(Tt + "VideoSourceConfiguration", new XAttribute("token", "vsc_" + p.VideoSourceToken),
                    new XElement(Tt + "Name", p.VideoSourceToken),
                    new XElement(Tt + "UseCount", device.Profiles.Count(o => o.VideoSourceToken == p.VideoSourceToken)),
                    new XElement(Tt + "SourceToken", p.VideoSourceToken)),
                new XElement(Tt + "VideoEncoderConfiguration", new XAttribute("token", "vec_" + p.Token),
                    new XElement(Tt + "Name", p.Name), new XElement(Tt + "UseCount", 1), new XElement(Tt + "Encoding", p.Encoding),
                    new XElement(Tt + "Resolution", new XElement(Tt + "Width", p.Width), new XElement(Tt + "Height", p.Height))));

        ProfileDescription FindProfile(string token) =>
            device.Profiles.FirstOrDefault(p => p.Token == token) ?? throw new SoapFault("NoProfile", "No profile with token '" + token + "'.");

        static string X(float value) => XmlConvert.ToString(value);
    }

    static class XElementExtensions
    {
        public static XElement WithName(this XElement element, XName name) { element.Name = name; return element; }
    }

    public class SoapFault : Exception
    {
        public SoapFault(string subcode, string message) : base(message) { Subcode = subcode; }
        public string Subcode { get; }
    }
}
