using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Text;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// What the secure driver does through the unit's web setup (HTTPS, the unit's user and password): its
    /// configuration as "key=value" lines, the protocols it serves, and the certificates and key of OPIN over TLS.
    /// The page paths are the tree's own (see the README).
    /// </summary>
    public static partial class VertxSetupAccessor
    {
        private const string ConfigPage = "cgi-bin/Config.cgi";

        /// <summary>The public key of the certificate each unit's web setup presented and the driver's validation accepted.</summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> s_acceptedKeys = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

        /// <summary>The unit's supplemental configuration text (it holds a "Version=a.b.c.d" line).</summary>
        public static string getSupplementalConfiguration(string ip, string password)
            => Encoding.ASCII.GetString(Request(ip, password, "cgi-bin/SupplementalConfiguration.cgi", null, null));

        /// <summary>The unit's web configuration; None when the unit does not answer. A refused password throws.</summary>
        public static FSharpOption<FSharpMap<string, string>> tryGetElbetoConfig(RemoteCertificateValidationCallback validation, string ip, string password)
        {
            try
            {
                var lines = Encoding.ASCII.GetString(Request(ip, password, ConfigPage, null, validation))
                    .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                return FSharpOption<FSharpMap<string, string>>.Some(lines.Where(line => line.Contains('='))
                    .Select(line => line.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim())
                    .toMap());
            }
            catch (WebException exception) when (exception.Response == null)
            {
                return FSharpOption<FSharpMap<string, string>>.None;
            }
        }

        /// <summary>Writes the settings of the new configuration that differ from the existing one.</summary>
        public static void setConfig(FSharpMap<string, string> existingConfig, RemoteCertificateValidationCallback validation, string ip, string password, FSharpMap<string, string> newConfig)
        {
            var changed = newConfig.Where(setting => !existingConfig.ContainsKey(setting.Key) || existingConfig[setting.Key] != setting.Value)
                .Select(setting => Uri.EscapeDataString(setting.Key) + "=" + Uri.EscapeDataString(setting.Value));
            Request(ip, password, ConfigPage, Encoding.ASCII.GetBytes(string.Join("&", changed)), validation);
        }

        /// <summary>Turns telnet, FTP and SSH on or off.</summary>
        public static void toggleUnsafeProtocols(FSharpMap<string, string> existingConfig, string ip, string password, bool enable, RemoteCertificateValidationCallback validation)
        {
            var config = existingConfig.toDictionary();
            foreach (var protocol in new[] { "Telnet", "FTP", "SSH" })
                config[protocol] = enable ? "yes" : "no";
            setConfig(existingConfig, validation, ip, password, config.toMap());
        }

        /// <summary>Asks the unit to add the interfaces it finds and that are not configured yet.</summary>
        public static void addUnconfigured(string ip, string password, RemoteCertificateValidationCallback validation)
            => Request(ip, password, "cgi-bin/AddUnconfigured.cgi", new byte[0], validation);

        public static void uploadServerCertificate(string ip, string password, byte[] certificate)
            => Request(ip, password, "cgi-bin/OpinTls.cgi?file=server.crt", certificate, null);

        public static void uploadServerKey(string ip, string password, byte[] key)
            => Request(ip, password, "cgi-bin/OpinTls.cgi?file=server.key", key, null);

        public static void uploadClientCertificate(string ip, string password, byte[] certificate)
            => Request(ip, password, "cgi-bin/OpinTls.cgi?file=client.crt", certificate, null);

        /// <summary>Has the unit join its uploaded certificate and key into the PEM its TLS channel presents.</summary>
        public static void recreatePEM(string ip, string password)
            => Request(ip, password, "cgi-bin/OpinTls.cgi?action=pem", new byte[0], null);

        public static void enableOpinTLS(string ip, string password)
            => Request(ip, password, "cgi-bin/OpinTls.cgi?action=enable", new byte[0], null);

        public static Dictionary<string, string> toDictionary(this FSharpMap<string, string> map)
            => map.ToDictionary(setting => setting.Key, setting => setting.Value);

        public static FSharpMap<string, string> toMap(this IDictionary<string, string> settings)
            => new FSharpMap<string, string>(settings.Select(setting => Tuple.Create(setting.Key, setting.Value)));

        /// <summary>GET (no body) or POST of a page of the unit's web setup over HTTPS; the answer's bytes. A call without a
        /// validation of its own accepts a trusted certificate or the one the driver's validation last accepted for that unit.</summary>
        private static byte[] Request(string ip, string password, string page, byte[] body, RemoteCertificateValidationCallback validation)
        {
            var request = (HttpWebRequest)WebRequest.Create($"https://{ip}/{page}");
            request.Credentials = new NetworkCredential("root", password);
            request.ServerCertificateValidationCallback = validation == null
                ? (RemoteCertificateValidationCallback)((sender, certificate, chain, errors) => errors == SslPolicyErrors.None
                    || s_acceptedKeys.TryGetValue(ip, out var key) && key == certificate?.GetPublicKeyString())
                : (sender, certificate, chain, errors) => validation(sender, certificate, chain, errors)
                    && (s_acceptedKeys[ip] = certificate.GetPublicKeyString()) != null;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/octet-stream";
                request.ContentLength = body.Length;
                using (var content = request.GetRequestStream())
                    content.Write(body, 0, body.Length);
            }
            using (var response = request.GetResponse())
            using (var answer = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(answer);
                return answer.ToArray();
            }
        }
    }
}
