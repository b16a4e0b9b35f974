using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Defines all infos related to an Xsl page
    /// </summary>
    public class XslPage
    {
        /// <summary>
        /// XSL string of the current page.
        /// </summary>
        public string Xsl { get; private set; }

        /// <summary>
        /// XML string of the current page.
        /// </summary>
        public string Xml { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="XslPage"/> class.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="xsl">The XSL.</param>
        public XslPage(string xml, string xsl)
        {
            Xsl = xsl;
            Xml = xml;
        }

        /// <summary>
        /// Converts to HTML.
        /// </summary>
        /// <returns></returns>
        public string ConvertToHtml()
        {
            return ConvertToHtml(this);
        }

        /// <summary>
        /// Converts to HTML.
        /// </summary>
        /// <param name="xslPage">The XSL page.</param>
        /// <returns></returns>
        public static string ConvertToHtml(XslPage xslPage)
        {
            // A null or empty stylesheet skips transformation and yields an empty string. The XML
            // is not read at all in that case.
            if (!string.IsNullOrEmpty(xslPage.Xsl))
            {
                string result;
                try
                {
                    var xslCompTransf = new XslCompiledTransform();
                    // Both inputs are read as the strings they are, so no encoding, not even one
                    // their XML declaration names, is applied to them.
                    var txtRdr = new XmlTextReader(new StringReader(xslPage.Xsl));
                    // A null resolver stops the readers from fetching external entities, DTDs or
                    // other external resources while parsing the stylesheet and the data.
                    txtRdr.XmlResolver = null;

                    xslCompTransf.Load(txtRdr);
                    txtRdr.Close();

                    txtRdr = new XmlTextReader(new StringReader(xslPage.Xml));
                    txtRdr.XmlResolver = null;
                    var xPathDoc = new XPathDocument(txtRdr);
                    txtRdr.Close();

                    var tranMemStrm = new MemoryStream();
                    // Output is written as ASCII, so characters outside ASCII cannot be written as
                    // plain bytes.
                    var txtWriter = new XmlTextWriter(tranMemStrm, Encoding.ASCII);
                    xslCompTransf.Transform(xPathDoc, txtWriter);
                    // The stream is rewound because the writer leaves the position at the end, and
                    // reading from there would return nothing.
                    tranMemStrm.Position = 0;
                    var txtStreamReader = new StreamReader(tranMemStrm);

                    result = txtStreamReader.ReadToEnd();
                    txtStreamReader.Close();
                    tranMemStrm.Close();
                }
                catch (XsltException)
                {
                    result = string.Empty;
                }

                return result;
            }

            return string.Empty;
        }
    }
}
