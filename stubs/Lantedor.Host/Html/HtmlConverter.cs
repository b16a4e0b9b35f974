// Stand-in for the host platform's converter of HTML to flow-document XAML: the text of the HTML in paragraphs (at p, div, li and br), bold/italic/underline kept.
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace Lantedor.Html
{
    public static class HtmlConverter
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private static readonly Regex s_tag = new Regex(@"<(/?)([a-zA-Z0-9]+)[^>]*>|([^<]+)", RegexOptions.Compiled);

        /// <summary>The XAML of the HTML's text: a Section of paragraphs, inside a FlowDocument when asked for one.</summary>
        public static string ToXaml(string html, bool asFlowDocument)
        {
            var body = new StringBuilder();
            var paragraph = new StringBuilder();
            bool bold = false, italic = false, underline = false;
            void EndParagraph()
            {
                body.Append("<Paragraph>").Append(paragraph).Append("</Paragraph>");
                paragraph.Clear();
            }

            foreach (Match match in s_tag.Matches(html ?? string.Empty))
            {
                if (match.Groups[3].Success)
                {
                    string text = WebUtility.HtmlDecode(Regex.Replace(match.Groups[3].Value, @"\s+", " "));
                    if (text.Trim().Length == 0 && paragraph.Length == 0)
                        continue;
                    paragraph.Append("<Run");
                    if (bold) paragraph.Append(" FontWeight=\"Bold\"");
                    if (italic) paragraph.Append(" FontStyle=\"Italic\"");
                    if (underline) paragraph.Append(" TextDecorations=\"Underline\"");
                    paragraph.Append('>').Append(SecurityElement.Escape(text)).Append("</Run>");
                    continue;
                }
                bool closing = match.Groups[1].Value == "/";
                switch (match.Groups[2].Value.ToLowerInvariant())
                {
                    case "b": case "strong": bold = !closing; break;
                    case "i": case "em": italic = !closing; break;
                    case "u": underline = !closing; break;
                    case "br": paragraph.Append("<LineBreak />"); break;
                    case "p": case "div": case "li": case "h1": case "h2": case "h3":
                        if (paragraph.Length > 0) EndParagraph();
                        break;
                }
            }
            if (paragraph.Length > 0 || body.Length == 0)
                EndParagraph();

            string section = "<Section xmlns=\"" + XamlNamespace + "\">" + body + "</Section>";
            return asFlowDocument ? "<FlowDocument xmlns=\"" + XamlNamespace + "\">" + body + "</FlowDocument>" : section;
        }
    }
}
