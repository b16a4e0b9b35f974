/*
 * Reads a source string from the Source child of an XML element, and leaves Source null when that
 * child is missing.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class PeerDownloadDetail
    {
        private readonly XElement _xElement;

        public string Source { get; set; }

        public PeerDownloadDetail()
        {
        }

        public PeerDownloadDetail(XElement xElement)
        {
            _xElement = xElement;
            SetSource();
        }

        private void SetSource()
        {
            try
            {
                // An empty Source element yields "", which callers can tell apart from the null of
                // a missing element.
                var value = _xElement.Elements("Source").FirstOrDefault().Value;
                Source = value;
            }
            catch
            {
                Source = null;
            }
        }
    }
}
