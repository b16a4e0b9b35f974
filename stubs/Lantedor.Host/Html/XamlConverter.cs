// Stand-in for the host platform's converter of flow-document XAML to HTML: paragraphs, runs, line breaks and bold/italic/underline spans.
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Lantedor.Html
{
    public static class XamlConverter
    {
        /// <summary>The HTML of the XAML's text: a &lt;p&gt; per paragraph, inside &lt;html&gt;&lt;body&gt; when asked for a full document.</summary>
        public static string ToHtml(string xaml, bool asFullDocument)
        {
            var html = new StringBuilder();
            if (!string.IsNullOrEmpty(xaml))
                Write(XElement.Parse(xaml), html);
            return asFullDocument ? "<html><body>" + html + "</body></html>" : html.ToString();
        }

        private static void Write(XElement element, StringBuilder html)
        {
            string tag = null;
            switch (element.Name.LocalName)
            {
                case "Paragraph": tag = "p"; break;
                case "Bold": tag = "b"; break;
                case "Italic": tag = "i"; break;
                case "Underline": tag = "u"; break;
                case "LineBreak": html.Append("<br />"); return;
                case "Span":
                case "Run":
                    if ((string)element.Attribute("FontWeight") == "Bold") tag = "b";
                    else if ((string)element.Attribute("FontStyle") == "Italic") tag = "i";
                    break;
            }
            if (tag != null)
                html.Append('<').Append(tag).Append('>');
            var text = (string)element.Attribute("Text");
            if (text != null)
                html.Append(WebUtility.HtmlEncode(text));
            foreach (var node in element.Nodes())
            {
                if (node is XText textNode)
                    html.Append(WebUtility.HtmlEncode(textNode.Value));
                else if (node is XElement child && !child.Name.LocalName.Contains("."))
                    Write(child, html);
            }
            if (tag != null)
                html.Append("</").Append(tag).Append('>');
        }
    }
}
