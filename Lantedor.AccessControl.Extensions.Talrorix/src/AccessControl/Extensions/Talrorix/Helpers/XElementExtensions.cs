using System.Linq;
using System.Xml.Linq;

namespace Lantedor.AccessControl.Extensions.Talrorix.Helpers
{
    /// <summary>Reading the units' XML, which carries a value either as a child element or as an attribute.</summary>
    public static class XElementExtensions
    {
        /// <summary>The value of the child element <paramref name="name"/>, else of the attribute, else null.</summary>
        public static string GetElementOrAttribute(this XElement element, string name)
            => element.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value
               ?? element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
    }
}
