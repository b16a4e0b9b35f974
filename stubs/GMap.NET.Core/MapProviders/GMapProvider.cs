// Stand-in for GMap.NET.MapProviders.GMapProvider: a map tile provider, known by its id.
using System;
using System.Collections.Generic;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract GMapProvider[] Overlays { get; }

        public abstract PureProjection Projection { get; }

        public abstract PureImage GetTileImage(GPoint pos, int zoom);

        /// <summary>Headers added to each tile request; none by default.</summary>
        protected virtual Dictionary<string, string> GetAdditionalWebRequestHeaders()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>Time allowed to each tile request, in milliseconds.</summary>
        public static int TimeoutMs { get; set; } = 5 * 1000;

        /// <summary>How many times a failed tile request is tried again.</summary>
        public static int MaxRetryCount { get; set; } = 1;

        /// <summary>The proxy that turns tile bytes into images (set by <see cref="GMap.NET.WindowsPresentation.GMapImageProxy.Enable"/>).</summary>
        public static GMap.NET.WindowsPresentation.GMapImageProxy TileImageProxy { get; set; }

        protected GMapProvider()
        {
        }

        /// <summary>A provider of that id, added to <see cref="GMapProviders.List"/> when it is to be registered.</summary>
        protected GMapProvider(bool register, Guid id)
        {
            if (register)
            {
                lock (GMapProviders.List)
                {
                    GMapProviders.List.Add(this);
                }
            }
        }

        /// <summary>Checks the certificate of the tile server; null leaves the check to the system.</summary>
        protected System.Net.Security.RemoteCertificateValidationCallback ServerCertificateValidationCallback { get; set; }

        /// <summary>The tile image at that address, read with an HTTP GET; throws WebException when the server fails.</summary>
        protected PureImage GetTileImageUsingHttp(string url)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Timeout = TimeoutMs;
            request.ReadWriteTimeout = TimeoutMs * 6;
            if (ServerCertificateValidationCallback != null)
            {
                request.ServerCertificateValidationCallback = ServerCertificateValidationCallback;
            }
            foreach (var header in GetAdditionalWebRequestHeaders())
            {
                request.Headers[header.Key] = header.Value;
            }
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var data = new System.IO.MemoryStream())
            {
                stream.CopyTo(data);
                return data.Length == 0 ? null : GMap.NET.WindowsPresentation.GMapImageProxy.Instance.FromArray(data.ToArray());
            }
        }
    }
}
