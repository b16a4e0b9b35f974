/*
 * Turns KML and KMZ files, from disk or a URL, into map layers and symbols, handing each result to
 * subscribers through events and keeping nothing else per object. A public parse method opens the
 * source and passes it to a private ParseAsync that branches on the extension. KMZ archives are
 * unpacked: images are cached by lowercased path, and KML entries are parsed in turn. KML text is
 * loaded into a SharpKml tree, and network links are followed by downloading their targets and
 * parsing them again. Otherwise ParseLayers builds new layers from documents, folders and loose
 * placemarks, or UpdateLayers refills an existing layer. The parsed file, the image cache and the
 * current link data are fields shared by all these steps and by the style lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Windows.Controls;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;

namespace Lantedor.Platform.Maps.Kml
{
    using Geometry = SharpKml.Dom.Geometry;
    /// <summary>
    /// Instances are stateful: File, the image cache and the link fields are reused between calls,
    /// so one instance should run one parse at a time.
    /// </summary>
    public sealed class KmlFileParser
    {
        public KmlFileParser()
        {
        }

        /// <summary>
        /// Raised once per new layer, before any of that layer's objects are raised.
        /// </summary>
        public event EventHandler<MapLayerCreatedInfoEventArgs> LayerCreated;

        public event EventHandler<MapObjectCreatedInfoEventArgs<MapSymbol>> SymbolCreated;

        public event EventHandler<MapObjectCreatedInfoEventArgs<MapLine>> LineCreated;

        public event EventHandler<MapObjectCreatedInfoEventArgs<MapPolygon>> PolygonCreated;

        /// <summary>
        /// Raised only when the file-path parse finishes without an exception.
        /// </summary>
        public event EventHandler<EventArgs> AllLayersCreated;    

        /// <summary>
        /// The parsed KML tree; StyleResolver looks up shared styles in it, so it must hold the
        /// current document while placemarks are created.
        /// </summary>
        private KmlFile File { get; set; }

        private string Filename { get; set; }

        /// <summary>
        /// Image bytes from KMZ archives, keyed by the lowercased entry path such as
        /// "files/icon.png"; icon hrefs and description img tags are looked up here.
        /// </summary>
        private readonly Dictionary<string, byte[]> m_kmzImage = new Dictionary<string, byte[]>();

        /// <summary>
        /// Href of the last non-KMZ network link followed; stamped as Url on new layers and hashed
        /// with folder names into FolderId.
        /// </summary>
        private string m_kmlLink = "";

        private int m_refreshTime;

        private bool m_isRefreshable;

        /// <summary>
        /// Matched against Path.GetExtension in upper case, so only these five extensions are
        /// cached.
        /// </summary>
        private static readonly List<string> ImageExtensions = new List<string>
        {
            ".JPG", ".JPE", ".BMP", ".GIF", ".PNG"
        };


        /// <summary>
        /// Limit in megabytes on the total size of KML entries in one archive; zero or a negative
        /// value turns the check off.
        /// </summary>
        public double MaximumKmlFileSize;

        private const string KmzExt = ".kmz";
        private const string KmlExt = ".kml";
        private const string ImgSrc = @"img src=";
        private const string ImgSrcEmbedded = "img src='data:image/{0};base64,{1}'";
        /// <summary>
        /// Number of trailing characters of an image filename used as its data URI type, e.g.
        /// "png".
        /// </summary>
        private const int ExtLength = 3;

        /// <summary>
        /// Returns true when parsing ends without an exception, even if no layers were produced;
        /// the size-limit exception goes to the caller, and any other exception shows an error box
        /// and returns false.
        /// </summary>
        public async Task<bool> ParseAsync(string filePath)
        {
            try
            {
                Filename = filePath;
                // Clearing the tree and image cache first keeps styles and images from a previous
                // file out of this parse.
                File = null;
                m_kmzImage.Clear();
                using (FileStream stream = new FileStream(Filename, FileMode.Open, FileAccess.Read))
                {
                    await ParseAsync(Filename, stream);
                }

                // Raised only after the whole tree, including followed network links, has been
                // processed.
                AllLayersCreated?.Invoke(this, new EventArgs());
                return true;
            }
            catch (KmzFileSizeExceedLimitException)
            {
                throw;
            }
            catch (Exception e)
            {
                EmoMessageBox.Show(string.Format(TLanguage.GetString(12246), filePath), e.Message,
                    TLanguage.GetString(19), EmoMessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Downloads the KML at the address as text and parses it in memory; when kmlLayer is
        /// given, that existing layer is refilled instead of new layers being created.
        /// </summary>
        public async Task ParseKmlAsync(string filePath, XmlMapLayerConfiguration kmlLayer = null)
        {
            try
            {
                System.Net.WebClient client = new System.Net.WebClient();

                string stream = await client.DownloadStringTaskAsync(filePath);

                // The extension of filePath, not the content, decides later whether this text is
                // read as KML or KMZ.
                using (var memStream = new MemoryStream())
                {
                    var writer = new StreamWriter(memStream);
                    await writer.WriteAsync(stream);
                    await writer.FlushAsync();
                    // Rewinding after the writer has flushed lets the parser read from the first
                    // byte.
                    memStream.Position = 0;
                    await ParseAsync(filePath, memStream, kmlLayer);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the whole stream from its start as text and parses it into a KmlFile; disposing
        /// the reader also closes the stream passed in.
        /// </summary>
        private KmlFile ParseForLegacyFile(Stream memStream)
        {
            memStream.Position = 0;
            string result;
            using (StreamReader reader = new StreamReader(memStream))
            {
                result = reader.ReadToEnd();
            }
            Parser parser = new Parser();
            parser.ParseString(result, false);
            return KmlFile.Create(parser.Root, true);
        }

        /// <summary>
        /// Parses one named stream, which is either a KMZ archive or KML text; the extension of the
        /// filename picks the branch and an empty extension counts as KML.
        /// </summary>
        private async Task ParseAsync(string filename, Stream stream, XmlMapLayerConfiguration kmlLayer = null)
        {
            string ext = Path.GetExtension(filename);
            if (ext != null && ext.Equals(KmzExt, StringComparison.OrdinalIgnoreCase))
            {
                // Counts only the KML and KMZ entries of this archive; a nested KMZ starts its own
                // total in its own call. Example: a limit of 2 allows 2 × 1024 × 1024 = 2,097,152
                // bytes.
                double totalFilesSize = 0;
                KmzFile kmzFile = KmzFile.Open(stream);
                // The images are stored before the documents whose placemarks look them up.
                foreach (string path in kmzFile.Files.OrderBy(p => p.EndsWith(KmlExt, StringComparison.OrdinalIgnoreCase) || p.EndsWith(KmzExt, StringComparison.OrdinalIgnoreCase)))
                {
                    ext = Path.GetExtension(path);
                    if (ext != null && (ext.Equals(KmzExt, StringComparison.OrdinalIgnoreCase) || ext.Equals(KmlExt, StringComparison.OrdinalIgnoreCase)))
                    {
                        using (MemoryStream memStream = new MemoryStream(kmzFile.ReadFile(path)))
                        {
                            if (MaximumKmlFileSize > 0)
                            {
                                totalFilesSize += memStream.Length;
                                if (totalFilesSize >
                                    MaximumKmlFileSize * 1024 * 1024)
                                {
                                    throw new KmzFileSizeExceedLimitException(
                                        string.Format("Exceeded file size limit of {0} mb", MaximumKmlFileSize));
                                }
                            }
                            // A null layer configuration means entries inside an archive always
                            // create new layers.
                            await ParseAsync(path, memStream, null);
                        }
                    }
                    else
                        ParseImageArchive(kmzFile, path);
                }
            }
            else if (ext != null)
            {
                // File is replaced here, so styles resolved while this document's layers are built
                // come from this document.
                File = ParseForLegacyFile(stream);
                if (File != null)
                {
                    var root = File.Root as SharpKml.Dom.Kml;
                    if (root == null)
                    {
                        // A root that is not a kml element shows an error and yields no layers;
                        // the public parse still reports success.
                        EmoMessageBox.Show(string.Format(TLanguage.GetString(12246), filename),
                            TLanguage.GetString(222), TLanguage.GetString(19), EmoMessageBoxImage.Error);
                        return;
                    }
                    var networkLinks = root.Flatten().OfType<NetworkLink>();
                    // Materialised once so Any and the later loop do not walk the tree twice.
                    var networkLinksList = networkLinks as IList<NetworkLink> ?? networkLinks.ToList();
                    // When the document has network links, only their targets are parsed;
                    // placemarks in this document itself do not become layers.
                    if (networkLinksList.Any())
                    {
                        await ExtractKmlAsync(networkLinksList);
                    }
                    else
                    {
                        if (kmlLayer != null)
                        {
                            var mapLayer = MapLayer.FromXml(kmlLayer);
                            UpdateLayers(root, mapLayer);
                        }
                        else
                        {
                            ParseLayers(root);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the link target into a read-only memory stream; a relative href is resolved
        /// against the current working directory, e.g. "data/a.kmz" becomes a file URI under that
        /// directory.
        /// </summary>
        private static Stream CreateStreamFromLink(Link link)
        {
            byte[] bytes;
            // A null link or href reaches the Uri constructor as null, which throws.
            Uri uri = new Uri(link?.Href?.ToString(), UriKind.RelativeOrAbsolute);
            if (!uri.IsAbsoluteUri && !Uri.TryCreate(System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), uri.OriginalString), UriKind.Absolute, out uri))
            {
                throw new IOException("Path is invalid.");
            }

            using (System.Net.WebClient client = new System.Net.WebClient())
            {
                try
                {
                    bytes = client.DownloadData(uri);
                }
                catch (System.Net.WebException ex)
                {
                    // Download errors are rethrown as IOException with the WebException kept as
                    // the inner exception.
                    throw new IOException("Unable to load file.", ex);
                }
            }

            return new MemoryStream(bytes, false);
        }

        /// <summary>
        /// Follows every Link under each network link; KMZ targets are unpacked and parsed here,
        /// and other targets are downloaded as KML text.
        /// </summary>
        private async Task ExtractKmlAsync(IEnumerable<NetworkLink> networkLinks)
        {
            foreach (NetworkLink l in networkLinks)
            {
                IEnumerable<Link> links = l.Flatten().OfType<Link>();
                foreach (var link in links)
                {
                    string ext = Path.GetExtension(link.Href.ToString());
                    if (ext != null && ext.Equals(KmzExt, StringComparison.OrdinalIgnoreCase))
                    {
                        using (Stream stream = CreateStreamFromLink(link))
                        {
                            KmzFile kmzFile = KmzFile.Open(stream);
                            // The images are stored before the documents whose placemarks look them up.
                            foreach (string path in kmzFile.Files.OrderBy(p => p.EndsWith(KmlExt, StringComparison.OrdinalIgnoreCase) || p.EndsWith(KmzExt, StringComparison.OrdinalIgnoreCase)))
                            {
                                ext = Path.GetExtension(path);
                                if (ext != null && (ext.Equals(KmzExt, StringComparison.OrdinalIgnoreCase) || ext.Equals(KmlExt, StringComparison.OrdinalIgnoreCase)))
                                {
                                    // Archive entries fetched through a link are parsed without
                                    // the size limit check.
                                    MemoryStream memStream = new MemoryStream(kmzFile.ReadFile(path));
                                    await ParseAsync(path, memStream);
                                }
                                else
                                    ParseImageArchive(kmzFile, path);
                            }
                        }
                    }
                    else
                    {
                        // These fields stay set after the call and are applied to every layer
                        // created afterwards, including layers from later links.
                        m_kmlLink = link.Href.ToString();
                        if (link.RefreshInterval != null)
                        {
                            // The interval is truncated to whole units, e.g. 30.9 becomes 30; a
                            // link without an interval keeps the previous value.
                            m_refreshTime = (int)link.RefreshInterval;
                        }
                        m_isRefreshable = true;
                        await ParseKmlAsync(link.Href.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Caches an image entry of the archive under its lowercased path; the first entry with a
        /// given key is kept and later duplicates are skipped.
        /// </summary>
        private void ParseImageArchive(KmzFile kmzFile, string path)
        {
            if (path != null && ImageExtensions.Contains(Path.GetExtension(path).ToUpperInvariant()) && !m_kmzImage.ContainsKey(path.ToLower()))
            {
                using (MemoryStream memStream = new MemoryStream(kmzFile.ReadFile(path)))
                {
                    m_kmzImage.Add(path.ToLower(), memStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Refills an existing layer. Top-level folders are matched by recomputing the FolderId
        /// hash from the layer's Url and each folder's name, the same way CreateMapLayer produces
        /// it.
        /// </summary>
        private void UpdateLayers(SharpKml.Dom.Kml kml, MapLayer layer)
        {
            var docs = kml.Flatten().OfType<Document>();
            foreach (var doc in docs)
            {
                Folder fts = null;
                foreach (Feature feature in doc.Features)
                {
                    fts = feature as Folder;
                    if (fts != null)
                    {
                        using (MD5 md5Hash = MD5.Create())
                        {
                            // MD5 yields exactly 16 bytes, which fits the Guid constructor, so the
                            // same Url and folder name always give the same id.
                            byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(layer.Url + fts.Name));
                            Guid id = new Guid(data);
                            if (layer.FolderId == id)
                            {
                                var placemarks1 = fts.Flatten().OfType<Placemark>();
                                var placemarks = placemarks1 as IList<Placemark> ?? placemarks1.ToList();
                                // Placemarks come from the folder's whole subtree, nested folders
                                // included.
                                if (placemarks.Cast<Placemark>().Any(p => p.Parent is Folder))
                                {
                                    UpdateMapLayer(layer, placemarks);
                                }
                            }
                        }
                    }
                }

                // The document's own placemarks (outside its folders) make its layer, whatever its last feature.
                {
                    var placemarks = doc.Features.OfType<Placemark>();
                    var enumerable = placemarks as IList<Placemark> ?? placemarks.ToList();
                    if (enumerable.Cast<Placemark>().Any(p => p.Parent is Document))
                    {
                        UpdateMapLayer(layer, enumerable);
                    }
                }
            }

            // Flatten returns placemarks from the whole tree, so when any placemark sits directly
            // under the root, the update receives all of them, including those in documents and
            // folders.
            var pmarks = kml.Flatten().OfType<Placemark>();
            var placeMarks = pmarks as IList<Placemark> ?? pmarks.ToList();
            if (placeMarks.Cast<Placemark>().Any(p => p.Parent == kml))
            {
                UpdateMapLayer(layer, placeMarks);
            }
        }

        /// <summary>
        /// Creates one layer per top-level folder of each document, one for each document's direct
        /// placemarks, and one when placemarks sit directly under the root.
        /// </summary>
        private void ParseLayers(SharpKml.Dom.Kml kml)
        {
            // Default layer name, e.g. "C:\maps\roads.kml" gives "roads"; a named document
            // replaces it, and that name carries over to later documents and to the root-level
            // layer.
            string layerName = Path.GetFileNameWithoutExtension(Filename);

            try
            {
                foreach (var doc in kml.Flatten().OfType<Document>())
                {
                    Folder fts = null;
                    if (!string.IsNullOrEmpty(doc.Name))
                    {
                        layerName = doc.Name;
                    }
                    foreach (Feature feature in doc.Features)
                    {
                        fts = feature as Folder;
                        if (fts != null)
                        {
                            var placemarks1 = fts.Flatten().OfType<Placemark>();
                            var placemarks = placemarks1 as IList<Placemark> ?? placemarks1.ToList();
                            if (placemarks.Cast<Placemark>().Any(p => p.Parent is Folder))
                            {
                                // An unnamed folder takes the current layer name, but its FolderId
                                // is hashed from the empty name.
                                CreateMapLayer(string.IsNullOrEmpty(fts.Name) ? layerName : fts.Name, fts, placemarks, fts.Name);
                            }
                        }
                    }

                    // The document's own placemarks (outside its folders) make its layer, whatever its last feature.
                    {
                        var placemarks = doc.Features.OfType<Placemark>();
                        var enumerable = placemarks as IList<Placemark> ?? placemarks.ToList();
                        // These are direct children of the document, so a single placemark is
                        // enough to pass the check.
                        if (enumerable.Cast<Placemark>().Any(p => p.Parent is Document))
                        {
                            // The empty folder name makes this layer's FolderId the hash of the
                            // link alone.
                            CreateMapLayer(layerName, null,  enumerable, string.Empty);
                        }
                    }
                }

                var loosePlacemarks = kml.Flatten().OfType<Placemark>();
                var enumerable1 = loosePlacemarks as IList<Placemark> ?? loosePlacemarks.ToList();
                // As in UpdateLayers, this layer receives every placemark in the tree once any
                // placemark is directly under the root.
                if (enumerable1.Cast<Placemark>().Any(p => p.Parent == kml))
                {
                    CreateMapLayer(layerName, null, enumerable1, string.Empty);
                }
            }
            catch
            {
                EmoMessageBox.Show(TLanguage.GetString(11699), TLanguage.GetString(14941),
                    TLanguage.GetString(19), EmoMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Calls ClearAll on the layer and then raises events for the placemarks against it.
        /// </summary>
        private void UpdateMapLayer(MapLayer layer, IEnumerable<Placemark> placemarks)
        {
            if (placemarks == null)
                return;

            layer.ClearAll();
            CreatePlacemarks(layer, placemarks);
        }

        private void CreateMapLayer(string layerName, Feature feature, IEnumerable<Placemark> placemarks, string folderName)
        {
            // Id is new on every call, while FolderId below is reproducible; UpdateLayers relies
            // on FolderId to find this layer again.
            MapLayer layer = new MapLayer
            {
                Id = Guid.NewGuid(),
                Name = layerName,
                IsActive = true,
                RefreshInterval = m_refreshTime,
                IsRefreshable = m_isRefreshable,
                Url = m_kmlLink
            };

            using (MD5 md5Hash = MD5.Create())
            {
                byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(m_kmlLink + folderName));
                Guid id = new Guid(data);
                layer.FolderId = id;
            }
            
            // Only folder layers get an icon, taken from the folder's resolved normal style.
            if (feature != null)
            {
                // extract icon from folder if exists
                layer.IconUri = ResolveUri(feature, StyleState.Normal);
            }
            // Raised before the placemarks so handlers already know the layer when its symbols,
            // lines and polygons arrive.
            LayerCreated?.Invoke(this, new MapLayerCreatedInfoEventArgs(layer));
            if (placemarks != null)
            {
                CreatePlacemarks(layer, placemarks);
            }
        }

        /// <summary>
        /// Builds a MapIcon from the feature's resolved icon style, or returns null. An exception
        /// after the icon is created returns it partly filled.
        /// </summary>
        private MapIcon ResolveUri(Feature feature, StyleState state)
        {
            MapIcon icon = null;

            try
            {
                var selected = StyleResolver.CreateResolvedStyle(feature, File, state);
                if (selected != null && selected.Icon != null)
                {
                    icon = new MapIcon();
                    // Lowercasing the href matches the cache keys, e.g. "Files/Icon.PNG" finds
                    // "files/icon.png"; a href not in the cache passes null bytes.
                    var url = selected.Icon.Icon.Href.OriginalString.ToLower();
                    icon.SetImage(selected.Icon.Icon.Href.IsAbsoluteUri, url,
                        m_kmzImage.ContainsKey(url) ? m_kmzImage[url] : null);

                    if (selected.Icon.Hotspot != null)
                    {
                        if (selected.Icon.Hotspot.X != null)
                        {
                            icon.HotSpotX = (double)selected.Icon.Hotspot.X;
                        }
                        icon.HotSpotXUnits = ConvertHotSpotUnits(selected.Icon.Hotspot.XUnits);

                        if (selected.Icon.Hotspot.Y != null)
                        {
                            icon.HotSpotY = (double)selected.Icon.Hotspot.Y;
                        }

                        icon.HotSpotYUnits = ConvertHotSpotUnits(selected.Icon.Hotspot.YUnits);
                    }

                    if (selected.Icon.Scale != null)
                    {
                        icon.Scale = (double)selected.Icon.Scale;
                    }
                }
            }
            catch (Exception)
            {
                // ignore any exception while resolving style/icon
            }

            return icon;
        }

        /// <summary>
        /// Returns the resolved line width for the state, or null when there is no line style or
        /// resolution fails.
        /// </summary>
        private double? ResolveWidth(Feature feature, StyleState state)
        {
            double? width = null;

            try
            {
                var selected = StyleResolver.CreateResolvedStyle(feature, File, state);
                if (selected != null)
                {
                    if (selected.Line != null)
                    {
                        width = selected.Line.Width;
                    }
                }
            }
            catch (Exception)
            {
                // ignore any exception while resolving style
            }

            return width;
        }

        /// <summary>
        /// With fillColor set, returns the polygon fill colour; otherwise returns the line colour.
        /// The colour is packed as an ARGB int, and null means no colour was found.
        /// </summary>
        private int? ResolveColor(Feature feature, StyleState state, bool fillColor = false)
        {
            int? color = null;

            try
            {
                var selected = StyleResolver.CreateResolvedStyle(feature, File, state);
                if (selected != null)
                {
                    if (!fillColor && selected.Line != null)
                    {
                        if (selected.Line.Color != null)
                        {
                            color = selected.Line.Color.GetValueOrDefault().Argb;
                        }
                    }
                    else if (fillColor && selected.Polygon != null)
                    {
                        if (selected.Polygon.Color != null)
                        {
                            color = selected.Polygon.Color.GetValueOrDefault().Argb;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignore any exception while resolving style
            }

            return color;
        }

        private void CreatePlacemarks(MapLayer mapLayer, IEnumerable<Placemark> placemarks)
        {
            foreach (Placemark place in placemarks)
            {
                CreatePlacemark(mapLayer, place, place.Geometry);
            }
        }

        /// <summary>
        /// Each geometry type is tested separately. A multi-geometry recurses, so each part raises
        /// its own event with the same placemark's name, description and styles. A null geometry
        /// produces nothing.
        /// </summary>
        private void CreatePlacemark(MapLayer mapLayer, Placemark place, Geometry geometry)
        {
            Point point = geometry as Point;
            if (point != null && point.Coordinate != null)
            {
                CreateMarkerSymbol(mapLayer, place, point);
            }

            LineString lineWithNoRings = geometry as LineString;
            if (lineWithNoRings != null && lineWithNoRings.Coordinates != null)
            {
                CreateLineSymbol(mapLayer, place, lineWithNoRings.Coordinates);
            }

            // A closed ring alone is drawn as a line, not as a polygon.
            LinearRing lineWithClosedRing = geometry as LinearRing;
            if (lineWithClosedRing != null && lineWithClosedRing.Coordinates != null)
            {
                CreateLineSymbol(mapLayer, place, lineWithClosedRing.Coordinates);
            }

            Polygon polygon = geometry as Polygon;
            if (polygon != null && polygon.OuterBoundary != null)
            {
                CreatePolygonSymbol(mapLayer, place, polygon);
            }

            MultipleGeometry complexPolygon = geometry as MultipleGeometry;
            if (complexPolygon != null && complexPolygon.Geometry != null)
            {
                foreach (Geometry subGeometry in complexPolygon.Geometry)
                {
                    CreatePlacemark(mapLayer, place, subGeometry);
                }
            }
        }

        private void CreateMarkerSymbol(MapLayer mapLayer, Placemark place, Point point)
        {
            // MapSymbol takes latitude first and longitude second, while KML text stores longitude
            // first.
            MapSymbol symbol = new MapSymbol(point.Coordinate.Latitude, point.Coordinate.Longitude)
            {
                Name = place.Name ?? string.Empty,
                Description = place.Description != null ? EmbedKmzImageInDescription(place.Description.Text) : string.Empty,
                IconUri = ResolveUri(place, StyleState.Normal),
                HighlightIconUri = ResolveUri(place, StyleState.Highlight),
            };
            SymbolCreated?.Invoke(this, new MapObjectCreatedInfoEventArgs<MapSymbol>(mapLayer, symbol));
        }

        private void CreateLineSymbol(MapLayer mapLayer, Placemark place, IEnumerable<Vector> coordinates)
        {
            MapLine line = new MapLine
            {
                Name = place.Name ?? string.Empty,
                Description = place.Description != null ? EmbedKmzImageInDescription(place.Description.Text) : string.Empty,
                Width = ResolveWidth(place, StyleState.Normal),
                Color = ResolveColor(place, StyleState.Normal)
            };
            foreach (var coord in coordinates)
            {
                MapPoint point = new MapPoint(coord.Latitude, coord.Longitude);
                line.Add(point);
            }

            LineCreated?.Invoke(this, new MapObjectCreatedInfoEventArgs<MapLine>(mapLayer, line));
        }

        private void CreatePolygonSymbol(MapLayer mapLayer, Placemark place, Polygon polygon)
        {
            MapPolygon poly = new MapPolygon
            {
                Name = place.Name ?? string.Empty,
                Description = place.Description != null ? EmbedKmzImageInDescription(place.Description.Text) : string.Empty,
                OutlineWidth = ResolveWidth(place, StyleState.Normal),
                OutlineColor = ResolveColor(place, StyleState.Normal),
                FillColor = ResolveColor(place, StyleState.Normal, true)
            };
            foreach (Vector coord in polygon.OuterBoundary.LinearRing.Coordinates)
            {
                MapPoint point = new MapPoint(coord.Latitude, coord.Longitude);
                poly.Add(point);
            }

            // inner polygon case
            foreach (InnerBoundary f3 in polygon.InnerBoundary)
            {
                // Each hole becomes its own point list, added in the order the inner boundaries
                // appear.
                var coords = f3.LinearRing.Coordinates.Select(coord => new MapPoint(coord.Latitude, coord.Longitude)).ToList();

                poly.AddInnerBoundary(coords);
            }

            PolygonCreated?.Invoke(this, new MapObjectCreatedInfoEventArgs<MapPolygon>(mapLayer, poly));
        }

        /// <summary>
        /// Replaces single-quoted img sources that name cached KMZ images with base64 data URIs,
        /// e.g. "img src='files/a.png'" becomes "img src='data:image/png;base64,…'". Sources not
        /// found in the cache are left unchanged.
        /// </summary>
        private string EmbedKmzImageInDescription(string text)
        {
            string tempText = text;
            while (tempText.IndexOf(ImgSrc, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // Skipping one extra character steps over the opening quote after "img src=", so
                // tempText starts at the file name.
                tempText = tempText.Substring(tempText.IndexOf(ImgSrc, StringComparison.OrdinalIgnoreCase) + ImgSrc.Length + 1);
                // Without a closing single quote, the loop moves on to the next img src
                // occurrence.
                if (!tempText.Contains("'")) continue;

                string filename = tempText.Substring(0, tempText.IndexOf("'", StringComparison.OrdinalIgnoreCase));
                string imgExt = filename.Substring(filename.Length - ExtLength, ExtLength).ToLower();
                if (m_kmzImage.ContainsKey(filename.ToLower()))
                {
                    string imgSrc = string.Format(ImgSrcEmbedded, imgExt, Convert.ToBase64String(m_kmzImage[filename.ToLower()]));
                    // The replacement is done on the original text, while the search moves forward
                    // through tempText.
                    text = text.Replace(ImgSrc + "'" + filename + "'", imgSrc);
                }
            }
            return text;
        }

        /// <summary>
        /// Maps KML hotspot units to map units; a missing or unknown unit becomes Pixel.
        /// </summary>
        private HotSpotUnits ConvertHotSpotUnits(Unit? kmlUnit)
        {
            HotSpotUnits hotSpotUnits = HotSpotUnits.Pixel;
            if (kmlUnit != null)
            {
                switch (kmlUnit)
                {
                    case Unit.Fraction:
                        hotSpotUnits = HotSpotUnits.Fraction;
                        break;
                    case Unit.InsetPixel:
                        hotSpotUnits = HotSpotUnits.InsetPixel;
                        break;
                    case Unit.Pixel:
                        hotSpotUnits = HotSpotUnits.Pixel;
                        break;
                    default:
                        hotSpotUnits = HotSpotUnits.Pixel;
                        break;
                }
            }

            return hotSpotUnits;
        }
    }
}
