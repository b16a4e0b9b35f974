// Stand-in for SharpKml.Engine.KmlFile (SharpKml.Core package, not served): a KML document, its styles by id, saved with System.Xml.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public sealed class KmlFile
    {
        private KmlFile(Element root)
        {
            Root = root;
        }

        public Element Root { get; }

        public static KmlFile Create(Element root, bool duplicates)
        {
            var ids = root.Flatten().Where(e => e.Id != null).Select(e => e.Id).ToList();
            if (!duplicates && ids.Count != ids.Distinct().Count())
            {
                throw new System.InvalidOperationException("Duplicate Id found.");
            }

            return new KmlFile(root);
        }

        public StyleSelector FindStyle(string id) => Root.Flatten().OfType<StyleSelector>().FirstOrDefault(s => s.Id == id);

        public void Save(Stream stream)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false };
            using (var writer = XmlWriter.Create(stream, settings))
            {
                new KmlWriter(writer).Write(Root);
            }
        }
    }
}
