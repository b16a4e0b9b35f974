// Stand-in for the host workspace's options: the options pages registered, by name.
using System.Collections.Generic;

namespace Lantedor.Workspace.Options
{
    public class OptionsCollection
    {
        private readonly Dictionary<string, IOptionsExtension> m_pages = new Dictionary<string, IOptionsExtension>();

        /// <summary>The page of that name, or null when none is registered.</summary>
        public IOptionsExtension this[string name]
        {
            get { lock (m_pages) return m_pages.TryGetValue(name, out var page) ? page : null; }
        }

        public void Register(string name, IOptionsExtension page)
        {
            lock (m_pages) m_pages[name] = page;
        }

        /// <summary>
        /// The options as XML: one Page element a registered page (by name), holding the XML each kept store has for it;
        /// an empty string when no page is registered.
        /// </summary>
        public string Export()
        {
            var root = new System.Xml.Linq.XElement("Options");
            lock (m_pages)
            {
                foreach (var page in m_pages)
                {
                    var element = new System.Xml.Linq.XElement("Page", new System.Xml.Linq.XAttribute("Name", page.Key));
                    if (page.Value is OptionsExtension extension)
                    {
                        foreach (PersistenceStoreType store in System.Enum.GetValues(typeof(PersistenceStoreType)))
                        {
                            string xml = extension.GetXmlData(store);
                            if (xml != null)
                            {
                                element.Add(new System.Xml.Linq.XElement("Store", new System.Xml.Linq.XAttribute("Type", store.ToString()), xml));
                            }
                        }
                    }
                    root.Add(element);
                }
            }
            return root.HasElements ? root.ToString() : string.Empty;
        }
    }
}
